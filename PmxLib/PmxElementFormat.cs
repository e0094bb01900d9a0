using System;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// The globals of the header: text encoding, additional UV count and the byte sizes of the
    /// vertex, texture, material, bone, morph and body indices.
    /// </summary>
    internal class PmxElementFormat : IPmxStreamIO, ICloneable
    {
        public enum StringEncType
        {
            UTF16 = 0,
            UTF8 = 1,

            Utf16 = UTF16,
            Utf8 = UTF8,
        }

        public float Ver { get; set; }
        public StringEncType StringEnc { get; set; }
        public int UVACount { get; set; }
        public int VertexSize { get; set; }
        public int TexSize { get; set; }
        public int MaterialSize { get; set; }
        public int BoneSize { get; set; }
        public int MorphSize { get; set; }
        public int BodySize { get; set; }

        /// <summary>
        /// The defaults are UTF-16, no additional UVs, 2-byte vertex, bone, morph and body indices,
        /// and 1-byte texture and material indices.
        /// </summary>
        public PmxElementFormat(float ver = 2.1f)
        {
            this.Ver = ver;
            this.StringEnc = StringEncType.UTF16;
            this.UVACount = 0;
            this.VertexSize = 2;
            this.TexSize = 1;
            this.MaterialSize = 1;
            this.BoneSize = 2;
            this.MorphSize = 2;
            this.BodySize = 2;
        }

        /// <summary>
        /// All fields are set by FromElementFormat, so the default constructor is not needed here.
        /// </summary>
        public PmxElementFormat(PmxElementFormat f)
        {
            this.FromElementFormat(f);
        }

        public void FromElementFormat(PmxElementFormat f)
        {
            this.Ver = f.Ver;
            this.StringEnc = f.StringEnc;
            this.UVACount = f.UVACount;
            this.VertexSize = f.VertexSize;
            this.TexSize = f.TexSize;
            this.MaterialSize = f.MaterialSize;
            this.BoneSize = f.BoneSize;
            this.MorphSize = f.MorphSize;
            this.BodySize = f.BodySize;
        }

        /// <summary>
        /// Index size for a signed index (-1 means none): 1 byte for fewer than 128 items, 2 for
        /// fewer than 32768, else 4.
        /// </summary>
        public static int GetSignedBufSize(int count)
        {
            // A signed byte holds -128 to 127. That leaves 0 to 127 for indices, with -1 for none.
            // For example, 200 bones need 2 bytes.
            if (count < 128)
            {
                return 1;
            }
            if (count < 32768)
            {
                return 2;
            }
            return 4;
        }

        /// <summary>
        /// Index size for the vertex index, read unsigned at 1 and 2 bytes: 1 byte for fewer than
        /// 256 items, 2 for fewer than 65536, else 4.
        /// </summary>
        public static int GetUnsignedBufSize(int count)
        {
            // Unsigned reads give the full range, so 255 vertices fit in 1 byte and 300 need 2.
            if (count < 256)
            {
                return 1;
            }
            if (count < 65536)
            {
                return 2;
            }
            return 4;
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // The first byte counts the globals that follow. All of them are consumed, but only
            // the first 8 are used.
            int count = PmxStreamHelper.ReadElement_Int32(s, 1, false);
            byte[] b = PmxStreamHelper.ReadBytes(s, count);
            // The zero-filled buffer means a short block leaves the missing sizes at 0.
            byte[] g = new byte[8];
            Array.Copy(b, g, Math.Min(8, b.Length));
            // Ver is not part of this block and keeps the value it had.
            this.StringEnc = (StringEncType)g[0];
            this.UVACount = g[1];
            this.VertexSize = g[2];
            this.TexSize = g[3];
            this.MaterialSize = g[4];
            this.BoneSize = g[5];
            this.MorphSize = g[6];
            this.BodySize = g[7];
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            // Exactly 8 globals are always written, whatever count was read.
            s.WriteByte(8);
            s.WriteByte((byte)this.StringEnc);
            // Each value must fit in one byte, because the cast keeps only the low 8 bits.
            s.WriteByte((byte)this.UVACount);
            s.WriteByte((byte)this.VertexSize);
            s.WriteByte((byte)this.TexSize);
            s.WriteByte((byte)this.MaterialSize);
            s.WriteByte((byte)this.BoneSize);
            s.WriteByte((byte)this.MorphSize);
            s.WriteByte((byte)this.BodySize);
        }

        object ICloneable.Clone()
        {
            return new PmxElementFormat(this);
        }

        public PmxElementFormat Clone()
        {
            return new PmxElementFormat(this);
        }
    }
}
