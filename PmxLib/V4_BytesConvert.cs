using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Vector4 as 4 little-endian floats.
    /// </summary>
    internal static class V4_BytesConvert
    {
        public static readonly int UnitBytes = 16;

        public static int ByteCount
        {
            get { return UnitBytes; }
        }

        /// <summary>
        /// Layout is X, Y, Z, W at offsets 0, 4, 8 and 12, in BitConverter's machine byte order.
        /// Changing the order here breaks FromBytes and files already written.
        /// </summary>
        public static byte[] ToBytes(Vector4 v)
        {
            byte[] b = new byte[UnitBytes];
            Array.Copy(BitConverter.GetBytes(v.X), 0, b, 0, 4);
            Array.Copy(BitConverter.GetBytes(v.Y), 0, b, 4, 4);
            Array.Copy(BitConverter.GetBytes(v.Z), 0, b, 8, 4);
            Array.Copy(BitConverter.GetBytes(v.W), 0, b, 12, 4);
            return b;
        }

        /// <summary>
        /// Needs 16 bytes from startIndex, or BitConverter throws.
        /// </summary>
        public static Vector4 FromBytes(byte[] bytes, int startIndex)
        {
            Vector4 v = new Vector4();
            v.X = BitConverter.ToSingle(bytes, startIndex + 0);
            v.Y = BitConverter.ToSingle(bytes, startIndex + 4);
            v.Z = BitConverter.ToSingle(bytes, startIndex + 8);
            v.W = BitConverter.ToSingle(bytes, startIndex + 12);
            return v;
        }

        public static Vector4 FromStream(Stream s)
        {
            return FromBytes(PmxStreamHelper.ReadBytes(s, UnitBytes), 0);
        }

        public static void ToStream(Stream s, Vector4 v)
        {
            byte[] b = ToBytes(v);
            s.Write(b, 0, b.Length);
        }
    }
}
