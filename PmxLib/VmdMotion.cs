using System;
using System.Collections.Generic;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// One bone keyframe, stored as a fixed 111-byte record: name, frame, position, rotation and
    /// a 64-byte interpolation block.
    /// </summary>
    class VmdMotion : VmdFrameBase, IBytesConvert
    {
        public string Name = "";
        public Vector3 Position;
        public Quaternion Rotate;
        public MotionIpl IPL;
        private const int NameBytes = 15;
        private const int IplBytes = 64;

        /// <summary>
        /// 移動X,Y,Zと回転の補間曲線
        /// </summary>
        public class MotionIpl
        {
            public VmdIplData MoveX = new VmdIplData();
            public VmdIplData MoveY = new VmdIplData();
            public VmdIplData MoveZ = new VmdIplData();
            public VmdIplData Rotate = new VmdIplData();

            /// <summary>
            /// 先頭の16byteは X,Y,Z,R の順に P1.X, P1.Y, P2.X, P2.Y を並べたもの.
            /// 残りの3行は1byteずつ前にずらした写し
            /// </summary>
            public byte[] ToBytes()
            {
                VmdIplData[] ipl = new VmdIplData[] { MoveX, MoveY, MoveZ, Rotate };
                byte[] row = new byte[16];
                for (int i = 0; i < 4; i++)
                {
                    row[i] = (byte)ipl[i].P1.X;
                    row[4 + i] = (byte)ipl[i].P1.Y;
                    row[8 + i] = (byte)ipl[i].P2.X;
                    row[12 + i] = (byte)ipl[i].P2.Y;
                }
                // Row r holds row[r..15] followed by r zero bytes. For example, row 3 is bytes
                // 3–15 then three zeros, which gives 64 bytes in all.
                byte[] buf = new byte[IplBytes];
                for (int r = 0; r < 4; r++)
                {
                    // The bound j + r < 16 stops at the end of the source row, so each row's tail
                    // stays zero.
                    for (int j = 0; j + r < 16; j++)
                    {
                        buf[r * 16 + j] = row[j + r];
                    }
                }
                return buf;
            }

            public void FromBytes(byte[] bytes, int startIndex)
            {
                // Only the first 16 bytes are read. The three shifted rows are ignored.
                VmdIplData[] ipl = new VmdIplData[] { MoveX, MoveY, MoveZ, Rotate };
                int i0 = startIndex;
                for (int i = 0; i < 4; i++)
                {
                    ipl[i].P1 = new System.Drawing.Point(bytes[i0 + i], bytes[i0 + 4 + i]);
                    ipl[i].P2 = new System.Drawing.Point(bytes[i0 + 8 + i], bytes[i0 + 12 + i]);
                }
            }
        }

        public VmdMotion()
        {
            Position = Vector3.Zero;
            Rotate = Quaternion.Identity;
            IPL = new MotionIpl();
        }

        #region IBytesConvert メンバ

        public int ByteCount
        {
            // 15 + 4 + 12 + 16 + 64 = 111 bytes.
            get { return NameBytes + sizeof(int) + sizeof(float) * 7 + IplBytes; }
        }

        public byte[] ToBytes()
        {
            List<byte> buf = new List<byte>();
            byte[] nameBuf = new byte[NameBytes];
            // The name field is always 15 bytes, whatever the length of Name.
            BytesStringProc.SetString(nameBuf, Name, 0, 0xFD);
            buf.AddRange(nameBuf);
            buf.AddRange(BitConverter.GetBytes(FrameIndex));
            buf.AddRange(BitConverter.GetBytes(Position.X));
            buf.AddRange(BitConverter.GetBytes(Position.Y));
            buf.AddRange(BitConverter.GetBytes(Position.Z));
            buf.AddRange(BitConverter.GetBytes(Rotate.X));
            buf.AddRange(BitConverter.GetBytes(Rotate.Y));
            buf.AddRange(BitConverter.GetBytes(Rotate.Z));
            buf.AddRange(BitConverter.GetBytes(Rotate.W));
            buf.AddRange(IPL.ToBytes());
            return buf.ToArray();
        }

        /// <summary>
        /// Reads the fixed 111 bytes with no length check of its own. The caller checks that enough
        /// bytes remain.
        /// </summary>
        public void FromBytes(byte[] bytes, int startIndex)
        {
            int i = startIndex;
            byte[] nameBuf = new byte[NameBytes];
            Array.Copy(bytes, i, nameBuf, 0, NameBytes);
            Name = BytesStringProc.GetString(nameBuf, 0);
            i += NameBytes;
            FrameIndex = BitConverter.ToInt32(bytes, i); i += sizeof(int);
            Position.X = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            Position.Y = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            Position.Z = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            // Components are read as X, Y, Z, W, the same order ToBytes writes.
            Rotate.X = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            Rotate.Y = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            Rotate.Z = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            Rotate.W = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            IPL.FromBytes(bytes, i);
        }

        #endregion
    }
}
