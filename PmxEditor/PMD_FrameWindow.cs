/*
 * Holds a PMD model's display-frame data: a list of expression indices and a list of named frame
 * nodes, each owning an ordered list of bone indices. It converts this data to and from two
 * layouts. The fixed byte layout, handled by ToBytes, FromBytes and ByteCount, stores nodes as a
 * table of 50-byte names plus a flat table of bone-to-node pairs that use 1-based node numbers.
 * GetNodeNameList and GetBoneToNodeList flatten NodeList for writing, and CreateNodeList rebuilds
 * it when reading. The stream layout, handled by FromStreamEx and ToStreamEx, writes each
 * FrameNode as its own block, with index widths taken from the PmxElementFormat passed in.
 * NormalizeExpression rewrites a model's ExpressionList against its SkinList.
 */
using System;
using System.Collections.Generic;
using System.IO;

using PmxLib;

namespace PmxEditor
{
    internal class PMD_FrameWindow : IBytesConvert, IPmxStreamIO, ICloneable
    {
        /// <summary>
        /// const
        /// </summary>
        private static readonly int UnitBytes = 6;

        /// <summary>
        /// PMDでサポートされる表情対象数
        /// ToBytesで参照
        /// </summary>
        public static int MaxExpressionCount = 255;
        /// <summary>
        /// const
        /// </summary>
        public const int MaxNodeNameCount = 255;
        /// <summary>
        /// const
        /// </summary>
        public const int MaxBoneToNodeCount = UInt16.MaxValue;

        /// <summary>
        /// One entry of the byte layout's node-name table: a fixed 50-byte field holding a node's
        /// name.
        /// </summary>
        public class NodeName : IBytesConvert
        {
            /// <summary>
            /// const UnitBytes
            /// </summary>
            public static readonly int UnitBytes = 50;
            /// <summary>
            /// const
            /// </summary>
            public const int NameBytes = 50;

            /// <summary>
            /// 名前
            /// </summary>
            public string Name { get; set; }

            /// <summary>
            /// ByteCount プロパティ
            /// </summary>
            public int ByteCount
            {
                get { return UnitBytes; }
            }
            /// <summary>
            /// ToBytes
            /// </summary>
            /// <returns></returns>
            public byte[] ToBytes()
            {
                // The buffer is always NameBytes long whatever the name's length, so every table
                // entry keeps the 50-byte stride that FrameWindow's FromBytes steps by. A newline
                // is appended to the name before it is stored.
                byte[] b = new byte[NameBytes];
                BytesStringProc.SetString(b, Name + "\n", 0x00, 0xfd);
                return b;
            }
            /// <summary>
            /// FromBytes
            /// </summary>
            /// <param name="bytes"></param>
            /// <param name="startIndex"></param>
            public void FromBytes(byte[] bytes, int startIndex)
            {
                byte[] b = new byte[NameBytes];
                Array.Copy(bytes, startIndex, b, 0, b.Length);
                // Reads the whole 50-byte field and passes the newline byte to GetString.
                // CreateNodeList still strips any CR or LF left in the result.
                Name = BytesStringProc.GetString(b, 0x0a);
            }
        }

        /// <summary>
        /// One bone-to-node pair of the byte layout: a two-byte bone index followed by a one-byte,
        /// 1-based node number, 3 bytes in all.
        /// </summary>
        private struct BoneToNode : IBytesConvert
        {
            /// <summary>
            /// const
            /// </summary>
            public static readonly int UnitBytes = 3;

            /// <summary>
            /// Index
            /// </summary>
            public int Bone;
            /// <summary>
            /// Index
            /// </summary>
            public int Node;

            /// <summary>
            /// ByteCount プロパティ
            /// </summary>
            public int ByteCount
            {
                get { return UnitBytes; }
            }
            /// <summary>
            /// ToBytes
            /// </summary>
            /// <returns></returns>
            public byte[] ToBytes()
            {
                List<byte> buf = new List<byte>();

                // Bone is narrowed to ushort and Node to a single byte, so only their low 16 and 8
                // bits are written.
                buf.AddRange(BitConverter.GetBytes((ushort)this.Bone));
                buf.Add((byte)this.Node);

                return buf.ToArray();
            }
            /// <summary>
            /// FromBytes
            /// </summary>
            /// <param name="bytes"></param>
            /// <param name="startIndex"></param>
            public void FromBytes(byte[] bytes, int startIndex)
            {
                int sIndex = startIndex;

                // Node is read back as the raw byte and stays 1-based here. CreateNodeList
                // converts it to a NodeList position.
                this.Bone = BitConverter.ToUInt16(bytes, sIndex);
                sIndex += 2;

                this.Node = bytes[sIndex];
            }
        }

