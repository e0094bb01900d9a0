using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Offset of an impulse morph (2.1): velocity and torque given to a rigid body.
    /// </summary>
    internal class PmxImpulseMorph : PmxBaseMorph
    {
        public bool Local;
        public Vector3 Velocity;
        public Vector3 Torque;
        public PmxBody RefBody;

        /// <summary>
        /// True when velocity and torque are both zero: the offset stops the body instead of
        /// pushing it. Set by UpdateZeroFlag.
        /// </summary>
        public bool ZeroFlag;

        /// <summary>
        /// Not called on read or copy; call it again after changing Velocity or Torque.
        /// </summary>
        public void UpdateZeroFlag()
        {
            // Exact comparison: any nonzero component, however small, leaves the flag false.
            this.ZeroFlag = this.Velocity == Vector3.Zero && this.Torque == Vector3.Zero;
        }

        public override PmxMorph.OffsetKind BaseKind
        {
            get { return PmxMorph.OffsetKind.Impulse; }
        }

        public PmxImpulseMorph()
        {
        }

        public PmxImpulseMorph(PmxImpulseMorph sv)
        {
            this.Index = sv.Index;
            this.Local = sv.Local;
            this.Velocity = sv.Velocity;
            this.Torque = sv.Torque;
            this.RefBody = sv.RefBody;
            // The flag is copied as it stands, not recomputed.
            this.ZeroFlag = sv.ZeroFlag;
        }

        public override void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // The index is a rigid body index, so its width is f.BodySize.
            this.Index = PmxStreamHelper.ReadElement_Int32(s, f.BodySize, true);
            this.Local = PmxStreamHelper.ReadElement_Bool(s);
            this.Velocity = V3_BytesConvert.FromStream(s);
            this.Torque = V3_BytesConvert.FromStream(s);
        }

        public override void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteElement_Int32(s, this.Index, f.BodySize, true);
            PmxStreamHelper.WriteElement_Bool(s, this.Local);
            V3_BytesConvert.ToStream(s, this.Velocity);
            V3_BytesConvert.ToStream(s, this.Torque);
        }

        public override PmxBaseMorph CloneOffset()
        {
            return new PmxImpulseMorph(this);
        }

        public new PmxImpulseMorph Clone()
        {
            return new PmxImpulseMorph(this);
        }
    }
}
