using System;
using System.Collections.Generic;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// A bone in the bone list. Parent, To_Bone and AppendParent index that list, and -1 means
    /// none.
    /// </summary>
    internal class PmxBone : IPmxObjectKey, IPmxStreamIO, ICloneable, INXName
    {
        [Flags]
        public enum BoneFlags
        {
            None = 0x0000,
            ToBone = 0x0001,
            Rotation = 0x0002,
            Translation = 0x0004,
            Visible = 0x0008,
            Enable = 0x0010,
            IK = 0x0020,
            AppendLocal = 0x0080,
            AppendRotation = 0x0100,
            AppendTranslation = 0x0200,
            FixAxis = 0x0400,
            LocalFrame = 0x0800,
            AfterPhysics = 0x1000,
            ExtParent = 0x2000,

            To_Bone = ToBone,
            NextBone = ToBone,
            BoneLink = ToBone,
            UseToBoneIndex = ToBone,
            DisplayToTarget = ToBone,
            CanRotate = Rotation,
            CanTranslate = Translation,
            CanVisible = Visible,
            Skin = Visible,
            Control = Enable,
            Controllable = Enable,
            Op = Enable,
            HasIK = IK,
            LocalAppendEnable = AppendLocal,
            RotateAppend = AppendRotation,
            HasAppendRotate = AppendRotation,
            TranslateAppend = AppendTranslation,
            HasAppendMove = AppendTranslation,
            AppendMove = AppendTranslation,
            AxisFixed = FixAxis,
            UseAxis = FixAxis,
            LocalVector = LocalFrame,
            UseLocal = LocalFrame,
            ExtKeyParent = ExtParent,
            ExternalKey = ExtParent,
        }

        /// <summary>
        /// The bone's part in an IK chain, worked out by Pmx.UpdateBoneIKKind.
        /// </summary>
        public enum IKKindType
        {
            None,
            IK,
            Target,
            Link,
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public Vector3 Position;
        public int Parent;
        public PmxBone RefParent;
        public int Level;
        public BoneFlags Flags;
        public int To_Bone;
        public PmxBone RefTo_Bone;
        public Vector3 To_Offset;
        public int AppendParent;
        public PmxBone RefAppendParent;
        public float AppendRatio;
        public Vector3 Axis;
        public Vector3 LocalX;
        public Vector3 LocalY;
        public Vector3 LocalZ;
        public int ExtKey;
        public PmxIK IK;
        public IKKindType IKKind;

        PmxObject IPmxObjectKey.ObjectKey
        {
            get { return PmxObject.BoneList; }
        }

        public string NXName
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        public PmxBone()
        {
            this.Name = "";
            this.NameE = "";
            // -1 means no parent. It is written signed at BoneSize bytes.
            this.Parent = -1;
            this.To_Bone = -1;
            this.AppendParent = -1;
            this.AppendRatio = 1f;
            this.Level = 0;
            this.ExtKey = 0;
            // A new bone has ToBone set but To_Bone -1, so it points at no bone until one is
            // assigned.
            this.Flags = BoneFlags.ToBone | BoneFlags.Rotation | BoneFlags.Visible | BoneFlags.Enable;
            this.LocalX = new Vector3(1f, 0f, 0f);
            this.LocalY = new Vector3(0f, 1f, 0f);
            this.LocalZ = new Vector3(0f, 0f, 1f);
            // Every bone owns a PmxIK even without the IK flag, so reading IK data needs no null
            // check.
            this.IK = new PmxIK();
            this.IKKind = IKKindType.None;
        }

        public PmxBone(PmxBone bone, bool nonStr = false)
            : this()
        {
            this.FromPmxBone(bone, nonStr);
        }

        /// <summary>
        /// With nonStr the names are left as they are.
        /// </summary>
        public void FromPmxBone(PmxBone bone, bool nonStr = false)
        {
            if (!nonStr)
            {
                this.Name = bone.Name;
                this.NameE = bone.NameE;
            }
            this.Position = bone.Position;
            this.Parent = bone.Parent;
            // The Ref fields are copied as references and still point at the source model's bones.
            this.RefParent = bone.RefParent;
            this.Level = bone.Level;
            this.Flags = bone.Flags;
            this.To_Bone = bone.To_Bone;
            this.RefTo_Bone = bone.RefTo_Bone;
            this.To_Offset = bone.To_Offset;
            this.AppendParent = bone.AppendParent;
            this.RefAppendParent = bone.RefAppendParent;
            this.AppendRatio = bone.AppendRatio;
            this.Axis = bone.Axis;
            this.LocalX = bone.LocalX;
            this.LocalY = bone.LocalY;
            this.LocalZ = bone.LocalZ;
            this.ExtKey = bone.ExtKey;
            // The IK data is copied into a new object so that edits to one bone's IK leave the
            // other alone.
            this.IK = new PmxIK(bone.IK);
            this.IKKind = bone.IKKind;
        }

        public bool GetFlag(BoneFlags f)
        {
            // True only when every bit of f is set. A combined mask therefore needs all of its
            // bits, not just one.
            return (this.Flags & f) == f;
        }

        public void SetFlag(BoneFlags f, bool val)
        {
            if (val)
            {
                this.Flags |= f;
            }
            else
            {
                this.Flags &= ~f;
            }
        }

        public void ClearFlags()
        {
            this.Flags = BoneFlags.None;
        }

        /// <summary>
        /// Makes the local axes orthonormal: X as given, Y = Z x X, then Z = X x Y.
        /// </summary>
        public void NormalizeLocal()
        {
            this.LocalX.Normalize();
            // Y is rebuilt from the old Z and X, so the incoming LocalY is ignored. With X=(1,0,0)
            // and Z=(0,0,1), Y=(0,1,0) and Z stays (0,0,1). If Z is parallel to X the cross
            // product is zero and no valid axis follows.
            this.LocalY = Vector3.Cross(this.LocalZ, this.LocalX);
            this.LocalY.Normalize();
            this.LocalZ = Vector3.Cross(this.LocalX, this.LocalY);
            this.LocalZ.Normalize();
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            int enc = (int)f.StringEnc;
            this.Name = PmxStreamHelper.ReadString(s, enc);
            this.NameE = PmxStreamHelper.ReadString(s, enc);
            this.Position = V3_BytesConvert.FromStream(s);
            this.Parent = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            // Level is always 4 bytes signed, whatever BoneSize is.
            this.Level = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            // Flags are read as 2 bytes, so only the low 16 bits can come from a file.
            this.Flags = (BoneFlags)PmxStreamHelper.ReadElement_Int32(s, 2, false);
            // The ToBone flag decides which of the two fields is stored. The other one keeps its
            // default, To_Bone -1 or a zero To_Offset.
            if (this.GetFlag(BoneFlags.ToBone))
            {
                this.To_Bone = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            }
            else
            {
                this.To_Offset = V3_BytesConvert.FromStream(s);
            }
            // Either append flag brings both the parent index and the ratio. Without one,
            // AppendRatio stays 1.
            if (this.GetFlag(BoneFlags.AppendRotation) || this.GetFlag(BoneFlags.AppendTranslation))
            {
                this.AppendParent = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
                this.AppendRatio = PmxStreamHelper.ReadElement_Float(s);
            }
            if (this.GetFlag(BoneFlags.FixAxis))
            {
                this.Axis = V3_BytesConvert.FromStream(s);
            }
            if (this.GetFlag(BoneFlags.LocalFrame))
            {
                // Only X and Z are stored. LocalY keeps its default (0,1,0) until NormalizeLocal
                // rebuilds it.
                this.LocalX = V3_BytesConvert.FromStream(s);
                this.LocalZ = V3_BytesConvert.FromStream(s);
            }
            if (this.GetFlag(BoneFlags.ExtParent))
            {
                this.ExtKey = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            }
            // The IK block comes last. Its data is read only when the flag is set.
            if (this.GetFlag(BoneFlags.IK))
            {
                this.IK.FromStreamEx(s, f);
            }
        }

        /// <summary>
        /// The order and conditions must mirror FromStreamEx. Fields whose flag is clear are not
        /// written and do not survive a round trip.
        /// </summary>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            int enc = (int)f.StringEnc;
            PmxStreamHelper.WriteString(s, this.Name, enc);
            PmxStreamHelper.WriteString(s, this.NameE, enc);
            V3_BytesConvert.ToStream(s, this.Position);
            PmxStreamHelper.WriteElement_Int32(s, this.Parent, f.BoneSize, true);
            PmxStreamHelper.WriteElement_Int32(s, this.Level, 4, true);
            PmxStreamHelper.WriteElement_Int32(s, (int)this.Flags, 2, false);
            if (this.GetFlag(BoneFlags.ToBone))
            {
                PmxStreamHelper.WriteElement_Int32(s, this.To_Bone, f.BoneSize, true);
            }
            else
            {
                V3_BytesConvert.ToStream(s, this.To_Offset);
            }
            if (this.GetFlag(BoneFlags.AppendRotation) || this.GetFlag(BoneFlags.AppendTranslation))
            {
                PmxStreamHelper.WriteElement_Int32(s, this.AppendParent, f.BoneSize, true);
                PmxStreamHelper.WriteElement_Float(s, this.AppendRatio);
            }
            if (this.GetFlag(BoneFlags.FixAxis))
            {
                V3_BytesConvert.ToStream(s, this.Axis);
            }
            if (this.GetFlag(BoneFlags.LocalFrame))
            {
                V3_BytesConvert.ToStream(s, this.LocalX);
                V3_BytesConvert.ToStream(s, this.LocalZ);
            }
            if (this.GetFlag(BoneFlags.ExtParent))
            {
                PmxStreamHelper.WriteElement_Int32(s, this.ExtKey, 4, true);
            }
            if (this.GetFlag(BoneFlags.IK))
            {
                this.IK.ToStreamEx(s, f);
            }
        }

        object ICloneable.Clone()
        {
            return new PmxBone(this);
        }

        public PmxBone Clone()
        {
            return new PmxBone(this);
        }
    }
}