        /// <summary>
        /// A display frame in memory: its two names plus the indices of the bones it shows, in
        /// order.
        /// </summary>
        internal class FrameNode : IPmxStreamIO, ICloneable, INXName
        {
            /// <summary>
            /// 名前
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// 英語名
            /// </summary>
            public string NameE { get; set; }
            /// <summary>
            /// BoneListのIndex一覧
            /// </summary>
            public List<int> BoneList;

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public FrameNode()
            {
                this.Name = "";
                this.NameE = "";
                this.BoneList = new List<int>();
            }
            /// <summary>
            /// コピーコンストラクタ
            /// </summary>
            /// <param name="node"></param>
            public FrameNode(FrameNode node)
                : this()
            {
                this.Name = node.Name;
                this.NameE = node.NameE;

                // Copies the bone indices into this node's own list, so editing the copy's
                // BoneList leaves the source's list untouched.
                int count = node.BoneList.Count;
                this.BoneList.Clear();
                this.BoneList.Capacity = count;
                for (int i = 0; i < count; i++)
                {
                    this.BoneList.Add(node.BoneList[i]);
                }
            }

            /// <summary>
            /// FromStreamEx
            /// </summary>
            /// <param name="s"></param>
            /// <param name="f"></param>
            public void FromStreamEx(Stream s, PmxElementFormat f = null)
            {
                this.Name = PmxStreamHelper.ReadString_v1(s);
                this.NameE = PmxStreamHelper.ReadString_v1(s);
                // The bone count is a 4-byte field. InitialCapacity rejects a negative value
                // before any element is read.
                int boneCount = PmxStreamHelper.ReadElement_Int32(s, 4, true);
                this.BoneList.Clear();
                this.BoneList.Capacity = InitialCapacity(s, boneCount);
                for (int i = 0; i < boneCount; i++)
                {
                    // Each bone index is read at the width given by f.BoneSize. Data written by
                    // ToStreamEx reads back correctly only with a format that has the same
                    // BoneSize.
                    this.BoneList.Add(PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true));
                }
            }
            /// <summary>
            /// ToStreamEx
            /// </summary>
            /// <param name="s"></param>
            /// <param name="f"></param>
            public void ToStreamEx(Stream s, PmxElementFormat f = null)
            {
                PmxStreamHelper.WriteString_v1(s, this.Name);
                PmxStreamHelper.WriteString_v1(s, this.NameE);
                // The full list size is written with no cap, unlike the byte layout.
                PmxStreamHelper.WriteElement_Int32(s, this.BoneList.Count, 4, true);
                for (int i = 0; i < this.BoneList.Count; i++)
                {
                    PmxStreamHelper.WriteElement_Int32(s, this.BoneList[i], f.BoneSize, true);
                }
            }


            #region INXName メンバ
            /// <summary>
            /// INXName.NXName
            /// </summary>
            public string NXName
            {
                get { return Name; }
                set { Name = value; }
            }
            #endregion

            #region ICloneable メンバ

            /// <summary>
            /// Both clone entry points go through the copy constructor, so each returns a node with
            /// its own BoneList.
            /// </summary>
            object ICloneable.Clone()
            {
                return new FrameNode(this);
            }
            /// <summary>
            /// Clone メソッド
            /// </summary>
            /// <returns></returns>
            public FrameNode Clone()
            {
                return new FrameNode(this);
            }
            #endregion
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PMD_FrameWindow()
        {
        }

        /// <summary>
        /// Copies the expression indices and deep-copies every FrameNode through Clone, so the new
        /// window shares no FrameNode or BoneList with the source.
        /// </summary>
        public PMD_FrameWindow(PMD_FrameWindow frame)
            : this()
        {
            int i = 0;
            int count = 0;

            count = frame.ExpressionList.Count;
            ExpressionList.Clear();
            ExpressionList.Capacity = count;
            for (i = 0; i < count; i++)
            {
                ExpressionList.Add(frame.ExpressionList[i]);
            }

            count = frame.NodeList.Count;
            NodeList.Clear();
            NodeList.Capacity = count;
            for (i = 0; i < count; i++)
            {
                NodeList.Add(frame.NodeList[i].Clone());
            }
        }

