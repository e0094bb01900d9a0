using System;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// "PMX " magic, the version and the element format.
    /// </summary>
    internal class PmxHeader : IPmxStreamIO, ICloneable
    {
        public static readonly byte[] PmxKey = new byte[] { 0x50, 0x4d, 0x58, 0x20 };

        public float Ver { get; set; }
        public PmxElementFormat ElementFormat { get; set; }

        public PmxHeader(float ver = 2.1f)
        {
            this.Ver = ver;
            this.ElementFormat = new PmxElementFormat(ver);
        }

        public PmxHeader(PmxHeader header)
        {
            this.FromHeader(header);
        }

        public void FromHeader(PmxHeader header)
        {
            this.Ver = header.Ver;
            // The format is copied, so changing the copy's format leaves the source header's
            // format alone.
            this.ElementFormat = new PmxElementFormat(header.ElementFormat);
        }

        /// <summary>
        /// A stream without the magic gives version 0, so callers can tell it from a PMX stream.
        /// </summary>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            // On a mismatch the method returns with four bytes consumed and ElementFormat
            // unchanged.
            byte[] key = PmxStreamHelper.ReadBytes(s, PmxKey.Length);
            for (int i = 0; i < PmxKey.Length; i++)
            {
                if (key[i] != PmxKey[i])
                {
                    this.Ver = 0f;
                    return;
                }
            }
            this.Ver = PmxStreamHelper.ReadElement_Float(s);
            this.ElementFormat.FromStreamEx(s, null);
            // The format is read without a version, so the header's version is set on it; writers
            // such as PmxJoint branch on f.Ver.
            this.ElementFormat.Ver = this.Ver;
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            s.Write(PmxKey, 0, PmxKey.Length);
            PmxStreamHelper.WriteElement_Float(s, this.Ver);
            this.ElementFormat.ToStreamEx(s, null);
        }

        object ICloneable.Clone()
        {
            return new PmxHeader(this);
        }

        public PmxHeader Clone()
        {
            return new PmxHeader(this);
        }
    }
}
