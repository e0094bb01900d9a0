using System;
using System.IO;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Vector3 as 3 little-endian floats.
    /// </summary>
    internal static class V3_BytesConvert
    {
        public static readonly int UnitBytes = 12;

        public static int ByteCount
        {
            get { return UnitBytes; }
        }

        /// <summary>
        /// Layout is X at 0–3, Y at 4–7 and Z at 8–11, in BitConverter's machine byte order.
        /// FromBytes must keep the same offsets.
        /// </summary>
        public static byte[] ToBytes(Vector3 v)
        {
            byte[] b = new byte[UnitBytes];
            Array.Copy(BitConverter.GetBytes(v.X), 0, b, 0, 4);
            Array.Copy(BitConverter.GetBytes(v.Y), 0, b, 4, 4);
            Array.Copy(BitConverter.GetBytes(v.Z), 0, b, 8, 4);
            return b;
        }

        /// <summary>
        /// Needs 12 bytes from startIndex, or BitConverter throws. For example, startIndex 4 needs
        /// an array length of at least 16.
        /// </summary>
        public static Vector3 FromBytes(byte[] bytes, int startIndex)
        {
            Vector3 v = new Vector3();
            v.X = BitConverter.ToSingle(bytes, startIndex + 0);
            v.Y = BitConverter.ToSingle(bytes, startIndex + 4);
            v.Z = BitConverter.ToSingle(bytes, startIndex + 8);
            return v;
        }

        public static Vector3 FromStream(Stream s)
        {
            return FromBytes(PmxStreamHelper.ReadBytes(s, UnitBytes), 0);
        }

        public static void ToStream(Stream s, Vector3 v)
        {
            byte[] b = ToBytes(v);
            s.Write(b, 0, b.Length);
        }
    }
}
