using System;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// One offset of a morph. Index is the element it applies to (vertex, bone, material, morph
    /// or body, by kind).
    /// </summary>
    internal abstract class PmxBaseMorph : IPmxStreamIO, ICloneable
    {
        public int Index;

        /// <summary>
        /// BaseIndex is another name for Index. Both read and write the same field.
        /// </summary>
        public int BaseIndex
        {
            get { return this.Index; }
            set { this.Index = value; }
        }

        public abstract PmxMorph.OffsetKind BaseKind { get; }

        public abstract void FromStreamEx(Stream s, PmxElementFormat f = null);
        public abstract void ToStreamEx(Stream s, PmxElementFormat f = null);
        public abstract PmxBaseMorph CloneOffset();

        object ICloneable.Clone()
        {
            return this.CloneOffset();
        }

        public PmxBaseMorph Clone()
        {
            return this.CloneOffset();
        }

        /// <summary>
        /// A new, empty offset of the class for kind.
        /// </summary>
        public static PmxBaseMorph CreateOffsetObject(PmxMorph.OffsetKind kind)
        {
            // Group and Flip share one class, and so do UV and the four UVA kinds. The offset
            // class alone does not carry which of these kinds the caller asked for.
            switch (kind)
            {
                case PmxMorph.OffsetKind.Group:
                case PmxMorph.OffsetKind.Flip:
                    return new PmxGroupMorph();

                case PmxMorph.OffsetKind.Vertex:
                    return new PmxVertexMorph();

                case PmxMorph.OffsetKind.Bone:
                    return new PmxBoneMorph();

                case PmxMorph.OffsetKind.UV:
                case PmxMorph.OffsetKind.UVA1:
                case PmxMorph.OffsetKind.UVA2:
                case PmxMorph.OffsetKind.UVA3:
                case PmxMorph.OffsetKind.UVA4:
                    return new PmxUVMorph();

                case PmxMorph.OffsetKind.Material:
                    return new PmxMaterialMorph();

                case PmxMorph.OffsetKind.Impulse:
                    return new PmxImpulseMorph();
            }
            // Any kind not listed gives null, so a caller must check the result before reading
            // into it.
            return null;
        }
    }
}
