/*
 * Holds one bone of the fixed-layout model format and converts it to and from a byte record or a
 * stream. ToBytes and FromBytes use a fixed record of UnitBytes bytes with a 20-byte name and
 * 16-bit indices. FromStreamEx and ToStreamEx also carry the English name, and they size every
 * index by PmxElementFormat.BoneSize. Both clone paths go through the copy constructor, and NXName
 * reads and writes Name.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using SlimDX;

using PmxLib;

namespace PmxEditor
{
    class PMD_Bone : IBytesConvert, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// Fixed record size: two 16-bit indices (Parent, To), one Kind byte, a 16-bit IKNum, the
        /// packed Position and the NameBytes-wide name. ToBytes writes the same fields, with the
        /// name first.
        /// </summary>
        public static readonly int UnitBytes = 2 + 2 + 1 + 2 + V3_BytesConvert.UnitBytes + NameBytes;
        #region Param
        /// <summary>
        /// Display labels for bone kinds; the ten entries line up by position with the KindType
        /// values 0 to 9.
        /// </summary>
        public static string[] KindText = new string[]
        {
            "旋转",
            "旋转／移动",
            "IK",
            "不明",
            "IK影响下(旋转)",
            "旋转影响下",
            "IK连接端",
            "不显示",
            "扭",
            "旋转联动",
        };
        /// <summary>
        /// Short labels, in the same order and with the same count as KindText.
        /// </summary>
        public static string[] KindTextShort = new string[]
        {
            "旋转",
            "移动",
            "IK　",
            "不明",
            "IK下",
            "回下",
            "IK先",
            "非表",
            "扭",
            "回連",
        };
        public enum KindType
        {
            Rotate = 0,
            RotateMove = 1,
            IK = 2,
            Unknown = 3,
            IKLink = 4,
            RotateEffect = 5,
            IKTo = 6,
            Unvisible = 7,
            Twist = 8,
            RotateRatio = 9,
        }
        public const int NameBytes = 20;

        public string Name { get; set; }
        public string NameE { get; set; }
        public int Parent;
        public int To;
        public KindType Kind;
        public int IKNum;
        public Vector3 Position;

        public bool IsUnvisible
        {
            // True for Unknown (3), IKTo (6), Unvisible (7) and RotateRatio (9); every other kind
            // counts as visible.
            get
            {
                return this.Kind == KindType.Unknown || this.Kind == KindType.IKTo || this.Kind == KindType.Unvisible || this.Kind == KindType.RotateRatio;
            }
        }
        #endregion

        #region ctor
        public PMD_Bone()
        {
            this.Name = "";
            this.NameE = "";
        }
        /// <summary>
        /// Copies every field; Position is a struct, so the copy shares no state with the source.
        /// </summary>
        public PMD_Bone(PMD_Bone bone)
            : this()
        {
            this.Name = bone.Name;
            this.NameE = bone.NameE;

            this.Parent = bone.Parent;
            this.To = bone.To;
            this.Kind = bone.Kind;
            this.IKNum = bone.IKNum;
            this.Position = bone.Position;
        }
        #endregion

        #region IBytesConvert メンバ

        public int ByteCount { get { return UnitBytes; } }
        /// <summary>
        /// Only the short name is stored here; NameE is not part of this record. Indices are cast
        /// to short, so a Parent of -1 is written as 0xFFFF and FromBytes reads it back as -1
        /// through ToInt16, while values outside the 16-bit range lose their upper bits.
        /// </summary>
        public byte[] ToBytes()
        {
            var list = new List<byte>();
            var name = new byte[NameBytes];
            BytesStringProc.SetString(name, this.Name, 0x00, 0xFD);
            list.AddRange(name);
            list.AddRange(BitConverter.GetBytes((short)this.Parent));
            list.AddRange(BitConverter.GetBytes((short)this.To));
            list.Add((byte)this.Kind);
            list.AddRange(BitConverter.GetBytes((short)this.IKNum));
            list.AddRange(V3_BytesConvert.ToBytes(this.Position));
            return list.ToArray();
        }
        /// <summary>
        /// Reads exactly UnitBytes from startIndex, in the order ToBytes writes them; NameE keeps
        /// its previous value.
        /// </summary>
        public void FromBytes(byte[] bytes, int startIndex)
        {
            int index = startIndex;
            byte[] name = new byte[NameBytes];
            Array.Copy(bytes, index, name, 0, name.Length);
            this.Name = BytesStringProc.GetString(name, 0x00);
            index += name.Length;

            this.Parent = BitConverter.ToInt16(bytes, index);
            index += 2;
            this.To = BitConverter.ToInt16(bytes, index);
            index += 2;
            this.Kind = (KindType)bytes[index];
            index++;
            this.IKNum = BitConverter.ToInt16(bytes, index);
            index += 2;

            this.Position = V3_BytesConvert.FromBytes(bytes, index);
        }
        #endregion

        #region IPmxStreamIO メンバ

        /// <summary>
        /// Reads fields in the order ToStreamEx writes them; f supplies the index width and must be
        /// given.
        /// </summary>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            this.Name = PmxStreamHelper.ReadString_v1(s);
            this.NameE = PmxStreamHelper.ReadString_v1(s);
            this.Parent = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            this.To = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            // Kind is stored at the same width as a bone index, not as the single byte used by
            // ToBytes.
            this.Kind = (KindType)PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            this.IKNum = PmxStreamHelper.ReadElement_Int32(s, f.BoneSize, true);
            this.Position = V3_BytesConvert.FromStream(s);

        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteString_v1(s, this.Name);
            PmxStreamHelper.WriteString_v1(s, this.NameE);
            PmxStreamHelper.WriteElement_Int32(s, this.Parent, f.BoneSize, true);
            PmxStreamHelper.WriteElement_Int32(s, this.To, f.BoneSize, true);
            PmxStreamHelper.WriteElement_Int32(s, (int)this.Kind, f.BoneSize, true);
            PmxStreamHelper.WriteElement_Int32(s, this.IKNum, f.BoneSize, true);
            V3_BytesConvert.ToStream(s, this.Position);
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PMD_Bone(this);
        }

        public PMD_Bone Clone()
        {
            return new PMD_Bone(this);
        }

        #endregion
        #region INXName メンバ

        public string NXName
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }
        #endregion
    }
}
