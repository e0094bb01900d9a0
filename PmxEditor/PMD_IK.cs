/*
 * Describes one IK chain: the IK bone, its target, an iteration count, a per-step limit and the
 * list of linked bone indices. The fixed layout stores 16-bit unsigned indices and a one-byte link
 * count, so its size grows with LinkList. The stream layout stores indices at
 * PmxElementFormat.BoneSize width and uses a four-byte link count. The copy constructor copies the
 * links into the clone's own list, so a clone can be edited without touching the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using PmxLib;

namespace PmxEditor
{
    class PMD_IK : IBytesConvert, IPmxStreamIO, ICloneable
    {
        /// <summary>
        /// 2 (IK) + 2 (Target) + 1 (link count) + 2 (LoopCount) + 4 (LimitOnce) = 11 bytes before
        /// the links.
        /// </summary>
        private static readonly int UnitBytes = 11;

        #region Param
        public int IK = 0;
        public int Target = 0;
        public int LoopCount = 0;
        public float LimitOnce = 0.0f;
        public List<int> LinkList = new List<int>();
        #endregion

        #region ctor
        public PMD_IK()
        {
        }
        public PMD_IK(PMD_IK ik)
        {
            this.IK = ik.IK;
            this.Target = ik.Target;
            this.LoopCount = ik.LoopCount;
            this.LimitOnce = ik.LimitOnce;
            this.LinkList.Clear();
            this.LinkList.AddRange(ik.LinkList.ToArray());
        }
        #endregion

        #region IBytesConvert メンバ

        /// <summary>
        /// Each link adds 2 bytes, so three links give 11 + 6 = 17.
        /// </summary>
        public int ByteCount { get { return UnitBytes + 2 * this.LinkList.Count; } }
        /// <summary>
        /// The link count is cast to a byte, so only its low 8 bits are written. Indices are cast
        /// to ushort, so -1 becomes 0xFFFF and reads back as 65535.
        /// </summary>
        public byte[] ToBytes()
        {
            var list = new List<byte>();
            var n = LinkList.Count;
            list.AddRange(BitConverter.GetBytes((ushort)this.IK));
            list.AddRange(BitConverter.GetBytes((ushort)this.Target));
            list.Add((byte)n);
            list.AddRange(BitConverter.GetBytes((ushort)this.LoopCount));
            list.AddRange(BitConverter.GetBytes(this.LimitOnce));
            for (int i = 0; i < n; i++)
            {
                list.AddRange(BitConverter.GetBytes((ushort)this.LinkList[i]));
            }
            return list.ToArray();
        }
        public void FromBytes(byte[] bytes, int startIndex)
        {
            int index = startIndex;
            this.IK = BitConverter.ToUInt16(bytes, index);
            index += 2;
            this.Target = BitConverter.ToUInt16(bytes, index);
            index += 2;
            int n = bytes[index];
            index++;
            this.LoopCount = BitConverter.ToUInt16(bytes, index);
            index += 2;
            this.LimitOnce = BitConverter.ToSingle(bytes, index);
            index += 4;
            this.LinkList.Clear();
            for (int i = 0; i < n; i++)
            {
                this.LinkList.Add(BitConverter.ToUInt16(bytes, index));
                index += 2;
            }
        }

        #endregion

        #region IPmxStreamIO メンバ

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            IK = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            Target = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            LoopCount = PmxStreamHelper.ReadElement_Int32(s, 4, true);

            var values = new byte[4];
            s.Read(values, 0, values.Length);
            LimitOnce = BitConverter.ToSingle(values, 0);

            var n = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            // Rejects a negative count. When the stream can seek, it also rejects a count whose
            // links could not fit in the remaining bytes; with BoneSize 2, n = 10 needs at least
            // 20 bytes left. The long product keeps a large n from overflowing int.
            if (n < 0 || (s.CanSeek && (long)n * f.BoneSize > s.Length - s.Position))
            {
                throw new InvalidDataException("IK link count is out of range.");
            }
            this.LinkList.Clear();
            if (s.CanSeek)
            {
                // Capacity is reserved only after the count has been checked against the stream
                // length.
                this.LinkList.Capacity = n;
            }
            for (int i = 0; i < n; i++)
            {
                this.LinkList.Add(PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true));
            }
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteElement_Int32(s, IK, f.BoneSize, true);
            PmxStreamHelper.WriteElement_Int32(s, Target, f.BoneSize, true);
            PmxStreamHelper.WriteElement_Int32(s, LoopCount, 4, true);

            var values = BitConverter.GetBytes(LimitOnce);
            s.Write(values, 0, values.Length);

            PmxStreamHelper.WriteElement_Int32(s, LinkList.Count, 4, true);
            for(int i=0; i<LinkList.Count; i++)
            {
                PmxStreamHelper.WriteElement_Int32(s, LinkList[i], f.BoneSize, true);
            }
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PMD_IK(this);
        }

        public PMD_IK Clone()
        {
            return new PMD_IK(this);
        }

        #endregion
    }
}
