using System;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// Offset of a group morph, and of a flip morph (2.1), which has the same layout.
    /// </summary>
    internal class PmxGroupMorph : PmxBaseMorph
    {
        public float Ratio;
        public PmxMorph RefMorph;

        public override PmxMorph.OffsetKind BaseKind
        {
            get { return PmxMorph.OffsetKind.Group; }
        }

        /// <summary>
        /// A new offset starts at ratio 1; the other constructors take the ratio from their
        /// argument.
        /// </summary>
        public PmxGroupMorph()
        {
            this.Ratio = 1f;
        }

        public PmxGroupMorph(int index, float ratio)
        {
            this.Index = index;
            this.Ratio = ratio;
        }

        /// <summary>
        /// The copy shares RefMorph with the source.
        /// </summary>
        public PmxGroupMorph(PmxGroupMorph sv)
        {
            this.Index = sv.Index;
            this.Ratio = sv.Ratio;
            this.RefMorph = sv.RefMorph;
        }

        public override void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // The morph index width comes from f.MorphSize, so f is required despite the null
            // default.
            this.Index = PmxStreamHelper.ReadElement_Int32(s, f.MorphSize, true);
            this.Ratio = PmxStreamHelper.ReadElement_Float(s);
        }

        public override void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteElement_Int32(s, this.Index, f.MorphSize, true);
            PmxStreamHelper.WriteElement_Float(s, this.Ratio);
        }

        public override PmxBaseMorph CloneOffset()
        {
            return new PmxGroupMorph(this);
        }

        public new PmxGroupMorph Clone()
        {
            return new PmxGroupMorph(this);
        }
    }
}
