using System;
using System.Collections.Generic;
using System.IO;

namespace PmxLib
{
    internal class PmxMorph : IPmxObjectKey, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// The numeric values are the kind byte stored in the file. Flip and Impulse belong to 2.1.
        /// </summary>
        public enum OffsetKind
        {
            Group = 0,
            Vertex = 1,
            Bone = 2,
            UV = 3,
            UVA1 = 4,
            UVA2 = 5,
            UVA3 = 6,
            UVA4 = 7,
            Material = 8,
            // 2.1
            Flip = 9,
            Impulse = 10,

            /// <summary>
            /// These aliases have the same values as the names above, so they compare equal and
            /// KindText gives them the same label.
            /// </summary>
            GROUP = Group,
            VERTEX = Vertex,
            BONE = Bone,
            Uv = UV,
            ADDUV1 = UVA1,
            ADDUV2 = UVA2,
            ADDUV3 = UVA3,
            ADDUV4 = UVA4,
            Uv1 = UVA1,
            Uv2 = UVA2,
            Uv3 = UVA3,
            Uv4 = UVA4,
            Uva1 = UVA1,
            Uva2 = UVA2,
            Uva3 = UVA3,
            Uva4 = UVA4,
            MATERIAL = Material,
            FLIP = Flip,
            IMPULSE = Impulse,
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        /// <summary>
        /// Operation panel: 0 system, 1 eyebrow, 2 eye, 3 mouth, 4 other.
        /// </summary>
        public int Panel { get; set; }
        public OffsetKind Kind { get; set; }
        public List<PmxBaseMorph> OffsetList { get; set; }

        public bool IsGroup { get { return this.Kind == OffsetKind.Group; } }
        public bool IsVertex { get { return this.Kind == OffsetKind.Vertex; } }
        public bool IsBone { get { return this.Kind == OffsetKind.Bone; } }
        /// <summary>
        /// True for UV and the four added UV kinds, values 3 through 7.
        /// </summary>
        public bool IsUV
        {
            get
            {
                return this.Kind == OffsetKind.UV || this.Kind == OffsetKind.UVA1 || this.Kind == OffsetKind.UVA2
                    || this.Kind == OffsetKind.UVA3 || this.Kind == OffsetKind.UVA4;
            }
        }
        public bool IsMaterial { get { return this.Kind == OffsetKind.Material; } }
        public bool IsFlip { get { return this.Kind == OffsetKind.Flip; } }
        public bool IsImpulse { get { return this.Kind == OffsetKind.Impulse; } }

        PmxObject IPmxObjectKey.ObjectKey
        {
            get { return PmxObject.MorphList; }
        }

        public string NXName
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        /// <summary>
        /// Display label of a kind. A value outside the enum, such as an unknown byte cast from a
        /// file, gives an empty string.
        /// </summary>
        public static string KindText(OffsetKind kind)
        {
            switch (kind)
            {
                case OffsetKind.Group: return "组合";
                case OffsetKind.Vertex: return "顶点";
                case OffsetKind.Bone: return "骨骼";
                case OffsetKind.UV: return "UV";
                case OffsetKind.UVA1: return "追加UV1";
                case OffsetKind.UVA2: return "追加UV2";
                case OffsetKind.UVA3: return "追加UV3";
                case OffsetKind.UVA4: return "追加UV4";
                case OffsetKind.Material: return "材质";
                case OffsetKind.Flip: return "翻转";
                case OffsetKind.Impulse: return "冲击";
            }
            return "";
        }

        public PmxMorph()
        {
            this.Name = "";
            this.NameE = "";
            // A new morph is a vertex morph on panel 4 with no offsets.
            this.Panel = 4;
            this.Kind = OffsetKind.Vertex;
            this.OffsetList = new List<PmxBaseMorph>();
        }

        /// <summary>
        /// this() runs first, so with nonStr the names stay "" rather than null.
        /// </summary>
        public PmxMorph(PmxMorph m, bool nonStr = false)
            : this()
        {
            this.FromPmxMorph(m, nonStr);
        }

        /// <summary>
        /// The offsets are cloned. With nonStr the names are left as they are.
        /// </summary>
        public void FromPmxMorph(PmxMorph m, bool nonStr = false)
        {
            if (!nonStr)
            {
                this.Name = m.Name;
                this.NameE = m.NameE;
            }
            this.Panel = m.Panel;
            this.Kind = m.Kind;
            // A new list of cloned offsets, so editing this morph's offsets leaves m untouched.
            this.OffsetList = new List<PmxBaseMorph>(m.OffsetList.Count);
            for (int i = 0; i < m.OffsetList.Count; i++)
            {
                this.OffsetList.Add(m.OffsetList[i].CloneOffset());
            }
        }

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            int enc = (int)f.StringEnc;
            this.Name = PmxStreamHelper.ReadString(s, enc);
            this.NameE = PmxStreamHelper.ReadString(s, enc);
            // Panel and kind are one unsigned byte each. The offset count is a signed 4-byte int.
            this.Panel = PmxStreamHelper.ReadElement_Int32(s, 1, false);
            this.Kind = (OffsetKind)PmxStreamHelper.ReadElement_Int32(s, 1, false);
            int count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            this.OffsetList.Clear();
            // After Clear the count is 0, so a negative count from the file makes the Capacity
            // setter throw ArgumentOutOfRangeException.
            this.OffsetList.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                // Kind is read before the offsets, so every offset is made for it. A kind with no
                // offset type stops the read with InvalidDataException.
                PmxBaseMorph offset = PmxBaseMorph.CreateOffsetObject(this.Kind);
                if (offset == null)
                {
                    throw new InvalidDataException("morph kind " + (int)this.Kind);
                }
                offset.FromStreamEx(s, f);
                this.OffsetList.Add(offset);
            }
        }

        /// <summary>
        /// Written in the same order FromStreamEx reads. Changing one side alone shifts every later
        /// field.
        /// </summary>
        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            int enc = (int)f.StringEnc;
            PmxStreamHelper.WriteString(s, this.Name, enc);
            PmxStreamHelper.WriteString(s, this.NameE, enc);
            PmxStreamHelper.WriteElement_Int32(s, this.Panel, 1, false);
            PmxStreamHelper.WriteElement_Int32(s, (int)this.Kind, 1, false);
            PmxStreamHelper.WriteElement_Int32(s, this.OffsetList.Count, 4, true);
            for (int i = 0; i < this.OffsetList.Count; i++)
            {
                this.OffsetList[i].ToStreamEx(s, f);
            }
        }

        object ICloneable.Clone()
        {
            return new PmxMorph(this);
        }

        public PmxMorph Clone()
        {
            return new PmxMorph(this);
        }
    }
}