        /// <summary>
        /// 表情一覧
        /// </summary>
        public List<int> ExpressionList = new List<int>();
        /// <summary>
        /// 表示枠一覧
        /// </summary>
        public List<FrameNode> NodeList = new List<FrameNode>();
        
        /// <summary>
        /// クリア
        /// </summary>
        public void Clear()
        {
            this.ExpressionList.Clear();
            this.NodeList.Clear();
        }

        /// <summary>
        /// Rebuilds NodeList from the byte layout. It creates one FrameNode per name entry, in
        /// table order, and then appends each bone-to-node pair's bone to the node that its 1-based
        /// number points at.
        /// </summary>
        private List<FrameNode> CreateNodeList(List<NodeName> nameList, List<BoneToNode> toNodeList)
        {
            int count = nameList.Count;
            List<FrameNode> nodeList = new List<FrameNode>(count);
            for (int i = 0; i < count; i++)
            {
                FrameNode fn = new FrameNode();
                fn.Name = nameList[i].Name;
                // Removes the CR and LF characters left over from the newline that
                // NodeName.ToBytes appends.
                fn.Name = fn.Name.Replace("\r", "");
                fn.Name = fn.Name.Replace("\n", "");
                nodeList.Add(fn);
            }

            count = toNodeList.Count;
            for (int i = 0; i < count; i++)
            {
                // Node numbers are 1-based, so Node 1 maps to nodeList[0]. Node 0, or a number
                // past the name count, gives an out-of-range index and that pair is dropped.
                // Within each node, bones keep the order in which they appear in the pair table.
                int index = toNodeList[i].Node - 1;
                if (0 <= index && index < nodeList.Count)
                {
                    nodeList[index].BoneList.Add(toNodeList[i].Bone);
                }
            }

            return nodeList;
        }

        /// <summary>
        /// Gives an initial list capacity for a count read from a stream. A negative count throws.
        /// On a seekable stream the capacity is bounded by the bytes left, so a count of 1000 with
        /// 200 bytes remaining gives 200. A non-seekable stream gives 0, and the list grows as
        /// elements are added. The callers' read loops still run for the full count.
        /// </summary>
        private static int InitialCapacity(Stream s, int count)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            if (s.CanSeek)
            {
                return (int)Math.Min((long)count, Math.Max(0L, s.Length - s.Position));
            }
            return 0;
        }

        /// <summary>
        /// Builds the name table for the byte layout, one NodeName per FrameNode in NodeList order,
        /// so the entry at position i belongs to node number i + 1.
        /// </summary>
        private List<NodeName> GetNodeNameList(List<FrameNode> nodeList)
        {
            int count = nodeList.Count;
            List<NodeName> nameList = new List<NodeName>(count);
            for (int i = 0; i < count; i++)
            {
                NodeName name = new NodeName();
                name.Name = nodeList[i].Name;
                nameList.Add(name);
            }

            return nameList;
        }

        /// <summary>
        /// Flattens every node's bone list into pairs, node by node and in each node's own order.
        /// Each pair carries the 1-based number i + 1 that CreateNodeList expects when reading.
        /// </summary>
        private List<BoneToNode> GetBoneToNodeList(List<FrameNode> nodeList)
        {
            List<BoneToNode> toList = new List<BoneToNode>();

            int nodeCount = nodeList.Count;
            for (int i = 0; i < nodeCount; i++)
            {
                int boneCount = nodeList[i].BoneList.Count;
                for (int j = 0; j < boneCount; j++)
                {
                    BoneToNode b2n;
                    b2n.Node = i + 1;
                    b2n.Bone = nodeList[i].BoneList[j];
                    toList.Add(b2n);
                }
            }

            return toList;
        }

