using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Vector2 as 2 little-endian floats.
    /// </summary>
    internal static class V2_BytesConvert
    {
        public static readonly int UnitBytes = 8;

        public static int ByteCount
        {
            get { return UnitBytes; }
        }

        /// <summary>
        /// Layout is X at bytes 0–3 and Y at 4–7, each in BitConverter's machine byte order.
        /// FromBytes reads the same offsets.
        /// </summary>
        public static byte[] ToBytes(Vector2 v)
        {
            byte[] b = new byte[UnitBytes];
            Array.Copy(BitConverter.GetBytes(v.X), 0, b, 0, 4);
            Array.Copy(BitConverter.GetBytes(v.Y), 0, b, 4, 4);
            return b;
        }

        /// <summary>
        /// Needs 8 bytes from startIndex, or BitConverter throws.
        /// </summary>
        public static Vector2 FromBytes(byte[] bytes, int startIndex)
        {
            Vector2 v = new Vector2();
            v.X = BitConverter.ToSingle(bytes, startIndex + 0);
            v.Y = BitConverter.ToSingle(bytes, startIndex + 4);
            return v;
        }

        public static Vector2 FromStream(Stream s)
        {
            return FromBytes(PmxStreamHelper.ReadBytes(s, UnitBytes), 0);
        }

        public static void ToStream(Stream s, Vector2 v)
        {
            byte[] b = ToBytes(v);
            s.Write(b, 0, b.Length);
        }
    }
}
