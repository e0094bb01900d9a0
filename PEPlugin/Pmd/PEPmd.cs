using System;
using System.Collections.Generic;
using PmxEditor;
using PmxLib;

namespace PEPlugin.Pmd
{
    /// <summary>
    /// IPEPmd の実装クラス。編集中のモデルの写しを持ち、UpdatePmx で指定した部分をモデルへ書き戻す。
    /// </summary>
    internal class PEPmd : IPEPmd, ICloneable
    {
        public PEPmd()
        {
            this.Pmx = new PmxS();
        }

        /// <summary>
        /// The model is copied, so later edits of pmx do not show here.
        /// </summary>
        public PEPmd(PmxS pmx)
        {
            this.Pmx = new PmxS(pmx);
        }

        /// <summary>
        /// Goes through the PmxS copy constructor, so a cloned PEPmd gets its own model.
        /// </summary>
        public PEPmd(PEPmd pe)
            : this(pe.Pmx)
        {
        }

        /// <summary>
        /// 写しのモデル
        /// </summary>
        public PmxS Pmx { get; private set; }

        public string FilePath
        {
            get { return this.Pmx.FilePath; }
            set { this.Pmx.FilePath = value; }
        }

        /// <summary>
        /// Writes the part named by obj back into pmx. A single index of -1, or All, replaces the
        /// whole part; otherwise only the listed entries are replaced. Entries are cloned, so pmx
        /// shares nothing with this copy afterwards.
        /// </summary>
        public void UpdatePmx(PmxS pmx, UpdateObject obj, int[] indices)
        {
            // An empty indices array is not treated as all: CopyList then loops over nothing and
            // no entry changes. Example: {3, 5} replaces entries 3 and 5 only, while {-1} replaces
            // the whole list.
            bool all = obj == UpdateObject.All || indices == null || (indices.Length == 1 && indices[0] == -1);
            switch (obj)
            {
                case UpdateObject.All:
                    pmx.Header.FromHeader(this.Pmx.Header);
                    pmx.ModelInfo.FromModelInfo(this.Pmx.ModelInfo);
                    CopyList(pmx.VertexList, this.Pmx.VertexList, null, v => v.Clone());
                    pmx.FaceList.Clear();
                    // Faces are added as they are, without a clone call, unlike every other list
                    // here.
                    pmx.FaceList.AddRange(this.Pmx.FaceList);
                    CopyList(pmx.MaterialList, this.Pmx.MaterialList, null, m => m.Clone());
                    CopyList(pmx.BoneList, this.Pmx.BoneList, null, b => b.Clone());
                    CopyList(pmx.MorphList, this.Pmx.MorphList, null, m => m.Clone());
                    CopyList(pmx.NodeList, this.Pmx.NodeList, null, n => n.Clone());
                    CopyList(pmx.BodyList, this.Pmx.BodyList, null, b => b.Clone());
                    CopyList(pmx.JointList, this.Pmx.JointList, null, j => j.Clone());
                    // Runs after the bone list is replaced so that it works on the new bones; the
                    // single-part bone case below does the same.
                    pmx.UpdateBoneIKKind();
                    break;
                // Header, like DisplayName, copies only ModelInfo here and ignores indices; the
                // Header object itself is copied only in the All case.
                case UpdateObject.Header:
                case UpdateObject.DisplayName:
                    pmx.ModelInfo.FromModelInfo(this.Pmx.ModelInfo);
                    break;
                case UpdateObject.Vertex:
                    CopyList(pmx.VertexList, this.Pmx.VertexList, all ? null : indices, v => v.Clone());
                    break;
                case UpdateObject.Face:
                    // 面は材質ごとの並びなので、常に全体を入れ替える
                    pmx.FaceList.Clear();
                    pmx.FaceList.AddRange(this.Pmx.FaceList);
                    break;
                case UpdateObject.Material:
                case UpdateObject.TexMaterial:
                    CopyList(pmx.MaterialList, this.Pmx.MaterialList, all ? null : indices, m => m.Clone());
                    break;
                case UpdateObject.Bone:
                case UpdateObject.BoneKind:
                case UpdateObject.IK:
                    CopyList(pmx.BoneList, this.Pmx.BoneList, all ? null : indices, b => b.Clone());
                    pmx.UpdateBoneIKKind();
                    break;
                case UpdateObject.Morph:
                case UpdateObject.MorphPanel:
                    CopyList(pmx.MorphList, this.Pmx.MorphList, all ? null : indices, m => m.Clone());
                    break;
                case UpdateObject.Node:
                case UpdateObject.MorphFrame:
                // Both frame kinds write back the node list, so their indices are read as
                // node-list positions.
                case UpdateObject.BoneFrame:
                    CopyList(pmx.NodeList, this.Pmx.NodeList, all ? null : indices, n => n.Clone());
                    break;
                case UpdateObject.Body:
                    CopyList(pmx.BodyList, this.Pmx.BodyList, all ? null : indices, b => b.Clone());
                    break;
                case UpdateObject.Joint:
                    CopyList(pmx.JointList, this.Pmx.JointList, all ? null : indices, j => j.Clone());
                    break;
            }
        }

        /// <summary>
        /// indices が null なら全体を、そうでなければ指定の要素だけを写す
        /// </summary>
        static void CopyList<T>(List<T> dst, List<T> src, int[] indices, Func<T, T> clone)
        {
            // Capacity is only ever raised: after Clear the count is 0, and Math.Max keeps a
            // larger existing capacity instead of shrinking it.
            if (indices == null)
            {
                dst.Clear();
                dst.Capacity = Math.Max(dst.Capacity, src.Count);
                foreach (var x in src)
                {
                    dst.Add(clone(x));
                }
            }
            else
            {
                foreach (int i in indices)
                {
                    // Each index must be valid in both lists; one past either end throws
                    // ArgumentOutOfRangeException. No entry is added or removed, and a repeated
                    // index is simply cloned again.
                    dst[i] = clone(src[i]);
                }
            }
        }

        /// <summary>
        /// Explicit implementation, so Clone is reachable only through an ICloneable reference.
        /// </summary>
        object ICloneable.Clone()
        {
            return new PEPmd(this);
        }
    }

    /// <summary>
    /// IPEXPmd の実装クラス。元になった PMD の写しを持つ。
    /// </summary>
    internal class PEXPmd : IPEXPmd, ICloneable
    {
        public PEXPmd(PEPmd pe)
        {
            this.Pmd = new PEPmd(pe);
        }

        public PEPmd Pmd { get; private set; }

        /// <summary>
        /// Returns a fresh copy on each call.
        /// </summary>
        public IPEPmd ConvertToBasePmd()
        {
            return new PEPmd(this.Pmd);
        }

        object ICloneable.Clone()
        {
            // The constructor copies this.Pmd again, so the two PEXPmd never share a model.
            return new PEXPmd(this.Pmd);
        }
    }
}
