using System;
using System.Collections.Generic;
using System.IO;
using SlimDX;

namespace PmxLib
{
    internal class PmxMaterial : IPmxObjectKey, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// Bits of the one stored flag byte. Every name after LineDraw aliases one of the eight
        /// bits above it.
        /// </summary>
        [Flags]
        public enum MaterialFlags
        {
            None = 0x00,
            DrawBoth = 0x01,
            Shadow = 0x02,
            SelfShadowMap = 0x04,
            SelfShadow = 0x08,
            Edge = 0x10,
            // 2.1
            VertexColor = 0x20,
            PointDraw = 0x40,
            LineDraw = 0x80,

            Both = DrawBoth,
            BothFaceDraw = DrawBoth,
            Cull = DrawBoth,
            GroundShadow = Shadow,
            FloorShadow = Shadow,
            DrawGroundShadow = Shadow,
            SelfMap = SelfShadowMap,
            CastSelfShadow = SelfShadowMap,
            Self = SelfShadow,
            DrawSelfShadow = SelfShadow,
            DrawEdge = Edge,
            UseVertexColor = VertexColor,
            EX = PointDraw,
            Independence1 = PointDraw,
            EXBoth = LineDraw,
            Independence2 = LineDraw,
        }

        /// <summary>
        /// Stored as one byte.
        /// </summary>
        public enum SphereModeType
        {
            None = 0,
            Mul = 1,
            Add = 2,
            SubTex = 3,

            NoUsed = None,
            SphereMul = Mul,
            SphereAdd = Add,
        }

        public string Name { get; set; }
        public string NameE { get; set; }
        public Color4 Diffuse;
        public Color3 Specular;
        public float Power;
        public Color3 Ambient;
        public MaterialFlags Flags;
        public Color4 EdgeColor;
        public float EdgeSize;
        public string Tex { get; set; }
        public string Sphere { get; set; }
        public SphereModeType SphereMode { get; set; }
        public string Toon { get; set; }
        public string Memo { get; set; }
        /// <summary>
        /// Read and written as it stands; nothing here keeps it in step with FaceList.
        /// </summary>
        public int FaceCount { get; set; }

        /// <summary>
        /// The material's triangles as vertex references (built by the editor, not stored).
        /// </summary>
        public List<PmxFace> FaceList { get; set; }

        PmxObject IPmxObjectKey.ObjectKey
        {
            get { return PmxObject.MaterialList; }
        }

        public string NXName
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        public PmxMaterial()
        {
            this.Name = "";
            this.NameE = "";
            this.Diffuse = new Color4(1f, 1f, 1f, 1f);
            this.Specular = new Color3(0f, 0f, 0f);
            this.Power = 0f;
            this.Ambient = new Color3(0f, 0f, 0f);
            this.Flags = MaterialFlags.None;
            // SlimDX's Color4 constructor takes alpha first, so this default is opaque black.
            this.EdgeColor = new Color4(1f, 0f, 0f, 0f);
            this.EdgeSize = 1f;
            this.Tex = "";
            this.Sphere = "";
            this.SphereMode = SphereModeType.Mul;
            this.Toon = "";
            this.Memo = "";
            this.FaceCount = 0;
            this.FaceList = null;
        }

        public PmxMaterial(PmxMaterial m, bool nonStr = false)
            : this()
        {
            this.FromPmxMaterial(m, nonStr);
        }

        /// <summary>
        /// With nonStr the names, texture names and memo are left as they are.
        /// The face list is copied as a new list of the same faces.
        /// </summary>
        public void FromPmxMaterial(PmxMaterial m, bool nonStr = false)
        {
            if (!nonStr)
            {
                this.Name = m.Name;
                this.NameE = m.NameE;
                this.Tex = m.Tex;
                this.Sphere = m.Sphere;
                this.Toon = m.Toon;
                this.Memo = m.Memo;
            }
            this.Diffuse = m.Diffuse;
            this.Specular = m.Specular;
            this.Power = m.Power;
            this.Ambient = m.Ambient;
            this.Flags = m.Flags;
            this.EdgeColor = m.EdgeColor;
            this.EdgeSize = m.EdgeSize;
            this.SphereMode = m.SphereMode;
            this.FaceCount = m.FaceCount;
            this.FaceList = (m.FaceList != null) ? new List<PmxFace>(m.FaceList) : null;
        }

        public bool GetFlag(MaterialFlags f)
        {
            // True only when every bit of f is set; None always gives true.
            return (this.Flags & f) == f;
        }

        public void SetFlag(MaterialFlags f, bool val)
        {
            if (val)
            {
                this.Flags |= f;
            }
            else
            {
                // Clears every bit of f, so a combined value clears each of its flags.
                this.Flags &= ~f;
            }
        }

        public void ClearFlags()
        {
            this.Flags = MaterialFlags.None;
        }

        /// <summary>
        /// Channels are set by name because the stream holds red, green, blue, alpha, while the
        /// Color4 constructor takes alpha first.
        /// </summary>
        internal static Color4 ReadColor4(Stream s)
        {
            Vector4 v = V4_BytesConvert.FromStream(s);
            Color4 c = new Color4();
            c.Red = v.X;
            c.Green = v.Y;
            c.Blue = v.Z;
            c.Alpha = v.W;
            return c;
        }

        internal static void WriteColor4(Stream s, Color4 c)
        {
            V4_BytesConvert.ToStream(s, new Vector4(c.Red, c.Green, c.Blue, c.Alpha));
        }

