/*
 * Holds one material: colors, shininess, toon number, edge flag, the number of face vertices it
 * covers, and its texture and sphere-map names. The fixed layout packs both names into one 20-byte
 * field joined by '*': GetTextureText joins them on write, and GetMultiTexture splits them on read
 * and derives SphereMode from the sphere file's extension. The stream layout writes Name, which
 * the fixed layout omits, and stores both file names and SphereMode separately.
 * TestTranslatedTextureName runs the fixed-field round trip to check whether the names survive it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using PmxLib;

using SlimDX;

namespace PmxEditor
{
    class PMD_Material : IBytesConvert, IPmxStreamIO, ICloneable, INXName
    {
        /// <summary>
        /// Diffuse RGBA, a 4-byte shininess, specular and ambient RGB, 2 bytes for the toon number
        /// and edge flag, a 4-byte face vertex count and the 20-byte texture field.
        /// </summary>
        public static readonly int UnitBytes = V4_BytesConvert.UnitBytes
            + 4
            + V3_BytesConvert.UnitBytes
            + V3_BytesConvert.UnitBytes
            + 2 + 4 + TextureNameBytes;

        public const int TextureNameBytes = 20;

        #region Param
        public string Name { get; set; }
        public Color4 Diffuse;
        public float Shininess;
        public Color3 Specular;
        public Color3 Ambient;
        public int ToonNo;
        public bool Edge;
        public UInt32 FaceVertexCount;

        public string TextureFileName = "";
        public string SphereFileName = "";

        /// <summary>
        /// Extensions are compared after lower-casing, so these values must stay lower case to
        /// match.
        /// </summary>
        public static string SphereExt = ".sph";
        public static string SphereAddExt = ".spa";
        public static string TextureSeparate = "*";
        public enum SphereModeType
        {
            None = 0,
            Mul = 1,
            Add = 2,
        }
        public SphereModeType SphereMode;


        /// <summary>
        /// Splits on the first character of TextureSeparate and sorts each piece by its extension:
        /// .sph or .spa pieces go to sphere and set the returned mode, and all others go to tex. A
        /// later piece of the same kind overwrites an earlier one, and both out strings are reset
        /// to empty first. For "a.bmp*b.spa" tex is "a.bmp", sphere is "b.spa" and the mode is Add;
        /// for "b.sph" alone tex stays empty and the mode is Mul.
        /// </summary>
        public static SphereModeType GetMultiTexture(string path, ref string tex, ref string sphere)
        {
            string[] path_list = new string[] { path };
            SphereModeType spModeRet = SphereModeType.None;

            tex = "";
            sphere = "";


            if (path.Contains(TextureSeparate))
            {
                path_list = path.Split(TextureSeparate.ToCharArray()[0]);
            }

            int max = path_list.Length;
            for (int i = 0; i < max; i++)
            {
                var p = path_list[i];
                var spMode = GetSphereMode(p);

                if (spMode != SphereModeType.None)
                {
                    sphere = p;
                    spModeRet = spMode;
                }
                else
                {
                    tex = p;
                }
            }

            return spModeRet;
        }
        /// <summary>
        /// Null or empty paths and any other extension give None; "X.SPH" gives Mul because of
        /// ToLower.
        /// </summary>
        public static SphereModeType GetSphereMode(string path)
        {
            var mode = SphereModeType.None;
            if (string.IsNullOrEmpty(path))
            {
                return mode;
            }

            var ext = Path.GetExtension(path).ToLower();
            if (ext == SphereExt)
            {
                mode = SphereModeType.Mul;
            }
            else if (ext == SphereAddExt)
            {
                mode = SphereModeType.Add;
            }

            return mode;
        }
        /// <summary>
        /// Inverse of GetMultiTexture: joins both names with the separator when both are set,
        /// otherwise returns whichever one is non-empty, otherwise an empty string.
        /// </summary>
        public string GetTextureText()
        {
            string r = "";
            if (this.TextureFileName != "" && this.SphereFileName != "")
            {
                r = this.TextureFileName + TextureSeparate + this.SphereFileName;
            }
            else if (this.TextureFileName != "")
            {
                r = this.TextureFileName;
            }
            else if (this.SphereFileName != "")
            {
                r = this.SphereFileName;
            }


            return r;
        }
        /// <summary>
        /// Same joining rule as the instance overload, but treats null like an empty name.
        /// </summary>
        public static string GetTextureText(string tex, string sphere)
        {
            string r = "";
            if (!string.IsNullOrEmpty(tex) && !string.IsNullOrEmpty(sphere))
            {
                r = tex + TextureSeparate + sphere;
            }
            else if (!string.IsNullOrEmpty(tex))
            {
                r = tex;
            }
            else if (!string.IsNullOrEmpty(sphere))
            {
                r = sphere;
            }


            return r;
        }

        /// <summary>
        /// Encodes the joined texture text into the fixed-width field that ToBytes writes.
        /// </summary>
        byte[] GetTextureBytes()
        {
            var tex = new byte[TextureNameBytes];
            BytesStringProc.SetString(tex, this.GetTextureText(), 0x00, 0xFD);
            return tex;
        }
        /// <summary>
        /// Encodes the current names into the 20-byte field and parses them back. It returns true
        /// only when both names come back unchanged, so false means the fixed layout cannot hold
        /// them as they are.
        /// </summary>
        public bool TestTranslatedTextureName()
        {
            string texture = "";
            string sphere = "";

            var tex = this.GetTextureBytes();
            GetMultiTexture(BytesStringProc.GetString(tex, 0x00), ref texture, ref sphere);

            return this.TextureFileName == texture && this.SphereFileName == sphere;
        }
        public static bool TestTranslatedTextureName(string tex, string sph)
        {
            byte[] texture = new byte[TextureNameBytes];
            BytesStringProc.SetString(texture, GetTextureText(tex, sph), 0x00, 0xFD);

            string outTex = "";
            string outSph = "";
            GetMultiTexture(BytesStringProc.GetString(texture, 0x00), ref outTex, ref outSph);

            return tex == outTex && sph == outSph;
        }

        #endregion

        #region ctor
        public PMD_Material()
        {
            this.Name = "";
        }
        public PMD_Material(PMD_Material material)
            : this()
        {
            this.Name = material.Name;
            this.Diffuse = material.Diffuse;
            this.Specular = material.Specular;
            this.Ambient = material.Ambient;

            this.Shininess = material.Shininess;

            this.ToonNo = material.ToonNo;
            this.Edge = material.Edge;
            this.FaceVertexCount = material.FaceVertexCount;

            this.TextureFileName = material.TextureFileName;
            this.SphereFileName = material.SphereFileName;
            this.SphereMode = material.SphereMode;
        }
        #endregion

        #region IBytesConvert メンバ

        public int ByteCount { get { return UnitBytes; } }
        public byte[] ToBytes()
        {
            var list = new List<byte>();
            list.AddRange(V4_BytesConvert.ToBytes(this.Diffuse.ToVector4()));
            list.AddRange(BitConverter.GetBytes(this.Shininess));
            list.AddRange(V3_BytesConvert.ToBytes(new Color4(this.Specular).ToVector3()));
            list.AddRange(V3_BytesConvert.ToBytes(new Color4(this.Ambient).ToVector3()));
            // The double cast keeps a negative toon number as a two's-complement byte: -1 is
            // written as 0xFF, and FromBytes turns it back into -1 through sbyte.
            list.Add((byte)(sbyte)this.ToonNo);
            list.Add((byte)(this.Edge ? 0x01 : 0x00));

            list.AddRange(BitConverter.GetBytes(this.FaceVertexCount));

            list.AddRange(this.GetTextureBytes());

            return list.ToArray();
        }
        /// <summary>
        /// Name is not part of this layout and stays unchanged; SphereMode is not stored either and
        /// is rebuilt from the texture field.
        /// </summary>
        public void FromBytes(byte[] bytes, int startIndex)
        {
            int index = startIndex;

            this.Diffuse = new Color4(V4_BytesConvert.FromBytes(bytes, index));
            index += V4_BytesConvert.ByteCount;
            this.Shininess = BitConverter.ToSingle(bytes, index);
            index += 4;
            this.Specular = (new Color4(V3_BytesConvert.FromBytes(bytes, index))).ToColor3();
            index += V3_BytesConvert.ByteCount;
            this.Ambient = (new Color4(V3_BytesConvert.FromBytes(bytes, index))).ToColor3();
            index += V3_BytesConvert.ByteCount;

            this.ToonNo = (sbyte)bytes[index];
            index++;
            // Any non-zero byte counts as an edge; ToBytes only writes 0 or 1.
            this.Edge = bytes[index] > 0x00;
            index++;

            this.FaceVertexCount = BitConverter.ToUInt32(bytes, index);
            index += 4;

            byte[] tex = new byte[TextureNameBytes];
            Array.Copy(bytes, index, tex, 0, TextureNameBytes);
            this.SphereMode = PMD_Material.GetMultiTexture(BytesStringProc.GetString(tex, 0x00),
                ref this.TextureFileName, ref this.SphereFileName);
        }

        #endregion

        #region IPmxStreamIO メンバ

        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            this.Name = PmxStreamHelper.ReadString_v1(s);
            this.Diffuse = new Color4(V4_BytesConvert.FromStream(s));
            // In the stream layout, shininess is carried in the W component of the specular
            // vector; ToStreamEx packs it the same way.
            var spec = V4_BytesConvert.FromStream(s);
            this.Shininess = spec.W;
            this.Specular = new Color4(spec).ToColor3();
            this.Ambient = new Color4(V3_BytesConvert.FromStream(s)).ToColor3();
            this.ToonNo = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            this.Edge = s.ReadByte() > 0x00;

            var fdc = new byte[4];
            s.Read(fdc, 0, fdc.Length);
            this.FaceVertexCount = BitConverter.ToUInt32(fdc, 0);

            this.TextureFileName = PmxStreamHelper.ReadString_v1(s);
            this.SphereFileName = PmxStreamHelper.ReadString_v1(s);

            // Unlike FromBytes, this reads the mode as stored instead of deriving it from the file
            // names.
            this.SphereMode = (SphereModeType)s.ReadByte();
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxStreamHelper.WriteString_v1(s, this.Name);
            V4_BytesConvert.ToStream(s, this.Diffuse.ToVector4());
            var spec = new Vector4(new Color4(this.Specular).ToVector3(), this.Shininess);
            V4_BytesConvert.ToStream(s, spec);

            V3_BytesConvert.ToStream(s, new Color4(this.Ambient).ToVector3());
            PmxStreamHelper.WriteElement_Int32(s, this.ToonNo, 4, true);
            s.WriteByte((byte)(this.Edge ? 0x01 : 0x00));

            var fdc = BitConverter.GetBytes(FaceVertexCount);
            s.Write(fdc, 0, fdc.Length);

            PmxStreamHelper.WriteString_v1(s, this.TextureFileName);
            PmxStreamHelper.WriteString_v1(s, this.SphereFileName);
            s.WriteByte((byte)this.SphereMode);
        }

        #endregion

        #region INXName メンバ

        public string NXName
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        #endregion

        #region ICloneable メンバ

        object ICloneable.Clone()
        {
            return new PMD_Material(this);
        }

        public PMD_Material Clone()
        {
            return new PMD_Material(this);
        }

        #endregion

    }
}
