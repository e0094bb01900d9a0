using System;
using System.IO;
using System.Text;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// Reads and writes the little-endian elements of the model and motion streams.
    /// Strings are an Int32 byte count followed by the bytes; enc 0 is UTF-16LE, 1 is UTF-8.
    /// </summary>
    internal static class PmxStreamHelper
    {
        public static Encoding GetEncoding(int enc)
        {
            // Any enc other than 1 gives UTF-16LE, so unknown values read and write as enc 0.
            return (enc == 1) ? Encoding.UTF8 : Encoding.Unicode;
        }

        public static string ReadString(Stream s, int enc)
        {
            int len = ReadElement_Int32(s, 4, true);
            // A zero or negative count gives an empty string and reads no bytes.
            if (len <= 0)
            {
                return "";
            }
            byte[] b = ReadBytes(s, len);
            return GetEncoding(enc).GetString(b, 0, b.Length);
        }

        public static void WriteString(Stream s, string str, int enc)
        {
            // A null string is written like an empty one, as count 0 with no bytes.
            byte[] b = GetEncoding(enc).GetBytes(str ?? "");
            WriteElement_Int32(s, b.Length, 4, true);
            s.Write(b, 0, b.Length);
        }

        // 旧形式(UTF-16LE固定)
        public static string ReadString_v1(Stream s)
        {
            return ReadString(s, 0);
        }

        public static void WriteString_v1(Stream s, string str)
        {
            WriteString(s, str, 0);
        }

        public static byte[] ReadBytes(Stream s, int count)
        {
            byte[] b = new byte[count];
            int read = 0;
            // Stream.Read may return fewer bytes than asked, so this loops until count bytes are
            // in.
            while (read < count)
            {
                int n = s.Read(b, read, count - read);
                // A read of 0 means the stream has ended; this throws instead of returning a
                // part-filled buffer.
                if (n <= 0)
                {
                    throw new EndOfStreamException();
                }
                read += n;
            }
            return b;
        }

        /// <summary>
        /// bufSize is 1, 2 or 4 bytes. Signed 1 and 2 byte values are sign-extended (0xFF gives -1);
        /// unsigned ones are not (0xFF gives 255). 4 bytes are always read as Int32.
        /// </summary>
        public static int ReadElement_Int32(Stream s, int bufSize = 4, bool signed = true)
        {
            byte[] b = ReadBytes(s, bufSize);
            switch (bufSize)
            {
                case 1:
                    // The cast through sbyte sign-extends, so 0xFF gives -1 here and 255 unsigned.
                    return signed ? (int)(sbyte)b[0] : (int)b[0];
                case 2:
                    return signed ? (int)BitConverter.ToInt16(b, 0) : (int)BitConverter.ToUInt16(b, 0);
                default:
                    // Sizes other than 1 and 2 come here.
                    return BitConverter.ToInt32(b, 0);
            }
        }

        public static void WriteElement_Int32(Stream s, int val, int bufSize = 4, bool signed = true)
        {
            byte[] b;
            switch (bufSize)
            {
                case 1:
                    // Only the low byte is kept, so -1 writes 0xFF either way and 300 writes 0x2C.
                    b = new byte[] { signed ? (byte)(sbyte)val : (byte)val };
                    break;
                case 2:
                    // The low two bytes are kept: 65535 writes FF FF, which reads back as 65535
                    // unsigned or -1 signed.
                    b = signed ? BitConverter.GetBytes((short)val) : BitConverter.GetBytes((ushort)val);
                    break;
                default:
                    b = BitConverter.GetBytes(val);
                    break;
            }
            s.Write(b, 0, b.Length);
        }

        public static float ReadElement_Float(Stream s)
        {
            return BitConverter.ToSingle(ReadBytes(s, 4), 0);
        }

        public static void WriteElement_Float(Stream s, float val)
        {
            byte[] b = BitConverter.GetBytes(val);
            s.Write(b, 0, b.Length);
        }

        public static bool ReadElement_Bool(Stream s)
        {
            // Any nonzero byte reads as true; true is written back as 1.
            return ReadBytes(s, 1)[0] != 0;
        }

        public static void WriteElement_Bool(Stream s, bool val)
        {
            s.WriteByte((byte)(val ? 1 : 0));
        }

        public static Vector2 ReadElement_Vector2(Stream s)
        {
            return V2_BytesConvert.FromStream(s);
        }

        public static void WriteElement_Vector2(Stream s, Vector2 v)
        {
            V2_BytesConvert.ToStream(s, v);
        }

        public static Vector3 ReadElement_Vector3(Stream s)
        {
            return V3_BytesConvert.FromStream(s);
        }

        public static void WriteElement_Vector3(Stream s, Vector3 v)
        {
            V3_BytesConvert.ToStream(s, v);
        }

        public static Vector4 ReadElement_Vector4(Stream s)
        {
            return V4_BytesConvert.FromStream(s);
        }

        public static void WriteElement_Vector4(Stream s, Vector4 v)
        {
            V4_BytesConvert.ToStream(s, v);
        }
    }
}
