using System;
using System.IO;

namespace PmxLib
{
    /// <summary>
    /// The model header: four strings kept in this order in the file, each in the string encoding
    /// given by the element format.
    /// </summary>
    internal class PmxModelInfo : IPmxStreamIO, ICloneable
    {
        public string ModelName { get; set; }
        public string ModelNameE { get; set; }
        public string Comment { get; set; }
        public string CommentE { get; set; }

        public PmxModelInfo()
        {
            this.Clear();
        }

        /// <summary>
        /// Takes all four strings from info without calling Clear first, so info must not be null.
        /// </summary>
        public PmxModelInfo(PmxModelInfo info)
        {
            this.FromModelInfo(info);
        }

        public void Clear()
        {
            this.ModelName = "";
            this.ModelNameE = "";
            this.Comment = "";
            this.CommentE = "";
        }

        public void FromModelInfo(PmxModelInfo info)
        {
            this.ModelName = info.ModelName;
            this.ModelNameE = info.ModelNameE;
            this.Comment = info.Comment;
            this.CommentE = info.CommentE;
        }

        /// <summary>
        /// The read order must stay the same as in ToStreamEx. The encoding comes from f, so f has
        /// to be passed.
        /// </summary>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            this.ModelName = PmxStreamHelper.ReadString(s, (int)f.StringEnc);
            this.ModelNameE = PmxStreamHelper.ReadString(s, (int)f.StringEnc);
            this.Comment = PmxStreamHelper.ReadString(s, (int)f.StringEnc);
            this.CommentE = PmxStreamHelper.ReadString(s, (int)f.StringEnc);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteString(s, this.ModelName, (int)f.StringEnc);
            PmxStreamHelper.WriteString(s, this.ModelNameE, (int)f.StringEnc);
            PmxStreamHelper.WriteString(s, this.Comment, (int)f.StringEnc);
            PmxStreamHelper.WriteString(s, this.CommentE, (int)f.StringEnc);
        }

        object ICloneable.Clone()
        {
            return new PmxModelInfo(this);
        }

        public PmxModelInfo Clone()
        {
            return new PmxModelInfo(this);
        }
    }
}
