using System;
using System.Collections.Generic;
using SlimDX;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// 変形モデルとポーズデータ(VPD)の相互変換
    /// Bones and morphs are matched by name. A bone counts as transformed when its rotation is
    /// not identity or its translation is not zero; a morph when its value is not zero.
    /// </summary>
    class VpdTransform
    {
        private PmxS m_pmx;
        private TransformModel m_trans;
        private float[] m_morph = new float[0];

        public VpdTransform(PmxS pmx, TransformModel trans)
        {
            m_pmx = pmx;
            m_trans = trans;
        }

        /// <summary>
        /// モーフ値を設定する
        /// </summary>
        public void SetMorphValues(float[] rate)
        {
            // The array reference is stored, not copied. Later writes by the caller show here, and
            // SetVpd writes into the array it is given.
            m_morph = rate ?? new float[0];
        }

        /// <summary>
        /// 変形しているボーン
        /// </summary>
        public int[] GetTransformedBoneIndex()
        {
            var list = new List<int>();
            int n = Math.Min(m_pmx.BoneList.Count, m_trans.Transform.Length);
            for (int i = 0; i < n; i++)
            {
                var t = m_trans[i];
                // Comparison is exact, so a pose that is only nearly identity still counts as
                // transformed.
                if (t.Rotation != Quaternion.Identity || t.Translation != Vector3.Zero) list.Add(i);
            }
            return list.ToArray();
        }

        /// <summary>
        /// 0以外のモーフ
        /// </summary>
        public int[] GetTransformedMorphIndex()
        {
            var list = new List<int>();
            int n = Math.Min(m_pmx.MorphList.Count, m_morph.Length);
            for (int i = 0; i < n; i++)
            {
                // Any nonzero value counts, however small.
                if (m_morph[i] != 0) list.Add(i);
            }
            return list.ToArray();
        }

        /// <summary>
        /// ポーズデータを作る
        /// </summary>
        /// <param name="bones">含めるボーン（nullなら全部）</param>
        /// <param name="morphs">含めるモーフ（nullなら全部）</param>
        public Vpd GetVpd(int[] bones, int[] morphs)
        {
            var vpd = new Vpd();
            vpd.ModelName = m_pmx.ModelInfo.ModelName;
            int bn = Math.Min(m_pmx.BoneList.Count, m_trans.Transform.Length);
            // With null, every bone that exists in both the model and the transform is included.
            if (bones == null)
            {
                bones = new int[bn];
                for (int i = 0; i < bn; i++) bones[i] = i;
            }
            foreach (int i in bones)
            {
                // Out-of-range indices are skipped. Duplicate indices give duplicate pose entries.
                if (i < 0 || i >= bn) continue;
                vpd.PoseList.Add(new Vpd.PoseData(m_pmx.BoneList[i].Name, m_trans[i].Rotation, m_trans[i].Translation));
            }
            int mn = Math.Min(m_pmx.MorphList.Count, m_morph.Length);
            if (morphs == null)
            {
                morphs = new int[mn];
                for (int i = 0; i < mn; i++) morphs[i] = i;
            }
            foreach (int i in morphs)
            {
                if (i < 0 || i >= mn) continue;
                vpd.MorphList.Add(new Vpd.MorphData(m_pmx.MorphList[i].Name, m_morph[i]));
            }
            return vpd;
        }

        /// <summary>
        /// ポーズデータを適用する（名前の一致したボーンの移動・回転とモーフ値）
        /// </summary>
        public void SetVpd(Vpd vpd, float[] morphRate)
        {
            var bt = new Dictionary<string, int>();
            int bn = Math.Min(m_pmx.BoneList.Count, m_trans.Transform.Length);
            for (int i = 0; i < bn; i++)
            {
                // When bone names repeat, the first bone with the name receives the pose.
                if (!bt.ContainsKey(m_pmx.BoneList[i].Name)) bt.Add(m_pmx.BoneList[i].Name, i);
            }
            foreach (var p in vpd.PoseList)
            {
                int i;
                // Unknown names are ignored. Bones not named in the VPD keep their current pose.
                if (!bt.TryGetValue(p.BoneName, out i)) continue;
                m_trans[i].Rotation = p.Rotation;
                m_trans[i].Translation = p.Translation;
            }
            var mt = new Dictionary<string, int>();
            for (int i = 0; i < m_pmx.MorphList.Count; i++)
            {
                if (!mt.ContainsKey(m_pmx.MorphList[i].Name)) mt.Add(m_pmx.MorphList[i].Name, i);
            }
            // Morphs not named in the VPD keep whatever values morphRate already holds. A null
            // morphRate drops all morph data.
            m_morph = morphRate ?? new float[0];
            foreach (var m in vpd.MorphList)
            {
                int i;
                // This guards against a morph array shorter than the model's morph list.
                if (!mt.TryGetValue(m.MorphName, out i) || i >= m_morph.Length) continue;
                m_morph[i] = m.Value;
            }
        }
    }
}
