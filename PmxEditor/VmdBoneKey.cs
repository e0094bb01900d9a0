/*
 * Defines a bone keyframe with a translation, a rotation and four interpolation curves, and
 * converts it to and from VmdMotion. VmdBoneKeyList finds the pose of a bone at any frame. It
 * binary-searches the keys by frame number, holds the first or last key outside the keyed range,
 * and blends the two keys around the frame. Each translation axis and the rotation uses its own
 * curve taken from the later key. Because the search is binary, the key list must be sorted by
 * frame, as Normalize does.
 */
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    class VmdBoneKey : VmdFrameKey
    {
        public Vector3 Position;
        public Quaternion Rotate;
        /// <summary>
        /// Curves for the X, Y and Z translation and for the rotation. GetPose uses the curves of
        /// the later key of the pair being blended.
        /// </summary>
        public VmdCustomIpl IplX;
        public VmdCustomIpl IplY;
        public VmdCustomIpl IplZ;
        public VmdCustomIpl IplR;

        public VmdBoneKey()
            : base()
        {
            this.Position = Vector3.Zero;
            this.Rotate = Quaternion.Identity;
            this.IplX = new VmdCustomIpl();
            this.IplY = new VmdCustomIpl();
            this.IplZ = new VmdCustomIpl();
            this.IplR = new VmdCustomIpl();
        }

        public static VmdBoneKey FromVmdMotion(VmdMotion motion)
        {
            VmdBoneKey k = new VmdBoneKey();
            k.Position = motion.Position;
            k.Rotate = motion.Rotate;
            k.FrameIndex = motion.FrameIndex;
            // FromIplData treats a curve whose control points lie on the diagonal as linear, and
            // stores any other curve as a Bezier.
            k.IplX.FromIplData(motion.IPL.MoveX);
            k.IplY.FromIplData(motion.IPL.MoveY);
            k.IplZ.FromIplData(motion.IPL.MoveZ);
            k.IplR.FromIplData(motion.IPL.Rotate);
            return k;
        }

        public static VmdMotion ToVmdMotion(VmdBoneKey key)
        {
            VmdMotion m = new VmdMotion();
            m.Position = key.Position;
            m.Rotate = key.Rotate;
            m.FrameIndex = key.FrameIndex;
            // ToIplData writes nothing into the data of a linear curve.
            m.IPL.MoveX = key.IplX.ToIplData();
            m.IPL.MoveY = key.IplY.ToIplData();
            m.IPL.MoveZ = key.IplZ.ToIplData();
            m.IPL.Rotate = key.IplR.ToIplData();
            return m;
        }
    }

    /// <summary>
    /// キー情報リスト
    /// </summary>
    class VmdBoneKeyList : VmdKeyList<VmdBoneKey>
    {
        public override VmdBoneKey Get(int ix)
        {
            return base.Get(ix);
        }

        /// <summary>
        /// Only the translation is computed. The rotation part of the pose is skipped.
        /// </summary>
        public Vector3 GetTranslate(int frameIndex)
        {
            Pose p = this.GetPose(frameIndex, true, false);
            return p.Translate;
        }

        public Quaternion GetRotate(int frameIndex)
        {
            Pose p = this.GetPose(frameIndex, false, true);
            return p.Rotate;
        }

        /// <summary>
        /// 指定のフレーム位置でのボーンのポーズを取得
        /// </summary>
        public void GetPose(int frameIndex, out Vector3 trans, out Quaternion rot)
        {
            Pose p = this.GetPose(frameIndex, true, true);
            trans = p.Translate;
            rot = p.Rotate;
        }

        private Pose GetPose(int frameIndex, bool posFlag, bool qFlag)
        {
            // An empty list returns the zero translation and identity rotation.
            Pose p = new Pose(Vector3.Zero, Quaternion.Identity);

            int keyCount = this.m_keyList.Count;
            if (keyCount == 0)
            {
                return p;
            }
            // FindFrameIndex returns List.BinarySearch's result: the index on an exact match,
            // otherwise the bitwise complement of the insertion point.
            int ix = this.FindFrameIndex(frameIndex);
            if (ix >= 0)
            {
                if (posFlag)
                {
                    p.Translate = this.m_keyList[ix].Position;
                }
                if (qFlag)
                {
                    p.Rotate = this.m_keyList[ix].Rotate;
                }
            }
            else
            {
                // ipos is the index of the first key whose frame is greater. For keys at 0, 10 and
                // 20 and frame 15, the search returns ~2, so ipos is 2.
                int ipos = ~ix;

                // Past the last key, the pose holds at the last key's values.
                if (ipos >= keyCount)
                {//リストの最大を超えた
                    if (posFlag)
                    {
                        p.Translate = this.m_keyList[keyCount - 1].Position;
                    }
                    if (qFlag)
                    {
                        p.Rotate = this.m_keyList[keyCount - 1].Rotate;
                    }
                }
                else if (ipos <= 0)
                {
                    // Here ipos is 0, meaning the frame comes before the first key, so the first
                    // key's values are used unchanged.
                    if (posFlag)
                    {
                        p.Translate = this.m_keyList[0].Position;
                    }
                    if (qFlag)
                    {
                        p.Rotate = this.m_keyList[0].Rotate;
                    }
                }
                else if (this.m_keyList[ipos].PreFrameIndex < 0)
                {
                    // When the later key's PreFrameIndex is negative, its values are taken as they
                    // are, without blending with the key before it.
                    if (posFlag)
                    {
                        p.Translate = this.m_keyList[ipos].Position;
                    }
                    if (qFlag)
                    {
                        p.Rotate = this.m_keyList[ipos].Rotate;
                    }
                }
                else
                {
                    VmdBoneKey k1 = this.m_keyList[ipos - 1];
                    VmdBoneKey k2 = this.m_keyList[ipos];

                    // For the pair of keys at frames 10 and 20 and frame 15, cf is 0.5.
                    float cf = VmdCustomIpl.GetIplCf_Frame(
                        frameIndex, k1.FrameIndex, k2.FrameIndex);

                    if (posFlag)
                    {
                        // Each axis passes cf through its own curve before the linear blend. For X
                        // values 0 and 4 and a curve that maps 0.5 to 0.5, the result is 2.
                        p.Translate.X
                            = VmdCustomIpl.GetIplValue(k1.Position.X, k2.Position.X, k2.IplX.GetCf(cf));
                        p.Translate.Y
                            = VmdCustomIpl.GetIplValue(k1.Position.Y, k2.Position.Y, k2.IplY.GetCf(cf));
                        p.Translate.Z
                            = VmdCustomIpl.GetIplValue(k1.Position.Z, k2.Position.Z, k2.IplZ.GetCf(cf));
                    }
                    if (qFlag)
                    {
                        // The rotation is blended with Slerp, using the ratio from the rotation
                        // curve.
                        p.Rotate
                            = VmdCustomIpl.GetIplValue(k1.Rotate, k2.Rotate, k2.IplR.GetCf(cf));
                    }
                }
            }
            return p;
        }

        /// <summary>
        /// Value carrier for GetPose, so a single search serves both the translation and the
        /// rotation.
        /// </summary>
        private struct Pose
        {
            public Vector3 Translate;
            public Quaternion Rotate;

            public Pose(Vector3 pos, Quaternion q)
            {
                this.Translate = pos;
                this.Rotate = q;
            }
        }
    }
}
