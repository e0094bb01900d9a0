/*
 * Represents one PMD skin: a name, an English name, a category and a list of SkinVertex entries,
 * each pairing a model vertex index with a Vector3 offset. ToBytes and FromBytes handle a fixed
 * byte layout: a 20-byte name, a 4-byte vertex count, a category byte and then the vertices.
 * FromStreamEx and ToStreamEx handle a stream layout that also carries NameE and sizes vertex
 * indices by the PmxElementFormat. Both layouts pass each vertex to SkinVertex, and the copy
 * constructor and Clone give a copy with its own SkinVertex objects.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SlimDX;

using PmxLib;

namespace PmxEditor
{
    internal class PMD_Skin : IBytesConvert, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// const
        /// </summary>
        private static readonly int UnitBytes = 25;
        
        /// <summary>
        /// const
        /// </summary>
        public const int NameBytes = 20;

        /// <summary>
        /// カテゴリ ToBytes関係
        /// </summary>
        public int Category;
        /// <summary>
        /// 名前
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 英語名
        /// </summary>
        public string NameE { get; set; }
        /// <summary>
        /// 頂点
        /// </summary>
        public List<SkinVertex> VertexList = new List<SkinVertex>();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PMD_Skin()
        {
            Name = "";
            NameE = "";
        }
        /// <summary>
        /// コピーコンストラクタ
        /// </summary>
        /// <param name="skin"></param>
        public PMD_Skin(PMD_Skin skin)
            : this()
        {
            Name = skin.Name;
            NameE = skin.NameE;
            Category = skin.Category;

            int count = skin.VertexList.Count;
            // Builds a new list of new SkinVertex objects, so editing a copy's vertices does not
            // touch the source's SkinVertex instances.
            VertexList = new List<SkinVertex>(count);
            for (int i = 0; i < count; i++)
            {
                SkinVertex vertex = new SkinVertex(skin.VertexList[i]);
                VertexList.Add(vertex);
            }
        }

        /// <summary>
        /// ByteCount プロパティ
        /// </summary>
        public int ByteCount
        {
            // The header plus SkinVertex.UnitBytes for each vertex, which matches the length
            // ToBytes produces.
            get { return UnitBytes + SkinVertex.UnitBytes * VertexList.Count; }
        }

        /// <summary>
        /// ToBytes
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes()
        {
            List<byte> result = new List<byte>();

            // The name goes into a fixed 20-byte field, so the vertex count always starts at
            // offset 20. NameE is not part of this layout.
            byte[] strByte = new byte[NameBytes];
            BytesStringProc.SetString(strByte, this.Name, 0x00, 0xfd);
            result.AddRange(strByte);

            uint vertexCount = (uint)this.VertexList.Count;
            result.AddRange(BitConverter.GetBytes(vertexCount));

            // Category is written as one byte, so only its low 8 bits are kept, and it sits after
            // the count, matching the order FromBytes reads.
            result.Add((byte)this.Category);

            int vecount = this.VertexList.Count;
            for (int i = 0; i < vecount; i++)
            {
                result.AddRange(this.VertexList[i].ToBytes());
            }

            return result.ToArray();
        }

        /// <summary>
        /// FromBytes
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="startIndex"></param>
        public void FromBytes(byte[] bytes, int startIndex)
        {
            int sIndex = startIndex;

            byte[] strByte = new byte[NameBytes];
            Array.Copy(bytes, sIndex, strByte, 0, strByte.Length);
            // The whole 20-byte field is read whatever the name's length, and the offset then
            // advances by exactly that amount.
            this.Name = BytesStringProc.GetString(strByte, 0x00);
            sIndex += strByte.Length;

            // The count is an unsigned 32-bit field cast to int. A stored value above int.MaxValue
            // becomes negative and is rejected by the check below.
            int vertexCount = (int)BitConverter.ToUInt32(bytes, sIndex);
            sIndex += 4;

            this.Category = bytes[sIndex];
            sIndex++;

            // Rejects a count that cannot fit in the bytes left, before any allocation. With 25
            // header bytes read from a 100-byte array, 75 bytes remain, and the count must not
            // exceed 75 / SkinVertex.UnitBytes in integer division.
            if (vertexCount < 0 || vertexCount > (bytes.Length - sIndex) / SkinVertex.UnitBytes)
            {
                throw new ArgumentOutOfRangeException("bytes");
            }
            
            // NameE is left as it was, since the byte layout has no English name.
            VertexList.Clear();
            VertexList.Capacity = vertexCount;
            for (int i = 0; i < vertexCount; i++)
            {
                SkinVertex v = new SkinVertex();
                v.FromBytes(bytes, sIndex);
                sIndex += v.ByteCount;

                VertexList.Add(v);
            }
        }

        /// <summary>
        /// FromStreamEx
        /// </summary>
        /// <param name="s"></param>
        /// <param name="f"></param>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            Name = PmxStreamHelper.ReadString_v1(s);
            NameE = PmxStreamHelper.ReadString_v1(s);
            // Category is a single byte here too. The 4-byte vertex count is bounded by
            // InitialCapacity before the loop runs.
            Category = PmxStreamHelper.ReadElement_Int32(s, 1, false);
            int vertexCount = PmxStreamHelper.ReadElement_Int32(s, 4, true);

            VertexList.Clear();
            VertexList.Capacity = InitialCapacity(s, vertexCount);
            for (int i = 0; i < vertexCount; i++)
            {
                SkinVertex sv = new SkinVertex();
                sv.FromStreamEx(s, f);
                VertexList.Add(sv);
            }
        }
        /// <summary>
        /// ToStreamEx
        /// </summary>
        /// <param name="s"></param>
        /// <param name="f"></param>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteString_v1(s, Name);
            PmxStreamHelper.WriteString_v1(s, NameE);
            // Writes in the order FromStreamEx reads; vertex indices need the same f on both
            // sides.
            PmxStreamHelper.WriteElement_Int32(s, Category, 1, false);
            PmxStreamHelper.WriteElement_Int32(s, VertexList.Count, 4, true);
            for (int i = 0; i < VertexList.Count; i++)
            {
                VertexList[i].ToStreamEx(s, f);
            }
        }

        /// <summary>
        /// Same rule as PMD_FrameWindow's helper: a negative count throws, a seekable stream caps
        /// the capacity at the bytes remaining, and any other stream gives 0.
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

        object ICloneable.Clone()
        {
            return new PMD_Skin(this);
        }
        /// <summary>
        /// Clone メソッド
        /// </summary>
        /// <returns></returns>
        public PMD_Skin Clone()
        {
            return new PMD_Skin(this);
        }

        #endregion

        #region class: SkinVertex

        /// <summary>
        /// class.SkinVertex
        /// </summary>
        internal class SkinVertex : IBytesConvert, IPmxStreamIO, ICloneable
        {
            /// <summary>
            /// const UnitBytes
            /// </summary>
            public static readonly int UnitBytes = BitConverter.GetBytes(Int32.MaxValue).Length + V3_BytesConvert.UnitBytes;

            /// <summary>
            /// 対応する頂点のインデックス
            /// </summary>
            public int Index;
            /// <summary>
            /// オフセット値
            /// </summary>
            public Vector3 Offset;
            
            /// <summary>
            /// コンストラクタ
            /// </summary>
            public SkinVertex()
            {
            }
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="index"></param>
            /// <param name="offset"></param>
            public SkinVertex(int index, Vector3 offset)
                : this()
            {
                Index = index;
                Offset = offset;
            }
            /// <summary>
            /// コピーコンストラクタ
            /// </summary>
            /// <param name="sv"></param>
            public SkinVertex(SkinVertex sv)
                : this()
            {
                // Copies both fields into a new instance, so later changes to this vertex's fields
                // leave sv unchanged.
                Index = sv.Index;
                Offset = sv.Offset;
            }

            /// <summary>
            /// ByteCount プロパティ
            /// </summary>
            public int ByteCount
            {
                // UnitBytes is the 4 bytes of an Int32 index plus V3_BytesConvert.UnitBytes for
                // Offset. Every vertex has this fixed size, which PMD_Skin's ByteCount and its
                // FromBytes bounds check rely on.
                get { return UnitBytes; }
            }

            /// <summary>
            /// ToBytes
            /// </summary>
            /// <returns></returns>
            public byte[] ToBytes()
            {
                List<byte> result = new List<byte>();

                // Writes Index as 4 bytes followed by the Offset bytes, the order FromBytes reads.
                result.AddRange(BitConverter.GetBytes(this.Index));
                result.AddRange(V3_BytesConvert.ToBytes(this.Offset));

                return result.ToArray();
            }
            /// <summary>
            /// FromBytes
            /// </summary>
            /// <param name="bytes"></param>
            /// <param name="startIndex"></param>
            public void FromBytes(byte[] bytes, int startIndex)
            {
                // Offset begins 4 bytes after startIndex, right after the Int32 Index.
                int s = 4;

                this.Index = BitConverter.ToInt32(bytes, startIndex);

                this.Offset = V3_BytesConvert.FromBytes(bytes, startIndex + s);
            }

            /// <summary>
            /// FromStreamEx
            /// </summary>
            /// <param name="s"></param>
            /// <param name="f"></param>
            public void FromStreamEx(Stream s, PmxElementFormat f = null)
            {
                // The stream form reads Index in f.VertexSize bytes instead of the fixed 4 of the
                // byte layout, so a file only round-trips with a matching format.
                Index = PmxStreamHelper.ReadElement_Int32(s, f.VertexSize, false);
                Offset = V3_BytesConvert.FromStream(s);
            }
            /// <summary>
            /// ToStreamEx
            /// </summary>
            /// <param name="s"></param>
            /// <param name="f"></param>
            public void ToStreamEx(Stream s, PmxElementFormat f = null)
            {
                // Mirrors FromStreamEx: first Index at f.VertexSize width, then Offset.
                PmxStreamHelper.WriteElement_Int32(s, Index, f.VertexSize, false);
                V3_BytesConvert.ToStream(s, Offset);
            }

            #region ICloneable メンバ

            object ICloneable.Clone()
            {
                return new SkinVertex(this);
            }
            /// <summary>
            /// Clone メソッド
            /// </summary>
            /// <returns></returns>
            public SkinVertex Clone()
            {
                // Both clone entry points use the copy constructor.
                return new SkinVertex(this);
            }

            #endregion
        }
        #endregion
    }
}
