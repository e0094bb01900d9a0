using System;
using System.Text;

namespace PmxLib
{
    /// <summary>
    /// Fixed-size Shift_JIS string fields of the old binary formats.
    /// </summary>
    internal static class BytesStringProc
    {
        static Encoding m_enc = null;

        public static Encoding Enc
        {
            get
            {
                if (m_enc == null)
                {
                    m_enc = Encoding.GetEncoding(932);
                }
                return m_enc;
            }
        }

        /// <summary>
        /// Decodes bytes up to the first terminator byte, or the first 0x00, or the end of the
        /// array.
        /// </summary>
        public static string GetString(byte[] bytes, byte terminator)
        {
            int len = 0;
            while (len < bytes.Length && bytes[len] != terminator && bytes[len] != 0x00)
            {
                len++;
            }
            return Enc.GetString(bytes, 0, len);
        }

        /// <summary>
        /// Writes str into bytes, cut to fit, followed by one terminator byte; the rest is filled
        /// with fill. A string that fills the whole field gets no terminator.
        /// </summary>
        public static void SetString(byte[] bytes, string str, byte terminator, byte fill)
        {
            byte[] b = Enc.GetBytes(str ?? "");
            int len = Math.Min(b.Length, bytes.Length);
            Array.Copy(b, 0, bytes, 0, len);
            if (len < bytes.Length)
            {
                bytes[len] = terminator;
                for (int i = len + 1; i < bytes.Length; i++)
                {
                    bytes[i] = fill;
                }
            }
        }
    }
}
