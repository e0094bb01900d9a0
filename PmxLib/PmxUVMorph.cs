using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// One vertex entry of a UV morph: a vertex index and a four-component offset.
    /// </summary>
    internal class PmxUVMorph : PmxBaseMorph
    {
        public Vector4 Offset;
        /// <summary>
        /// Not read or written by the stream methods.
        /// </summary>
        public PmxVertex RefVertex;

        public override PmxMorph.OffsetKind BaseKind
        {
            get { return PmxMorph.OffsetKind.UV; }
        }

        public PmxUVMorph()
        {
        }

        public PmxUVMorph(int index, Vector4 offset)
        {
            this.Index = index;
            this.Offset = offset;
        }

        public PmxUVMorph(PmxUVMorph sv)
        {
            this.Index = sv.Index;
            this.Offset = sv.Offset;
            this.RefVertex = sv.RefVertex;
        }

        public override void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // The index is unsigned, so 1 and 2 byte indices reach 255 and 65535. f must be given.
            this.Index = PmxStreamHelper.ReadElement_Int32(s, f.VertexSize, false);
            this.Offset = V4_BytesConvert.FromStream(s);
        }

        public override void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteElement_Int32(s, this.Index, f.VertexSize, false);
            V4_BytesConvert.ToStream(s, this.Offset);
        }

        public override PmxBaseMorph CloneOffset()
        {
            // The copy shares RefVertex with this one.
            return new PmxUVMorph(this);
        }

        public new PmxUVMorph Clone()
        {
            return new PmxUVMorph(this);
        }
    }
}