        internal static Color3 ReadColor3(Stream s)
        {
            Vector3 v = V3_BytesConvert.FromStream(s);
            return new Color3(v.X, v.Y, v.Z);
        }

        internal static void WriteColor3(Stream s, Color3 c)
        {
            V3_BytesConvert.ToStream(s, new Vector3(c.Red, c.Green, c.Blue));
        }

        /// <summary>
        /// Texture indices are left to the caller; this reads the material with them resolved
        /// through the texture table.
        /// </summary>
        public void FromStreamEx_TexTable(Stream s, PmxTextureTable tx, PmxElementFormat f)
        {
            int enc = (int)f.StringEnc;
            this.Name = PmxStreamHelper.ReadString(s, enc);
            this.NameE = PmxStreamHelper.ReadString(s, enc);
            this.Diffuse = ReadColor4(s);
            this.Specular = ReadColor3(s);
            this.Power = PmxStreamHelper.ReadElement_Float(s);
            this.Ambient = ReadColor3(s);
            this.Flags = (MaterialFlags)PmxStreamHelper.ReadElement_Int32(s, 1, false);
            this.EdgeColor = ReadColor4(s);
            this.EdgeSize = PmxStreamHelper.ReadElement_Float(s);
            // Tex and Sphere are stored as indices into tx, f.TexSize bytes wide, and are kept as
            // names.
            this.Tex = tx.GetName(PmxStreamHelper.ReadElement_Int32(s, f.TexSize, true));
            this.Sphere = tx.GetName(PmxStreamHelper.ReadElement_Int32(s, f.TexSize, true));
            this.SphereMode = (SphereModeType)PmxStreamHelper.ReadElement_Int32(s, 1, false);
            // Any nonzero byte selects a shared toon, stored as a one-byte number; zero selects a
            // texture index of f.TexSize bytes.
            bool sharedToon = PmxStreamHelper.ReadElement_Int32(s, 1, false) != 0;
            if (sharedToon)
            {
                this.Toon = SystemToon.GetToonName(PmxStreamHelper.ReadElement_Int32(s, 1, false));
            }
            else
            {
                this.Toon = tx.GetName(PmxStreamHelper.ReadElement_Int32(s, f.TexSize, true));
            }
            this.Memo = PmxStreamHelper.ReadString(s, enc);
            this.FaceCount = PmxStreamHelper.ReadElement_Int32(s, 4, true);
        }

        public void ToStreamEx_TexTable(Stream s, PmxTextureTable tx, PmxElementFormat f)
        {
            int enc = (int)f.StringEnc;
            PmxStreamHelper.WriteString(s, this.Name, enc);
            PmxStreamHelper.WriteString(s, this.NameE, enc);
            WriteColor4(s, this.Diffuse);
            WriteColor3(s, this.Specular);
            PmxStreamHelper.WriteElement_Float(s, this.Power);
            WriteColor3(s, this.Ambient);
            // A local copy, so stripping the 2.1 bits for a 2.0 stream leaves this.Flags intact.
            MaterialFlags flags = this.Flags;
            if (f.Ver < 2.1f)
            {
                flags &= ~(MaterialFlags.VertexColor | MaterialFlags.PointDraw | MaterialFlags.LineDraw);
            }
            PmxStreamHelper.WriteElement_Int32(s, (int)flags, 1, false);
            WriteColor4(s, this.EdgeColor);
            PmxStreamHelper.WriteElement_Float(s, this.EdgeSize);
            PmxStreamHelper.WriteElement_Int32(s, tx.GetIndex(this.Tex), f.TexSize, true);
            PmxStreamHelper.WriteElement_Int32(s, tx.GetIndex(this.Sphere), f.TexSize, true);
            PmxStreamHelper.WriteElement_Int32(s, (int)this.SphereMode, 1, false);
            // A name SystemToon knows is written in the shared form; any other name goes through
            // the texture table.
            int toon = SystemToon.GetToonIndex(this.Toon);
            if (toon >= 0)
            {
                PmxStreamHelper.WriteElement_Int32(s, 1, 1, false);
                PmxStreamHelper.WriteElement_Int32(s, toon, 1, false);
            }
            else
            {
                PmxStreamHelper.WriteElement_Int32(s, 0, 1, false);
                PmxStreamHelper.WriteElement_Int32(s, tx.GetIndex(this.Toon), f.TexSize, true);
            }
            PmxStreamHelper.WriteString(s, this.Memo, enc);
            PmxStreamHelper.WriteElement_Int32(s, this.FaceCount, 4, true);
        }

        /// <summary>
        /// Reads with a texture table that the element format carries no room for: the texture
        /// names are stored inline as strings. Used for streams outside the file layout.
        /// </summary>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxTextureTable tx = PmxTextureTable.Inline(s, f);
            this.FromStreamEx_TexTable(s, tx, tx.Format);
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            // The three names are written inline ahead of the material; FromStreamEx reads that
            // table first and uses its format.
            PmxTextureTable tx = new PmxTextureTable();
            tx.Add(this.Tex);
            tx.Add(this.Sphere);
            tx.Add(this.Toon);
            // The format is copied, so forcing TexSize to 4 leaves the caller's f unchanged; a
            // null f uses a default format.
            PmxElementFormat ef = new PmxElementFormat(f ?? new PmxElementFormat());
            ef.TexSize = 4;
            tx.WriteInline(s, ef);
            this.ToStreamEx_TexTable(s, tx, ef);
        }

        object ICloneable.Clone()
        {
            return new PmxMaterial(this);
        }

        public PmxMaterial Clone()
        {
            return new PmxMaterial(this);
        }
    }
}