        /// <summary>
        /// MMDの表情表示枠にあわせる
        /// </summary>
        /// <param name="pmd"></param>
        public static void NormalizeExpression(MMD_Pmd pmd)
        {
            // doublecheck collects the list positions to remove. all ends up holding every
            // distinct index present before any removal, and the second pass relies on it.
            List<int> doublecheck = new List<int>();
            Dictionary<int, int> all = new Dictionary<int, int>();
            {
                all.Clear();
                Dictionary<int, int> selected = new Dictionary<int, int>();
                doublecheck.Clear();

                int fc = pmd.FrameWindow.ExpressionList.Count;
                // Only the second occurrence of a repeated index is recorded, because selected
                // blocks later ones. For example, [3, 5, 3, 3] records position 2 alone and
                // becomes [3, 5, 3].
                for (int i = 0; i < fc; i++)
                {
                    int index = pmd.FrameWindow.ExpressionList[i];
                    if (!all.ContainsKey(index))
                    {
                        all.Add(index, 0);
                    }
                    else
                    {
                        if (!selected.ContainsKey(index))
                        {
                            doublecheck.Add(i);
                            selected.Add(index, 0);
                        }
                    }
                }

                // Removing from the highest recorded position down keeps the lower recorded
                // positions pointing at the same elements. Removing in ascending order would shift
                // them.
                for (int i = doublecheck.Count - 1; 0 <= i; i--)
                {
                    pmd.FrameWindow.ExpressionList.RemoveAt(doublecheck[i]);
                }
            }

            {
                int plus = 0;
                // Appends, in ascending order, every SkinList index from 0 to Count - 1 that is
                // not already listed, so each skin index ends up in the list at least once. With 4
                // skins and [3, 1], the list becomes [3, 1, 0, 2].
                int fc = pmd.SkinList.Count;
                for (int i = 0; i < fc; i++)
                {
                    if (!(all.ContainsKey(i)))
                    {
                        pmd.FrameWindow.ExpressionList.Add(i);
                        plus++;
                    }
                }
            }
        }

        #region IBytesConvert メンバ

        /// <summary>
        /// ByteCount プロパティ
        /// </summary>
        public int ByteCount
        {
            get 
            {
                // Mirrors ToBytes with the same caps and the same flattened lists, so the result
                // equals ToBytes().Length. That is 2 bytes per expression, 50 per node name and 3
                // per pair, plus the 6 fixed bytes. For 2 expressions, 1 node and 3 pairs: 6 + 4 +
                // 50 + 9 = 69.
                int result = 0;
                int count = 0;

                count = Math.Min(this.ExpressionList.Count, MaxExpressionCount);
                for (int i = 0; i < count; i++)
                {
                    result += sizeof(ushort);
                }

                List<NodeName> names = GetNodeNameList(this.NodeList);
                List<BoneToNode> nodes = GetBoneToNodeList(this.NodeList);

                count = Math.Min(names.Count, MaxNodeNameCount);
                result += NodeName.UnitBytes * count;

                count = Math.Min(nodes.Count, MaxBoneToNodeCount);
                result += BoneToNode.UnitBytes * count;

                return UnitBytes + result;
            }
        }

        /// <summary>
        /// ToBytes
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            List<byte> buf = new List<byte>();

            // Expressions beyond MaxExpressionCount are not written. Each index goes out as a
            // ushort one greater than the stored value, and FromBytes subtracts 1 again, so a
            // stored 0 is written as 1.
            int count = Math.Min(ExpressionList.Count, MaxExpressionCount);
            buf.Add((byte)count);
            for (int i = 0; i < count; i++)
            {
                buf.AddRange(BitConverter.GetBytes((ushort)(ExpressionList[i] + 1)));
            }

            List<NodeName> names = GetNodeNameList(this.NodeList);
            List<BoneToNode> nodes = GetBoneToNodeList(this.NodeList);

            // Only the first 255 names are written, and the count byte matches what follows.
            count = Math.Min(names.Count, MaxNodeNameCount);
            buf.Add((byte)count);
            for (int i = 0; i < count; i++)
            {
                buf.AddRange(names[i].ToBytes());
            }

            // The pair count is capped at 65535 and followed by two zero bytes that FromBytes
            // skips.
            count = Math.Min(nodes.Count, MaxBoneToNodeCount);
            buf.AddRange(BitConverter.GetBytes((ushort)count));
            buf.AddRange(BitConverter.GetBytes((ushort)0));//不明
            for (int i = 0; i < count; i++)
            {
                buf.AddRange(nodes[i].ToBytes());
            }

