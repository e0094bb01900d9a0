using System;
using System.Collections.Generic;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// One camera keyframe, stored as a fixed 61-byte record: frame, distance, target position,
    /// rotation, six 4-byte interpolation curves, view angle and a perspective flag.
    /// </summary>
    class VmdCamera : VmdFrameBase, IBytesConvert
    {
        public float Distance;
        public Vector3 Position;
        public Vector3 Rotate;
        public VmdIplData[] IPL;
        public int ViewAngle;
        public bool Pers;
        private const int IplCount = 6;

        /// <summary>
        /// Each of the six curves starts as the VmdIplData default. The view angle starts at 30 and
        /// perspective is on.
        /// </summary>
        public VmdCamera()
        {
            Distance = 0;
            Position = Vector3.Zero;
            Rotate = Vector3.Zero;
            IPL = new VmdIplData[IplCount];
            for (int i = 0; i < IplCount; i++)
            {
                IPL[i] = new VmdIplData();
            }
            ViewAngle = 30;
            Pers = true;
        }

        #region IBytesConvert メンバ

        public int ByteCount
        {
            // 4 + 4 + 12 + 12 + 24 + 4 + 1 = 61 bytes.
            get { return sizeof(int) + sizeof(float) * 7 + IplCount * 4 + sizeof(int) + sizeof(byte); }
        }

        public byte[] ToBytes()
        {
            List<byte> buf = new List<byte>();
            buf.AddRange(BitConverter.GetBytes(FrameIndex));
            buf.AddRange(BitConverter.GetBytes(Distance));
            buf.AddRange(BitConverter.GetBytes(Position.X));
            buf.AddRange(BitConverter.GetBytes(Position.Y));
            buf.AddRange(BitConverter.GetBytes(Position.Z));
            buf.AddRange(BitConverter.GetBytes(Rotate.X));
            buf.AddRange(BitConverter.GetBytes(Rotate.Y));
            buf.AddRange(BitConverter.GetBytes(Rotate.Z));
            // 曲線毎に P1.X, P2.X, P1.Y, P2.Y (移動X,Y,Z, 回転, 距離, 視野角の順)
            for (int i = 0; i < IplCount; i++)
            {
                // The byte cast keeps only the low 8 bits, so a control point above 255 changes on
                // a round trip. For example, 300 is stored as 44.
                buf.Add((byte)IPL[i].P1.X);
                buf.Add((byte)IPL[i].P2.X);
                buf.Add((byte)IPL[i].P1.Y);
                buf.Add((byte)IPL[i].P2.Y);
            }
            buf.AddRange(BitConverter.GetBytes(ViewAngle));
            // パースは 0 = ON
            buf.Add((byte)(Pers ? 0 : 1));
            return buf.ToArray();
        }

        /// <summary>
        /// Reads the 61 bytes of ByteCount with no length check of its own. The caller checks that
        /// enough bytes remain.
        /// </summary>
        public void FromBytes(byte[] bytes, int startIndex)
        {
            int i = startIndex;
            FrameIndex = BitConverter.ToInt32(bytes, i); i += sizeof(int);
            Distance = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            Position.X = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            Position.Y = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            Position.Z = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            Rotate.X = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            Rotate.Y = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            Rotate.Z = BitConverter.ToSingle(bytes, i); i += sizeof(float);
            for (int n = 0; n < IplCount; n++)
            {
                // Bytes are P1.X, P2.X, P1.Y, P2.Y to match ToBytes, so P1 takes offsets 0 and 2
                // and P2 takes offsets 1 and 3.
                IPL[n].P1 = new System.Drawing.Point(bytes[i], bytes[i + 2]);
                IPL[n].P2 = new System.Drawing.Point(bytes[i + 1], bytes[i + 3]);
                i += 4;
            }
            ViewAngle = BitConverter.ToInt32(bytes, i); i += sizeof(int);
            // Only 0 reads as perspective on. Any other byte turns it off.
            Pers = (bytes[i++] == 0);
        }

        #endregion
    }
}
