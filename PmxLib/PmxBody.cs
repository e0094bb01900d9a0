using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// A rigid body in the body list. Bone indexes the bone list, and RefBone is the resolved
    /// object.
    /// </summary>
    internal class PmxBody : IPmxObjectKey, IPmxStreamIO, ICloneable, INXName
    {
        public enum BoxKind
        {
            Sphere = 0,
            Box = 1,
            Capsule = 2,

            /// <summary>
            /// The Japanese names are aliases with equal values, so any spelling reads and writes
            /// the same byte.
            /// </summary>
            球 = Sphere,
            箱 = Box,
            カプセル = Capsule,
        }

        public enum ModeType
        {
            Static = 0,
            Dynamic = 1,
            DynamicWithBone = 2,

            /// <summary>
            /// These aliases map several names onto the same three stored values.
            /// </summary>
            ByBone = Static,
            FollowTrans = Static,
            BodySimulation = Dynamic,
            StrongBodySimulation = DynamicWithBone,
            ボーン追従 = Static,
            物理演算 = Dynamic,
            物理演算_ボーン位置合わせ = DynamicWithBone,
        }

        public static string NullBoneName = "-";

        public string Name { get; set; }
        public string NameE { get; set; }
        public int Bone;
        public PmxBone RefBone;
        public int Group;
        public PmxBodyPassGroup PassGroup;
        public BoxKind BoxType;
        public Vector3 BoxSize;
        public Vector3 Position;
        public Vector3 Rotation;
        public float Mass;
        public float PositionDamping;
        public float RotationDamping;
        public float Restitution;
        public float Friction;
        public ModeType Mode;

        PmxObject IPmxObjectKey.ObjectKey
        {
            get { return PmxObject.RigidList; }
        }

        public string NXName
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        public PmxBody()
        {
            this.Name = "";
            this.NameE = "";
            // -1 means no bone. It is written as a signed index of BoneSize bytes.
            this.Bone = -1;
            this.Group = 0;
            // Each body owns its PassGroup. FromPmxBody copies the flags so that two bodies never
            // share one array.
            this.PassGroup = new PmxBodyPassGroup();
            this.BoxType = BoxKind.Box;
            this.BoxSize = new Vector3(2f, 2f, 2f);
            this.Mode = ModeType.Static;
            this.InitializeParameter();
        }

        /// <summary>
        /// With nonStr the names stay "", as set by this(). Only the physical data is taken from
        /// body.
        /// </summary>
        public PmxBody(PmxBody body, bool nonStr = false)
            : this()
        {
            this.FromPmxBody(body, nonStr);
        }

        /// <summary>
        /// 剛体物理計算のデフォルト値をセットする
        /// </summary>
        public void InitializeParameter()
        {
            this.Mass = 1f;
            this.PositionDamping = 0.5f;
            this.RotationDamping = 0.5f;
            this.Restitution = 0f;
            this.Friction = 0.5f;
        }

        public void FromPmxBody(PmxBody body, bool nonStr = false)
        {
            if (!nonStr)
            {
                this.Name = body.Name;
                this.NameE = body.NameE;
            }
            this.Bone = body.Bone;
            // RefBone is copied as a reference, so the copy points at the same bone object as the
            // source.
            this.RefBone = body.RefBone;
            this.Group = body.Group;
            this.PassGroup = new PmxBodyPassGroup(body.PassGroup);
            this.BoxType = body.BoxType;
            this.BoxSize = body.BoxSize;
            this.Position = body.Position;
            this.Rotation = body.Rotation;
            this.Mass = body.Mass;
            this.PositionDamping = body.PositionDamping;
            this.RotationDamping = body.RotationDamping;
            this.Restitution = body.Restitution;
            this.Friction = body.Friction;
            this.Mode = body.Mode;
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // f is dereferenced here, so despite its default it must not be null.
            int enc = (int)f.StringEnc;
            this.Name = PmxStreamHelper.ReadString(s, enc);
            this.NameE = PmxStreamHelper.ReadString(s, enc);
            this.Bone = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            this.Group = PmxStreamHelper.ReadElement_Int32(s, 1, false);
            // The 16-bit mask has a set bit for groups the body collides with. PmxBodyPassGroup
            // inverts it into Flags.
            this.PassGroup.FromFlagBits((ushort)PmxStreamHelper.ReadElement_Int32(s, 2, false));
            // The byte is cast without a range check. Values other than 0 to 2 are kept and
            // written back unchanged.
            this.BoxType = (BoxKind)PmxStreamHelper.ReadElement_Int32(s, 1, false);
            this.BoxSize = V3_BytesConvert.FromStream(s);
            this.Position = V3_BytesConvert.FromStream(s);
            this.Rotation = V3_BytesConvert.FromStream(s);
            this.Mass = PmxStreamHelper.ReadElement_Float(s);
            this.PositionDamping = PmxStreamHelper.ReadElement_Float(s);
            this.RotationDamping = PmxStreamHelper.ReadElement_Float(s);
            this.Restitution = PmxStreamHelper.ReadElement_Float(s);
            this.Friction = PmxStreamHelper.ReadElement_Float(s);
            this.Mode = (ModeType)PmxStreamHelper.ReadElement_Int32(s, 1, false);
        }

        /// <summary>
        /// Fields must be written in exactly the order and widths that FromStreamEx reads them.
        /// </summary>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            int enc = (int)f.StringEnc;
            PmxStreamHelper.WriteString(s, this.Name, enc);
            PmxStreamHelper.WriteString(s, this.NameE, enc);
            PmxStreamHelper.WriteElement_Int32(s, this.Bone, f.BoneSize, true);
            PmxStreamHelper.WriteElement_Int32(s, this.Group, 1, false);
            PmxStreamHelper.WriteElement_Int32(s, this.PassGroup.ToFlagBits(), 2, false);
            PmxStreamHelper.WriteElement_Int32(s, (int)this.BoxType, 1, false);
            V3_BytesConvert.ToStream(s, this.BoxSize);
            V3_BytesConvert.ToStream(s, this.Position);
            V3_BytesConvert.ToStream(s, this.Rotation);
            PmxStreamHelper.WriteElement_Float(s, this.Mass);
            PmxStreamHelper.WriteElement_Float(s, this.PositionDamping);
            PmxStreamHelper.WriteElement_Float(s, this.RotationDamping);
            PmxStreamHelper.WriteElement_Float(s, this.Restitution);
            PmxStreamHelper.WriteElement_Float(s, this.Friction);
            PmxStreamHelper.WriteElement_Int32(s, (int)this.Mode, 1, false);
        }

        object ICloneable.Clone()
        {
            return new PmxBody(this);
        }

        public PmxBody Clone()
        {
            return new PmxBody(this);
        }
    }
}
