/*
 * Holds one light keyframe (frame index, RGB color and direction vector) and converts it to and
 * from a fixed 28-byte record. ToBytes and FromBytes use the same field order, and ByteCount gives
 * the record size, so a caller can step through consecutive records. Clone goes through the copy
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SlimDX;

namespace PmxLib
{
    class VmdLight : VmdFrameBase, IBytesConvert, ICloneable
    {
        public Color3 Color;
        public Vector3 Direction;

        public VmdLight()
        {
        }
        public VmdLight( VmdLight light ) : this()
        {
            FrameIndex = light.FrameIndex;
            Color = light.Color;
            Direction = light.Direction;
        }

        #region IBytesConvert メンバ

        /// <summary>
        /// The size is 4 bytes for the frame index plus six 4-byte floats, so 4 + 24 = 28.
        /// </summary>
        public int ByteCount
        {
            get { return sizeof(int) + sizeof(float)*6; }
        }

        public byte[] ToBytes()
        {
            List<byte> buf = new List<byte>();
            // Fields go in the order frame, red, green, blue, then X, Y, Z, each in the machine's
            // byte order as BitConverter produces it, and FromBytes must read them back in this
            // same order.
            buf.AddRange( BitConverter.GetBytes( FrameIndex ) );
            buf.AddRange( BitConverter.GetBytes( Color.Red ) );
            buf.AddRange( BitConverter.GetBytes( Color.Green ) );
            buf.AddRange( BitConverter.GetBytes( Color.Blue ) );
            buf.AddRange( BitConverter.GetBytes( Direction.X ) );
            buf.AddRange( BitConverter.GetBytes( Direction.Y ) );
            buf.AddRange( BitConverter.GetBytes( Direction.Z ) );
            return buf.ToArray();
        }

        public void FromBytes(byte[] bytes, int startIndex)
        {
            // The caller must supply at least 28 bytes from startIndex, or BitConverter throws; i
            // moves forward by each field's size so that the next read starts right after it.
            int i = startIndex;
            FrameIndex = BitConverter.ToInt32( bytes, i ); i += sizeof(int);
            Color.Red = BitConverter.ToSingle( bytes, i ); i += sizeof(float);
            Color.Green = BitConverter.ToSingle( bytes, i ); i += sizeof(float);
            Color.Blue = BitConverter.ToSingle( bytes, i ); i += sizeof(float);
            Direction.X = BitConverter.ToSingle( bytes, i ); i += sizeof(float);
            Direction.Y = BitConverter.ToSingle( bytes, i ); i += sizeof(float);
            Direction.Z = BitConverter.ToSingle( bytes, i ); i += sizeof(float);
        }

        #endregion

        #region ICloneable メンバ

        public object Clone()
        {
            return new VmdLight( this );
        }

        #endregion
    }
}
