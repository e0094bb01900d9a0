/*
 * Holds one morph keyframe (name, frame index and weight value) and converts it to and from a
 * 23-byte record. The name takes a fixed 15-byte field ahead of the frame index and value, and
 * ToBytes and FromBytes share that layout. Clone copies through the copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PmxLib
{
    class VmdMorph : VmdFrameBase, IBytesConvert, ICloneable
    {
        public string Name = "";
        public float Value;
        private const int NameBytes = 15;

        public VmdMorph()
        {
        }
        public VmdMorph( VmdMorph skin )
        {
            Name = skin.Name;
            FrameIndex = skin.FrameIndex;
            Value = skin.Value;
        }


        #region IBytesConvert メンバ

        public int ByteCount
        {
            get
            {
                // The size is 4 + 15 + 4 = 23 bytes; the sum is the same even though the name
                // comes first in the stream.
                return sizeof(int) + NameBytes + sizeof(float);
            }
        }

        public byte[] ToBytes()
        {
            List<byte> buf = new List<byte>();
            byte[] nameBuf = new byte[NameBytes];	// 15
            BytesStringProc.SetString( nameBuf, Name, 0 , 0xFD);
            buf.AddRange( nameBuf );
            buf.AddRange( BitConverter.GetBytes( FrameIndex ) );
            buf.AddRange( BitConverter.GetBytes( Value ) );

            return buf.ToArray();
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            int i = startIndex;
            byte[] nameBuf = new byte[NameBytes];	// 15
            // The name is copied into its own 15-byte buffer, so GetString sees only this field
            // and not the frame index that follows it.
            Array.Copy( bytes, i, nameBuf, 0, NameBytes );
            Name = BytesStringProc.GetString( nameBuf, 0 );
            i += NameBytes;
            FrameIndex = BitConverter.ToInt32( bytes, i ); i += sizeof( int );
            // After this read, i has moved 23 bytes past startIndex, the same as ByteCount.
            Value = BitConverter.ToSingle( bytes, i ); i += sizeof( float );

        }


        #endregion

        #region ICloneable メンバ

        public object Clone()
        {
            return new VmdMorph( this );
        }

        #endregion
    }
}
