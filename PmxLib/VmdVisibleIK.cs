using System;
using System.Collections.Generic;

namespace PmxLib
{
    /// <summary>
    /// One model-visible/IK keyframe: frame, visible flag, then a count and that many
    /// 21-byte (20-byte IK bone name + enable flag) entries.
    /// </summary>
    class VmdVisibleIK : VmdFrameBase, IBytesConvert
    {
        public bool Visible;
        public List<IKEnable> IKList;

        /// <summary>
        /// IKボーン1本のオンオフ
        /// </summary>
        public class IKEnable
        {
            public string IKName = "";
            public bool Enable = true;
            public const int NameBytes = 20;
        }

        public VmdVisibleIK()
        {
            Visible = true;
            IKList = new List<IKEnable>();
        }

        #region IBytesConvert メンバ

        public int ByteCount
        {
            // The size grows by 21 bytes per entry. For example, 2 entries give 4 + 1 + 4 + 42 =
            // 51 bytes.
            get { return sizeof(int) + sizeof(byte) + sizeof(int) + IKList.Count * (IKEnable.NameBytes + sizeof(byte)); }
        }

        public byte[] ToBytes()
        {
            List<byte> buf = new List<byte>();
            buf.AddRange(BitConverter.GetBytes(FrameIndex));
            // Writes 1 or 0. FromBytes treats any nonzero byte as true.
            buf.Add((byte)(Visible ? 1 : 0));
            buf.AddRange(BitConverter.GetBytes(IKList.Count));
            for (int n = 0; n < IKList.Count; n++)
            {
                byte[] nameBuf = new byte[IKEnable.NameBytes];
                // Each name takes exactly 20 bytes, whatever its length.
                BytesStringProc.SetString(nameBuf, IKList[n].IKName, 0, 0);
                buf.AddRange(nameBuf);
                buf.Add((byte)(IKList[n].Enable ? 1 : 0));
            }
            return buf.ToArray();
        }

        /// <summary>
        /// The entry count comes from the bytes themselves, so ByteCount is right only after this.
        /// </summary>
        public void FromBytes(byte[] bytes, int startIndex)
        {
            int i = startIndex;
            FrameIndex = BitConverter.ToInt32(bytes, i); i += sizeof(int);
            Visible = (bytes[i++] != 0);
            // A count of 0 or below leaves IKList empty.
            int count = BitConverter.ToInt32(bytes, i); i += sizeof(int);
            // Clearing first keeps repeated reads into the same object from piling up entries.
            IKList.Clear();
            for (int n = 0; n < count; n++)
            {
                byte[] nameBuf = new byte[IKEnable.NameBytes];
                Array.Copy(bytes, i, nameBuf, 0, IKEnable.NameBytes);
                i += IKEnable.NameBytes;
                IKEnable ik = new IKEnable();
                ik.IKName = BytesStringProc.GetString(nameBuf, 0);
                ik.Enable = (bytes[i++] != 0);
                IKList.Add(ik);
            }
        }

        #endregion
    }
}