            return buf.ToArray();
        }

        /// <summary>
        /// FromBytes
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="startIndex"></param>
        public void FromBytes(byte[] bytes, int startIndex)
        {
            // Reads sequentially from startIndex in the order ToBytes writes. No lengths are
            // checked here, so bytes must hold the whole block.
            int sIndex = startIndex;

            int exCount = bytes[sIndex];
            sIndex++;
            this.ExpressionList.Clear();
            this.ExpressionList.Capacity = exCount;
            for (int i = 0; i < exCount; i++)
            {
                // Subtracts 1 in ushort arithmetic, so a stored 0 comes back as 65535 rather than
                // -1.
                ushort index = BitConverter.ToUInt16(bytes, sIndex);
                sIndex += 2;
                ExpressionList.Add((ushort)(index - 1));
            }

            int namCount = bytes[sIndex];
            sIndex++;
            List<NodeName> names = new List<NodeName>(namCount);
            for (int i = 0; i < namCount; i++)
            {
                NodeName nn = new NodeName();
                nn.FromBytes(bytes, sIndex);
                sIndex += nn.ByteCount;
                names.Add(nn);
            }

            // The pair count is a ushort, followed by two bytes that are skipped.
            int b2nCount = BitConverter.ToUInt16(bytes, sIndex);
            sIndex += 2;
            sIndex += 2;//不明
            List<BoneToNode> b2nlist = new List<BoneToNode>(b2nCount);
            for (int i = 0; i < b2nCount; i++)
            {
                BoneToNode b2n = new BoneToNode();
                b2n.FromBytes(bytes, sIndex);
                sIndex += b2n.ByteCount;
                b2nlist.Add(b2n);
            }

            // NodeList is replaced by a new list rather than cleared in place, so any reference
            // held to the old list keeps the old nodes. Every rebuilt node has an empty NameE,
            // because the byte layout carries no English name.
            this.NodeList = CreateNodeList(names, b2nlist);

        }

        #endregion

        #region IPmxStreamIO メンバ
        /// <summary>
        /// FromStreamEx
        /// </summary>
        /// <param name="s"></param>
        /// <param name="f"></param>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // Stream layout: a 4-byte expression count with each index in f.MorphSize bytes, then
            // a 4-byte node count and each FrameNode's own block. Nothing is capped or offset by 1
            // here, unlike ToBytes.
            int count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            this.ExpressionList.Clear();
            this.ExpressionList.Capacity = InitialCapacity(s, count);
            for (int i = 0; i < count; i++)
            {
                this.ExpressionList.Add(PmxStreamHelper.ReadElement_Int32(s, f.MorphSize, true));
            }
            count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            this.NodeList.Clear();
            this.NodeList.Capacity = InitialCapacity(s, count);
            for (int i = 0; i < count; i++)
            {
                FrameNode fn = new FrameNode();
                fn.FromStreamEx(s, f);
                this.NodeList.Add(fn);
            }

        }
        /// <summary>
        /// ToStreamEx
        /// </summary>
        /// <param name="s"></param>
        /// <param name="f"></param>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            // Writes in the same order FromStreamEx reads, and must use the same f for the data to
            // read back.
            PmxStreamHelper.WriteElement_Int32(s, this.ExpressionList.Count, 4, true);
            for (int i = 0; i < this.ExpressionList.Count; i++)
            {
                PmxStreamHelper.WriteElement_Int32(s, this.ExpressionList[i], f.MorphSize, true);
            }
            PmxStreamHelper.WriteElement_Int32(s, this.NodeList.Count, 4, true);
            for (int i = 0; i < this.NodeList.Count; i++)
            {
                this.NodeList[i].ToStreamEx(s, f);
            }
        }

        #endregion

        #region ICloneable メンバ

        /// <summary>
        /// Both clone entry points use the copy constructor, so each returns a deep copy of
        /// NodeList.
        /// </summary>
        object ICloneable.Clone()
        {
            return new PMD_FrameWindow(this);
        }
        /// <summary>
        /// Clone メソッド
        /// </summary>
        /// <returns></returns>
        public PMD_FrameWindow Clone()
        {
            return new PMD_FrameWindow(this);
        }
        #endregion
    }
}
