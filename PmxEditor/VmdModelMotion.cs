using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// VMDのキーを名前ごとに保持するモーション
    /// Frames given to the methods are in the transform drawer's counter units, two per VMD
    /// frame (see PMXDrawTransform.CurrentFrame), and LastFrame is given in the same units.
    /// </summary>
    class VmdMotionFrameBase
    {
        /// <summary>
        /// ボーンのキー（ボーン名ごと）
        /// </summary>
        protected Dictionary<string, VmdBoneKeyList> m_boneKeys = new Dictionary<string, VmdBoneKeyList>();
        /// <summary>
        /// モーフのキー（モーフ名ごと、フレーム順）
        /// </summary>
        protected Dictionary<string, List<VmdMorphKey>> m_morphKeys = new Dictionary<string, List<VmdMorphKey>>();
        /// <summary>
        /// 表示・IKのキー（フレーム順）
        /// </summary>
        protected List<VmdVisibleIK> m_ikKeys = new List<VmdVisibleIK>();

        /// <summary>
        /// モーションがあるか
        /// </summary>
        public bool ExistMotions
        {
            // IK and visibility keys are not counted, so a VMD holding only those keys reports no
            // motion.
            get { return m_boneKeys.Count > 0 || m_morphKeys.Count > 0; }
        }

        /// <summary>
        /// 最終フレーム（カウンタ単位）
        /// </summary>
        public int LastFrame { get; protected set; }

        /// <summary>
        /// VMDを設定する
        /// </summary>
        public virtual void SetVmd(Vmd vmd)
        {
            // SetVmd replaces everything. Keys from an earlier VMD are dropped, not merged.
            m_boneKeys.Clear();
            m_morphKeys.Clear();
            m_ikKeys.Clear();
            int last = 0;
            foreach (var m in vmd.MotionList)
            {
                VmdBoneKeyList list;
                if (!m_boneKeys.TryGetValue(m.Name, out list))
                {
                    list = new VmdBoneKeyList();
                    m_boneKeys.Add(m.Name, list);
                }
                // Keys are added in file order. Normalize runs once per bone list, only after
                // every key is in.
                list.Add(VmdBoneKey.FromVmdMotion(m));
                // The last frame is taken over bone and morph keys only. IK keys never extend
                // LastFrame.
                last = Math.Max(last, m.FrameIndex);
            }
            foreach (var list in m_boneKeys.Values) list.Normalize();
            foreach (var m in vmd.MorphList)
            {
                List<VmdMorphKey> list;
                if (!m_morphKeys.TryGetValue(m.Name, out list))
                {
                    list = new List<VmdMorphKey>();
                    m_morphKeys.Add(m.Name, list);
                }
                list.Add(VmdMorphKey.FromVmdMorph(m));
                last = Math.Max(last, m.FrameIndex);
            }
            // GetMorphValue scans forward and expects ascending frames. List.Sort is not stable,
            // so keys on the same frame may swap.
            foreach (var list in m_morphKeys.Values) list.Sort((a, b) => a.FrameIndex.CompareTo(b.FrameIndex));
            // OrderBy is stable, so IK keys on the same frame keep their file order.
            m_ikKeys.AddRange(vmd.VisibleIKList.OrderBy(k => k.FrameIndex));
            // This converts to counter units, two per VMD frame. A last VMD frame of 150 gives
            // LastFrame 300.
            LastFrame = last * 2;
        }

        /// <summary>
        /// モーションを消す
        /// </summary>
        public virtual void Clear()
        {
            m_boneKeys.Clear();
            m_morphKeys.Clear();
            m_ikKeys.Clear();
            LastFrame = 0;
        }

        /// <summary>
        /// カウンタ単位のフレームをVMDフレームにする
        /// </summary>
        protected static int ToVmdFrame(int frame)
        {
            // Integer division truncates, so counter 7 gives frame 3. Negative counters give 0,
            // since -1 / 2 is 0 and -3 / 2 is clamped from -1.
            return Math.Max(0, frame / 2);
        }

        /// <summary>
        /// モーフ値（前後のキーの線形補間、範囲外は端の値）
        /// </summary>
        protected static float GetMorphValue(List<VmdMorphKey> keys, int vmdFrame)
        {
            // With no keys the value is 0.
            if (keys.Count <= 0) return 0;
            // Before the first key, the first value is held.
            if (vmdFrame <= keys[0].FrameIndex) return keys[0].Value;
            for (int i = 1; i < keys.Count; i++)
            {
                if (vmdFrame <= keys[i].FrameIndex)
                {
                    var a = keys[i - 1];
                    var b = keys[i];
                    int len = b.FrameIndex - a.FrameIndex;
                    // When two keys share a frame, the later key's value is used and the division
                    // by zero is avoided.
                    if (len <= 0) return b.Value;
                    // For keys at frame 10 (value 0) and frame 20 (value 1), frame 15 gives t =
                    // 0.5 and a value of 0.5.
                    float t = (float)(vmdFrame - a.FrameIndex) / len;
                    return a.Value + (b.Value - a.Value) * t;
                }
            }
            // Past the last key, the last value is held.
            return keys[keys.Count - 1].Value;
        }
    }

    /// <summary>
    /// 変形モデルに適用するモーション
    /// </summary>
    class VmdModelMotion : VmdMotionFrameBase
    {
        private TransformModel m_trans;
        private Pmx m_pmx;
        // モデルの番号から名前のキーへの対応
        private VmdBoneKeyList[] m_boneTable = new VmdBoneKeyList[0];
        /// <summary>
        /// Both tables are indexed by model bone or morph number. A null entry means no keys carry
        /// that name.
        /// </summary>
        private List<VmdMorphKey>[] m_morphTable = new List<VmdMorphKey>[0];
        /// <summary>
        /// -1 matches no key index, so the first UpdateIKEnable after a rebuild always applies a
        /// key.
        /// </summary>
        private int m_preIKFrame = -1;

        /// <summary>
        /// 表情変形
        /// </summary>
        public TransformMorphing Morph { get; private set; }

        public VmdModelMotion(TransformModel trans, TransformMorphing morph)
        {
            m_trans = trans;
            Morph = morph;
            // The drawer creates the motion on first use, after the model is set.
            m_pmx = morph.Pmx;
        }

        public override void SetVmd(Vmd vmd)
        {
            base.SetVmd(vmd);
            // The tables hold references to the lists in the dictionaries, so they are rebuilt
            // after the base refills them.
            CreateTable();
        }

        public override void Clear()
        {
            base.Clear();
            // The table is rebuilt so it no longer points at the cleared key lists.
            CreateTable();
        }

        /// <summary>
        /// 対象モデルの変更（名前の対応を作り直す）
        /// </summary>
        public void UpdatePmx(Pmx pmx)
        {
            m_pmx = pmx;
            CreateTable();
        }

        private void CreateTable()
        {
            // This resets the IK cache so the next UpdateIKEnable applies its key again.
            m_preIKFrame = -1;
            if (m_pmx == null)
            {
                m_boneTable = new VmdBoneKeyList[0];
                m_morphTable = new List<VmdMorphKey>[0];
                return;
            }
            m_boneTable = new VmdBoneKeyList[m_pmx.BoneList.Count];
            for (int i = 0; i < m_boneTable.Length; i++)
            {
                VmdBoneKeyList list;
                // Bones sharing a name all map to the same key list.
                if (m_boneKeys.TryGetValue(m_pmx.BoneList[i].Name, out list)) m_boneTable[i] = list;
            }
            m_morphTable = new List<VmdMorphKey>[m_pmx.MorphList.Count];
            for (int i = 0; i < m_morphTable.Length; i++)
            {
                List<VmdMorphKey> list;
                if (m_morphKeys.TryGetValue(m_pmx.MorphList[i].Name, out list)) m_morphTable[i] = list;
            }
        }

        /// <summary>
        /// 指定フレームのモーフ値（キーのないモーフは0）
        /// </summary>
        public float[] GetMorphState(int frame)
        {
            int f = ToVmdFrame(frame);
            // Morphs without keys stay at the array default of 0.
            var ret = new float[m_morphTable.Length];
            for (int i = 0; i < ret.Length; i++)
            {
                if (m_morphTable[i] != null) ret[i] = GetMorphValue(m_morphTable[i], f);
            }
            return ret;
        }

        /// <summary>
        /// 指定フレームのIK有効状態を反映する
        /// </summary>
        /// <returns>変化があればtrue</returns>
        public bool UpdateIKEnable(int frame)
        {
            // With no IK keys, IK states are left as they are.
            if (m_ikKeys.Count <= 0) return false;
            int f = ToVmdFrame(frame);
            // 指定フレーム以前で最後のキー
            VmdVisibleIK key = null;
            int kx = -1;
            for (int i = 0; i < m_ikKeys.Count; i++)
            {
                // This relies on m_ikKeys being in ascending frame order, as SetVmd leaves it.
                if (m_ikKeys[i].FrameIndex > f) break;
                key = m_ikKeys[i];
                kx = i;
            }
            // A frame before the first key uses the first key.
            if (key == null) key = m_ikKeys[kx = 0];
            // m_preIKFrame holds the index of the key applied last. The same key is not applied
            // twice, even if IK was changed elsewhere meanwhile.
            if (kx == m_preIKFrame) return false;
            m_preIKFrame = kx;

            bool changed = false;
            // The enumerable is walked again for every entry in the key.
            var ik = m_trans.EnumIKBone();
            foreach (var e in key.IKList)
            {
                foreach (var t in ik)
                {
                    // Every IK bone with a matching name is set. Only a real state change counts
                    // toward the result.
                    if (t.Bone.Name == e.IKName && t.IK.Enable != e.Enable)
                    {
                        t.IK.Enable = e.Enable;
                        changed = true;
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// 指定フレームのボーンの姿勢を反映する（キーのないボーン・除外指定のボーンはそのまま）
        /// </summary>
        public void UpdateBoneState(int frame, Dictionary<int, int> exclude)
        {
            int f = ToVmdFrame(frame);
            // This stops at the shorter of the table and the transform, in case the model and the
            // transform differ in bone count.
            int n = Math.Min(m_boneTable.Length, m_trans.Transform.Length);
            for (int i = 0; i < n; i++)
            {
                var list = m_boneTable[i];
                if (list == null) continue;
                // Only the keys of exclude are checked. Its values are ignored.
                if (exclude != null && exclude.ContainsKey(i)) continue;
                Vector3 t;
                Quaternion q;
                list.GetPose(f, out t, out q);
                m_trans[i].Translation = t;
                m_trans[i].Rotation = q;
            }
        }
    }
}
