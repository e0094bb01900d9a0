using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    internal class PmxJoint : IPmxObjectKey, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// Values are the byte stored in the stream. Sp6DOF and FixJoint alias 0 and add no kind.
        /// </summary>
        public enum JointKind
        {
            Spring6DOF = 0,
            // 2.1
            SixDof = 1,
            P2P = 2,
            ConeTwist = 3,
            Slider = 4,
            Hinge = 5,

            Sp6DOF = Spring6DOF,
            FixJoint = Spring6DOF,
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public JointKind Kind;
        public int BodyA;
        public PmxBody RefBodyA;
        public int BodyB;
        public PmxBody RefBodyB;
        public Vector3 Position;
        public Vector3 Rotation;
        public Vector3 Limit_MoveLow;
        public Vector3 Limit_MoveHigh;
        public Vector3 Limit_AngleLow;
        public Vector3 Limit_AngleHigh;
        public Vector3 SpConst_Move;
        public Vector3 SpConst_Rotate;

        PmxObject IPmxObjectKey.ObjectKey
        {
            get { return PmxObject.JointList; }
        }

        /// <summary>
        /// NXName reads and writes Name.
        /// </summary>
        public string NXName
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        public PmxJoint()
        {
            this.Name = "";
            this.NameE = "";
            this.Kind = JointKind.Spring6DOF;
            this.BodyA = -1;
            this.BodyB = -1;
        }

        /// <summary>
        /// With nonStr the names stay empty, as set by this().
        /// </summary>
        public PmxJoint(PmxJoint joint, bool nonStr = false)
            : this()
        {
            this.FromPmxJoint(joint, nonStr);
        }

        /// <summary>
        /// Clears the move and angle limits to zero.
        /// </summary>
        public void ClearLimit()
        {
            this.Limit_MoveLow = Vector3.Zero;
            this.Limit_MoveHigh = Vector3.Zero;
            this.Limit_AngleLow = Vector3.Zero;
            this.Limit_AngleHigh = Vector3.Zero;
        }

        /// <summary>
        /// Clears the limits and spring constants to zero.
        /// </summary>
        public void ClearParameter()
        {
            this.ClearLimit();
            this.SpConst_Move = Vector3.Zero;
            this.SpConst_Rotate = Vector3.Zero;
        }

        /// <summary>
        /// nonStr copies everything but Name and NameE. RefBodyA and RefBodyB are shared, not
        /// cloned.
        /// </summary>
        public void FromPmxJoint(PmxJoint joint, bool nonStr = false)
        {
            if (!nonStr)
            {
                this.Name = joint.Name;
                this.NameE = joint.NameE;
            }
            this.Kind = joint.Kind;
            this.BodyA = joint.BodyA;
            this.RefBodyA = joint.RefBodyA;
            this.BodyB = joint.BodyB;
            this.RefBodyB = joint.RefBodyB;
            this.Position = joint.Position;
            this.Rotation = joint.Rotation;
            this.Limit_MoveLow = joint.Limit_MoveLow;
            this.Limit_MoveHigh = joint.Limit_MoveHigh;
            this.Limit_AngleLow = joint.Limit_AngleLow;
            this.Limit_AngleHigh = joint.Limit_AngleHigh;
            this.SpConst_Move = joint.SpConst_Move;
            this.SpConst_Rotate = joint.SpConst_Rotate;
        }

        /// <summary>
        /// The read order is the stream layout and must match ToStreamEx field for field.
        /// </summary>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            int enc = (int)f.StringEnc;
            this.Name = PmxStreamHelper.ReadString(s, enc);
            this.NameE = PmxStreamHelper.ReadString(s, enc);
            // Any byte is kept as read, including values JointKind does not name.
            this.Kind = (JointKind)PmxStreamHelper.ReadElement_Int32(s, 1, false);
            this.BodyA = PmxStreamHelper.ReadElement_Int32(s, f.BodySize, true);
            this.BodyB = PmxStreamHelper.ReadElement_Int32(s, f.BodySize, true);
            this.Position = V3_BytesConvert.FromStream(s);
            this.Rotation = V3_BytesConvert.FromStream(s);
            this.Limit_MoveLow = V3_BytesConvert.FromStream(s);
            this.Limit_MoveHigh = V3_BytesConvert.FromStream(s);
            this.Limit_AngleLow = V3_BytesConvert.FromStream(s);
            this.Limit_AngleHigh = V3_BytesConvert.FromStream(s);
            this.SpConst_Move = V3_BytesConvert.FromStream(s);
            this.SpConst_Rotate = V3_BytesConvert.FromStream(s);
        }

        /// <summary>
        /// 2.0 knows only the spring 6DOF joint, so a 2.0 stream gets every joint as that kind.
        /// </summary>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            int enc = (int)f.StringEnc;
            PmxStreamHelper.WriteString(s, this.Name, enc);
            PmxStreamHelper.WriteString(s, this.NameE, enc);
            // Only the written byte changes; Kind itself is kept, so a later 2.1 save still writes
            // it.
            JointKind kind = (f.Ver < 2.1f) ? JointKind.Spring6DOF : this.Kind;
            PmxStreamHelper.WriteElement_Int32(s, (int)kind, 1, false);
            PmxStreamHelper.WriteElement_Int32(s, this.BodyA, f.BodySize, true);
            PmxStreamHelper.WriteElement_Int32(s, this.BodyB, f.BodySize, true);
            V3_BytesConvert.ToStream(s, this.Position);
            V3_BytesConvert.ToStream(s, this.Rotation);
            V3_BytesConvert.ToStream(s, this.Limit_MoveLow);
            V3_BytesConvert.ToStream(s, this.Limit_MoveHigh);
            V3_BytesConvert.ToStream(s, this.Limit_AngleLow);
            V3_BytesConvert.ToStream(s, this.Limit_AngleHigh);
            V3_BytesConvert.ToStream(s, this.SpConst_Move);
            V3_BytesConvert.ToStream(s, this.SpConst_Rotate);
        }

        object ICloneable.Clone()
        {
            return new PmxJoint(this);
        }

        public PmxJoint Clone()
        {
            return new PmxJoint(this);
        }
    }
}
