using System;
using System.Collections.Generic;
using System.IO;
using SlimDX;

namespace PmxLib
{
    internal class PmxIK : ICloneable
    {
        /// <summary>
        /// Bone is the stored index; RefBone is not written and is shared by copies.
        /// </summary>
        public class IKLink : ICloneable
        {
            public int Bone;
            public PmxBone RefBone;
            public bool IsLimit;
            /// <summary>
            /// Angle limits in radians.
            /// </summary>
            public Vector3 Low;
            public Vector3 High;

            public IKLink()
            {
                this.Bone = -1;
                this.RefBone = null;
                this.IsLimit = false;
            }

            public IKLink(IKLink link)
            {
                this.FromIKLink(link);
            }

            public void FromIKLink(IKLink link)
            {
                this.Bone = link.Bone;
                this.RefBone = link.RefBone;
                this.IsLimit = link.IsLimit;
                this.Low = link.Low;
                this.High = link.High;
            }

            public void FromStreamEx(Stream s, PmxElementFormat f)
            {
                this.Bone = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
                this.IsLimit = PmxStreamHelper.ReadElement_Bool(s);
                // Low and High are in the stream only when IsLimit is set. Without it they are
                // neither read nor written, and a read keeps their earlier values.
                if (this.IsLimit)
                {
                    this.Low = V3_BytesConvert.FromStream(s);
                    this.High = V3_BytesConvert.FromStream(s);
                }
            }

            public void ToStreamEx(Stream s, PmxElementFormat f)
            {
                PmxStreamHelper.WriteElement_Int32(s, this.Bone, f.BoneSize, true);
                PmxStreamHelper.WriteElement_Bool(s, this.IsLimit);
                if (this.IsLimit)
                {
                    V3_BytesConvert.ToStream(s, this.Low);
                    V3_BytesConvert.ToStream(s, this.High);
                }
            }

            object ICloneable.Clone()
            {
                return new IKLink(this);
            }

            public IKLink Clone()
            {
                return new IKLink(this);
            }
        }

        public int Target;
        public PmxBone RefTarget;
        public int LoopCount;
        /// <summary>
        /// Limit angle per step, in radians.
        /// </summary>
        public float Angle;
        public List<IKLink> LinkList;
        /// <summary>
        /// Editor state (IK on/off in the transform view); not stored.
        /// </summary>
        public bool Enable;

        public PmxIK()
        {
            this.Target = -1;
            this.RefTarget = null;
            // Defaults for a new IK: 40 loops, 1 radian per step, and no target (-1).
            this.LoopCount = 40;
            this.Angle = 1f;
            this.LinkList = new List<IKLink>();
            this.Enable = true;
        }

        public PmxIK(PmxIK ik)
            : this()
        {
            this.FromPmxIK(ik);
        }

        public void FromPmxIK(PmxIK ik)
        {
            this.Target = ik.Target;
            this.RefTarget = ik.RefTarget;
            this.LoopCount = ik.LoopCount;
            this.Angle = ik.Angle;
            this.Enable = ik.Enable;
            // Each link is cloned, so edits to the copy's chain stay there; RefTarget and every
            // RefBone are still shared.
            this.LinkList = new List<IKLink>(ik.LinkList.Count);
            for (int i = 0; i < ik.LinkList.Count; i++)
            {
                this.LinkList.Add(ik.LinkList[i].Clone());
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f)
        {
            this.Target = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            // LoopCount and the link count are always 4 bytes; only bone indices take f.BoneSize.
            this.LoopCount = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            this.Angle = PmxStreamHelper.ReadElement_Float(s);
            int count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            // Cleared so that reading into an existing IK replaces its links; a count of zero or
            // less leaves the list empty.
            this.LinkList.Clear();
            for (int i = 0; i < count; i++)
            {
                IKLink link = new IKLink();
                link.FromStreamEx(s, f);
                this.LinkList.Add(link);
            }
        }

        public void ToStreamEx(Stream s, PmxElementFormat f)
        {
            PmxStreamHelper.WriteElement_Int32(s, this.Target, f.BoneSize, true);
            PmxStreamHelper.WriteElement_Int32(s, this.LoopCount, 4, true);
            PmxStreamHelper.WriteElement_Float(s, this.Angle);
            PmxStreamHelper.WriteElement_Int32(s, this.LinkList.Count, 4, true);
            for (int i = 0; i < this.LinkList.Count; i++)
            {
                this.LinkList[i].ToStreamEx(s, f);
            }
        }

        object ICloneable.Clone()
        {
            return new PmxIK(this);
        }

        public PmxIK Clone()
        {
            return new PmxIK(this);
        }
    }
}
