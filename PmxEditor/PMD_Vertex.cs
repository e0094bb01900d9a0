/*
 * Holds one vertex: position, normal, UV, two bone indices with a blend weight, and an edge flag.
 * ToBytes and FromBytes use a fixed record with 16-bit bone indices and a one-byte weight and
 * flag. The stream methods size the bone indices by PmxElementFormat.BoneSize. SkinIndex exists
 * only in memory: the copy constructor copies it, but neither layout writes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using SlimDX;

using PmxLib;

namespace PmxEditor
{
    class PMD_Vertex : IBytesConvert, IPmxStreamIO, ICloneable
    {
        /// <summary>
        /// Position and normal vectors, the UV pair, two 2-byte bone indices, then one byte each
        /// for the weight and the edge flag.
        /// </summary>
        public static readonly int UnitBytes = V3_BytesConvert.UnitBytes
            + V3_BytesConvert.UnitBytes
            + V2_BytesConvert.UnitBytes
            + 4 + 1 + 1;
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 UV;
        /// <summary>
        /// Each instance gets its own two-element array, and the copy constructor copies the
        /// elements rather than the array reference, so clones do not share bone indices.
        /// </summary>
        public int[] Bone = new int[2];
        public int Weight;
        public bool NonEdgeFlag;

        /// <summary>
        /// Starts at -1; neither serialized form reads or writes it.
        /// </summary>
        public int SkinIndex = -1;

        public PMD_Vertex()
        {
        }
        public PMD_Vertex(PMD_Vertex vertex)
            : this()
        {
            Position = vertex.Position;
            Normal = vertex.Normal;
            UV = vertex.UV;
            Bone[0] = vertex.Bone[0];
            Bone[1] = vertex.Bone[1];
            Weight = vertex.Weight;
            NonEdgeFlag = vertex.NonEdgeFlag;
            SkinIndex = vertex.SkinIndex;
        }

        #region IBytesConvert メンバ

        public int ByteCount { get { return UnitBytes; } }
        /// <summary>
        /// Bone indices are cast to ushort and the weight to byte. A bone of -1 is written as
        /// 0xFFFF and read back as 65535, and a weight of 300 keeps only its low byte, 44.
        /// </summary>
        public byte[] ToBytes()
        {
            var list = new List<byte>();
            list.AddRange(V3_BytesConvert.ToBytes(this.Position));
            list.AddRange(V3_BytesConvert.ToBytes(this.Normal));
            list.AddRange(V2_BytesConvert.ToBytes(this.UV));
            list.AddRange(BitConverter.GetBytes((ushort)this.Bone[0]));
            list.AddRange(BitConverter.GetBytes((ushort)this.Bone[1]));
            list.Add((byte)Weight);
            list.Add((byte)(NonEdgeFlag ? 1 : 0));
            return list.ToArray();
        }
        public void FromBytes(byte[] bytes, int startIndex)
        {
            int index = startIndex;
            this.Position = V3_BytesConvert.FromBytes(bytes, index);
            index += V3_BytesConvert.ByteCount;
            this.Normal = V3_BytesConvert.FromBytes(bytes, index);
            index += V3_BytesConvert.ByteCount;
            this.UV = V2_BytesConvert.FromBytes(bytes, index);
            index += V2_BytesConvert.ByteCount;
            this.Bone[0] = BitConverter.ToUInt16(bytes, index);
            index += 2;
            this.Bone[1] = BitConverter.ToUInt16(bytes, index);
            index += 2;
            this.Weight = bytes[index];
            index++;
            // Any non-zero byte sets the flag.
            this.NonEdgeFlag = bytes[index] == 0x00 ? false : true;
        }

        #endregion

        #region IPmxStreamIO メンバ

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            this.Position = V3_BytesConvert.FromStream(s);
            this.Normal = V3_BytesConvert.FromStream(s);
            this.UV = V2_BytesConvert.FromStream(s);
            this.Bone[0] = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            this.Bone[1] = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            // The weight is read as a single byte with the unsigned option, matching the one-byte
            // write in ToStreamEx.
            this.Weight = PmxStreamHelper.ReadElement_Int32(s, 1, false);
            this.NonEdgeFlag = s.ReadByte() > 0;
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            V3_BytesConvert.ToStream(s, this.Position);
            V3_BytesConvert.ToStream(s, this.Normal);
            V2_BytesConvert.ToStream(s, this.UV);
            PmxStreamHelper.WriteElement_Int32(s, this.Bone[0], f.BoneSize, true);
            PmxStreamHelper.WriteElement_Int32(s, this.Bone[1], f.BoneSize, true);
            PmxStreamHelper.WriteElement_Int32(s, this.Weight, 1, false);
            s.WriteByte((byte)(NonEdgeFlag ? 0x01 : 0x00));
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PMD_Vertex(this);
        }

        public PMD_Vertex Clone()
        {
            return new PMD_Vertex(this);
        }


        #endregion


    }
}
