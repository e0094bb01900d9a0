/*
 * Holds the model header: a three-byte signature, a version number, and the model name and
 * comment, each with an English counterpart. The fixed layout (ToBytes/FromBytes) carries the
 * signature, version, a 20-byte name and a 256-byte comment, but not the English fields. The
 * stream layout carries the version and all four strings but no signature. Clear sets the defaults
 * the constructors rely on, and IsEnableHeader checks the signature that FromBytes loads.
 */
using System;
using System.IO;
using System.Text;

using SlimDX;

using PmxLib;

namespace PmxEditor
{
    class PMD_Header : IBytesConvert, IPmxStreamIO, ICloneable
    {
        /// <summary>
        /// 3 signature bytes + 4-byte float version + 20 name bytes + 256 comment bytes = 283.
        /// </summary>
        public static readonly int UnitBytes = 283;
        const string Key = "Pmd";
        public const int ModelNameBytes = 20;
        public const int CommentBytes = 256;

        public float Version;
        public string ModelName { get; set; }
        public string Comment { get; set; }

        public string ModelNameE { get; set; }
        public string CommentE { get; set; }

        public byte[] PMDKey = new byte[3];

        public PMD_Header()
        {
            this.Clear();
        }
        /// <summary>
        /// Runs Clear first, so the signature and Version come from the defaults; only the four
        /// text fields are taken from header.
        /// </summary>
        public PMD_Header(PMD_Header header)
            : this()
        {
            this.ModelName = header.ModelName;
            this.Comment = header.Comment;

            this.ModelNameE = header.ModelNameE;
            this.CommentE = header.CommentE;
        }

        /// <summary>
        /// Resets the signature to the Shift-JIS bytes of Key, which are three bytes and match the
        /// field's size, and sets Version to 1.0.
        /// </summary>
        public void Clear()
        {
            var enc = Encoding.GetEncoding("shift_jis");
            this.PMDKey = enc.GetBytes(Key);
            this.Version = 1.0f;

            this.ModelName = "";
            this.Comment = "";

            this.ModelNameE = "";
            this.CommentE = "";

        }
        /// <summary>
        /// True only when the stored bytes decode back to exactly Key; after FromBytes this tells
        /// whether the data began with the expected signature.
        /// </summary>
        public bool IsEnableHeader()
        {
            var enc = Encoding.GetEncoding("shift_jis");
            return enc.GetString(PMDKey) == Key;
        }


        #region IBytesConvert メンバ

        public int ByteCount { get { return UnitBytes; } }
        public byte[] ToBytes()
        {
            byte[] r = new byte[this.ByteCount];
            int index = 0;

            // The layout follows UnitBytes: signature at offset 0, version at 3, name at 7 and
            // comment at 27.
            Array.Copy(PMDKey, 0, r, index, PMDKey.Length);
            index += PMDKey.Length;

            Array.Copy(BitConverter.GetBytes(this.Version), 0, r, index, 4);
            index += 4;

            var modelName = new byte[ModelNameBytes];
            BytesStringProc.SetString(modelName, this.ModelName, 0x00, 0xFD);
            Array.Copy(modelName, 0, r, index, modelName.Length);
            index += modelName.Length;

            var comment = new byte[CommentBytes];
            BytesStringProc.SetString(comment, this.Comment, 0x00, 0xFD);
            Array.Copy(comment, 0, r, index, comment.Length);

            return r;
        }
        public void FromBytes(byte[] bytes, int startIndex)
        {
            int index = startIndex;
            // Copies into the existing PMDKey array, so that array's length decides how many
            // signature bytes are read.
            Array.Copy(bytes, index, PMDKey, 0, PMDKey.Length);
            index += PMDKey.Length;

            this.Version = BitConverter.ToSingle(bytes, index);
            index += 4;

            var modelName = new byte[ModelNameBytes];
            Array.Copy(bytes, index, modelName, 0, modelName.Length);
            this.ModelName = BytesStringProc.GetString(modelName, 0x00);
            index += modelName.Length;

            var comment = new byte[CommentBytes];
            Array.Copy(bytes, index, comment, 0, comment.Length);
            this.Comment = BytesStringProc.GetString(comment, 0x00);
        }

        #endregion

        #region IPmxStreamIO メンバ

        /// <summary>
        /// The stream form has no signature, so PMDKey keeps its previous value.
        /// </summary>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            var values = new byte[4];

            s.Read(values, 0, values.Length);
            this.Version = BitConverter.ToSingle(values, 0);
            this.ModelName = PmxStreamHelper.ReadString_v1(s);
            this.ModelNameE = PmxStreamHelper.ReadString_v1(s);
            this.Comment = PmxStreamHelper.ReadString_v1(s);
            this.CommentE = PmxStreamHelper.ReadString_v1(s);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            byte[] values = BitConverter.GetBytes(this.Version);
            s.Write(values, 0, values.Length);

            PmxStreamHelper.WriteString_v1(s, this.ModelName);
            PmxStreamHelper.WriteString_v1(s, this.ModelNameE);
            PmxStreamHelper.WriteString_v1(s, this.Comment);
            PmxStreamHelper.WriteString_v1(s, this.CommentE);
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PMD_Header(this);
        }

        public PMD_Header Clone()
        {
            return new PMD_Header(this);
        }
        #endregion

    }
}
