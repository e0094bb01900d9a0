using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    internal class PmxBoneMorph : PmxBaseMorph
    {
        public Vector3 Translation;
        public Quaternion Rotaion;
        public PmxBone RefBone;

        public override PmxMorph.OffsetKind BaseKind
        {
            get { return PmxMorph.OffsetKind.Bone; }
        }

        public PmxBoneMorph()
        {
            // An identity rotation lets a new offset leave the bone's rotation unchanged.
            this.Rotaion = Quaternion.Identity;
        }

        public PmxBoneMorph(int index, Vector3 t, Quaternion r)
        {
            this.Index = index;
            this.Translation = t;
            this.Rotaion = r;
        }

        public PmxBoneMorph(PmxBoneMorph sv)
        {
            this.Index = sv.Index;
            this.Translation = sv.Translation;
            this.Rotaion = sv.Rotaion;
            // RefBone is shared with sv, not copied.
            this.RefBone = sv.RefBone;
        }

        public override void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            this.Index = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            this.Translation = V3_BytesConvert.FromStream(s);
            // The quaternion is stored as four floats in X, Y, Z, W order. The write below uses
            // the same order.
            Vector4 q = V4_BytesConvert.FromStream(s);
            this.Rotaion = new Quaternion(q.X, q.Y, q.Z, q.W);
        }

        public override void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteElement_Int32(s, this.Index, f.BoneSize, true);
            V3_BytesConvert.ToStream(s, this.Translation);
            V4_BytesConvert.ToStream(s, new Vector4(this.Rotaion.X, this.Rotaion.Y, this.Rotaion.Z, this.Rotaion.W));
        }

        public override PmxBaseMorph CloneOffset()
        {
            return new PmxBoneMorph(this);
        }

        /// <summary>
        /// This hides the base Clone to return the typed offset. Through a PmxBaseMorph reference
        /// it goes through CloneOffset, which gives an equal result.
        /// </summary>
        public new PmxBoneMorph Clone()
        {
            return new PmxBoneMorph(this);
        }
    }
}
