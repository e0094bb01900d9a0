using System;
using System.Collections.Generic;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// モデルの要素の列挙・表
    /// </summary>
    static partial class CEnum
    {
        /// <summary>
        /// 表示枠に入っている表情の表 (表情インデックス → 入っている表示枠のインデックス、複数なら最初の枠)
        /// </summary>
        public static Dictionary<int, int> EnumTable_MorphIndices(Pmx pmx)
        {
            return EnumTable_NodeElements(pmx, PmxNode.ElementType.Morph);
        }

        /// <summary>
        /// 表示枠に入っているボーンの表 (ボーンインデックス → 入っている表示枠のインデックス、複数なら最初の枠)
        /// </summary>
        public static Dictionary<int, int> EnumTable_BoneIndices(Pmx pmx)
        {
            return EnumTable_NodeElements(pmx, PmxNode.ElementType.Bone);
        }

        /// <summary>
        /// 表示枠の要素とその表示枠のインデックス
        /// </summary>
        public class NodeItem
        {
            public int Node { get; private set; }
            public PmxNode.NodeElement Element { get; private set; }

            public NodeItem(int node, PmxNode.NodeElement element)
            {
                this.Node = node;
                this.Element = element;
            }
        }

        /// <summary>
        /// 全表示枠の表情要素(表示枠順・枠内の順)
        /// </summary>
        public static IEnumerable<NodeItem> EnumMorphNodeElement(Pmx pmx)
        {
            for (int n = 0; n < pmx.NodeList.Count; n++)
            {
                foreach (PmxNode.NodeElement el in pmx.NodeList[n].ElementList)
                {
                    if (el.ElementType == PmxNode.ElementType.Morph)
                        yield return new NodeItem(n, el);
                }
            }
        }

        /// <summary>
        /// IKボーン(ボーン順)
        /// </summary>
        public static IEnumerable<PmxBone> EnumIKBone(Pmx pmx)
        {
            foreach (PmxBone bone in pmx.BoneList)
            {
                // IK bones are selected by the IK flag bit, in bone order.
                if ((bone.Flags & PmxBone.BoneFlags.IK) != 0)
                    yield return bone;
            }
        }

        /// <summary>
        /// Key is the element index and value is the node index. An element listed in several nodes
        /// maps to the lowest node index. Element indices are not range-checked.
        /// </summary>
        private static Dictionary<int, int> EnumTable_NodeElements(Pmx pmx, PmxNode.ElementType type)
        {
            Dictionary<int, int> table = new Dictionary<int, int>();
            for (int n = 0; n < pmx.NodeList.Count; n++)
            {
                foreach (PmxNode.NodeElement el in pmx.NodeList[n].ElementList)
                {
                    if (el.ElementType == type && !table.ContainsKey(el.Index))
                        table.Add(el.Index, n);
                }
            }
            return table;
        }
    }
}
