using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// One vertex entry of a vertex morph: a vertex index and a position offset.
    /// </summary>
    internal class PmxVertexMorph : PmxBaseMorph
    {
        public Vector3 Offset;
        /// <summary>
        /// Not read or written by the stream methods.
        /// </summary>
        public PmxVertex RefVertex;

        public override PmxMorph.OffsetKind BaseKind
        {
            get { return PmxMorph.OffsetKind.Vertex; }
        }

        public PmxVertexMorph()
        {
        }

        public PmxVertexMorph(int index, Vector3 offset)
        {
            this.Index = index;
            this.Offset = offset;
        }

        public PmxVertexMorph(PmxVertexMorph sv)
        {
            this.Index = sv.Index;
            this.Offset = sv.Offset;
            this.RefVertex = sv.RefVertex;
        }

        public override void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // The index is unsigned, so 1 and 2 byte indices reach 255 and 65535. f must be given.
            this.Index = PmxStreamHelper.ReadElement_Int32(s, f.VertexSize, false);
            this.Offset = V3_BytesConvert.FromStream(s);
        }

        public override void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteElement_Int32(s, this.Index, f.VertexSize, false);
            V3_BytesConvert.ToStream(s, this.Offset);
        }

        public override PmxBaseMorph CloneOffset()
        {
            // The copy shares RefVertex with this one.
            return new PmxVertexMorph(this);
        }

        public new PmxVertexMorph Clone()
        {
            return new PmxVertexMorph(this);
        }
    }
}
