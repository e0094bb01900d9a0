/*
 * Holds one self-shadow keyframe (frame index, mode and distance) and converts it to and from a
 * 9-byte record. The default constructor sets mode 0 and distance 0.011, and Clone copies through
 * the copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PmxLib
{
    class VmdSelfShadow : VmdFrameBase, IBytesConvert, ICloneable
    {
        public int Mode;
        public float Distance;

        public VmdSelfShadow()
        {
            Mode = 0;
            Distance = 0.011f;
        }
        public VmdSelfShadow( VmdSelfShadow shadow )
        {
            FrameIndex = shadow.FrameIndex;
            Mode = shadow.Mode;
            Distance = shadow.Distance;
        }

        #region IBytesConvert メンバ

        public int ByteCount
        {
            // The size is 4 + 1 + 4 = 9 bytes, because Mode is stored in a single byte.
            get { return sizeof(int) + sizeof(byte) + sizeof(float); }
        }

        public byte[] ToBytes()
        {
            List<byte> buf = new List<byte>();
            buf.AddRange( BitConverter.GetBytes( FrameIndex ) );
            // Only the low 8 bits of Mode are kept, so a Mode of 256 is written as 0; FromBytes
            // reads it back as a value from 0 to 255.
            buf.Add( (byte)Mode );
            buf.AddRange( BitConverter.GetBytes( Distance ) );
            return buf.ToArray();
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            int i = startIndex;
            FrameIndex = BitConverter.ToInt32( bytes, i ); i += sizeof(int);
            Mode = bytes[i++];
            Distance = BitConverter.ToSingle( bytes, i ); i += sizeof(float);
        }

        #endregion

        #region ICloneable メンバ

        public object Clone()
        {
            return new VmdSelfShadow( this );
        }

        #endregion
    }
}
