using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SlimDX;

using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// A PMD model: the binary .pmd file (FromBytes/ToBytes), and the old stream layout that a
    /// "PMX " file of version 1.0 holds (the PMD_* stream members with an element format).
    /// SkinList holds the morphs without the file's base morph, with vertex indices into
    /// VertexList; the base morph is rebuilt on write.
    /// </summary>
    internal class MMD_Pmd : IPmxStreamIO, ICloneable
    {
        public const int ToonCount = 10;
        public const int NameEBytes = 20;
        public const int NodeNameEBytes = 50;

        /// <summary>
        /// The four-byte key written before a stream-format model.
        /// </summary>
        static readonly byte[] PmxKey = new byte[] { 0x50, 0x4d, 0x58, 0x20 };

        public PMD_Header Header { get; set; }
        public List<PMD_Vertex> VertexList { get; set; }
        public List<int> FaceList { get; set; }
        public List<PMD_Material> MaterialList { get; set; }
        public List<PMD_Bone> BoneList { get; set; }
        public List<PMD_IK> IKList { get; set; }
        public List<PMD_Skin> SkinList { get; set; }
        public PMD_FrameWindow FrameWindow { get; set; }
        public PMD_ToonName[] ToonNames { get; set; }
        public List<PMD_Body> BodyList { get; set; }
        public List<PMD_Joint> JointList { get; set; }

        /// <summary>
        /// Whether the English names are written (the extension block of the binary file).
        /// </summary>
        public bool EnglishFlag { get; set; }

        /// <summary>
        /// Set by the conversion when the model had more toon textures than the ten slots.
        /// </summary>
        public bool IsToonRejection { get; set; }

        public MMD_Pmd()
        {
            this.Header = new PMD_Header();
            this.VertexList = new List<PMD_Vertex>();
            this.FaceList = new List<int>();
            this.MaterialList = new List<PMD_Material>();
            this.BoneList = new List<PMD_Bone>();
            this.IKList = new List<PMD_IK>();
            this.SkinList = new List<PMD_Skin>();
            this.FrameWindow = new PMD_FrameWindow();
            this.ToonNames = new PMD_ToonName[ToonCount];
            this.BodyList = new List<PMD_Body>();
            this.JointList = new List<PMD_Joint>();
            // Clear fills the ten toon slots, so ToonNames never holds null after construction.
            this.Clear();
        }

        public MMD_Pmd(string path)
            : this()
        {
            this.FromFile(path);
        }

        public MMD_Pmd(MMD_Pmd pmd)
            : this()
        {
            this.FromPmd(pmd);
        }

        public void Clear()
        {
            this.Header.Clear();
            this.VertexList.Clear();
            this.FaceList.Clear();
            this.MaterialList.Clear();
            this.BoneList.Clear();
            this.IKList.Clear();
            this.SkinList.Clear();
            this.FrameWindow.Clear();
            for (int i = 0; i < ToonCount; i++)
            {
                this.ToonNames[i] = new PMD_ToonName(PMD_ToonName.GetDefaultToonName(i));
            }
            this.BodyList.Clear();
            this.JointList.Clear();
            this.EnglishFlag = false;
            this.IsToonRejection = false;
        }

        public void FromPmd(MMD_Pmd pmd)
        {
            this.Header = pmd.Header.Clone();
            // Each element is cloned, so the copy shares no list or item with the source.
            this.VertexList = pmd.VertexList.Select(v => v.Clone()).ToList();
            this.FaceList = new List<int>(pmd.FaceList);
            this.MaterialList = pmd.MaterialList.Select(m => m.Clone()).ToList();
            this.BoneList = pmd.BoneList.Select(b => b.Clone()).ToList();
            this.IKList = pmd.IKList.Select(k => k.Clone()).ToList();
            this.SkinList = pmd.SkinList.Select(s => s.Clone()).ToList();
            this.FrameWindow = pmd.FrameWindow.Clone();
            // This replaces the array instead of filling it, so the copy has as many toon names as
            // the source.
            this.ToonNames = pmd.ToonNames.Select(t => t.Clone()).ToArray();
            this.BodyList = pmd.BodyList.Select(b => b.Clone()).ToList();
            this.JointList = pmd.JointList.Select(j => j.Clone()).ToList();
            this.EnglishFlag = pmd.EnglishFlag;
            this.IsToonRejection = pmd.IsToonRejection;
        }

        public void FromFile(string path)
        {
            this.FromBytes(File.ReadAllBytes(path), 0);
        }

        public void ToFile(string path)
        {
            File.WriteAllBytes(path, this.ToBytes());
        }

        #region binary .pmd

        public void FromBytes(byte[] bytes, int startIndex)
        {
            // Clear also restores the default toon names, which stay when the file has no toon
            // block.
            this.Clear();
            int ix = startIndex;

            this.Header.FromBytes(bytes, ix);
            if (!this.Header.IsEnableHeader())
            {
                throw new InvalidDataException("not a PMD file");
            }
            ix += this.Header.ByteCount;

            int count = (int)BitConverter.ToUInt32(bytes, ix);
            ix += 4;
            for (int i = 0; i < count; i++)
            {
                PMD_Vertex v = new PMD_Vertex();
                v.FromBytes(bytes, ix);
                ix += v.ByteCount;
                this.VertexList.Add(v);
            }

            count = (int)BitConverter.ToUInt32(bytes, ix);
            ix += 4;
            for (int i = 0; i < count; i++)
            {
                this.FaceList.Add(BitConverter.ToUInt16(bytes, ix));
                ix += 2;
            }

            count = (int)BitConverter.ToUInt32(bytes, ix);
            ix += 4;
            for (int i = 0; i < count; i++)
            {
                PMD_Material m = new PMD_Material();
                m.FromBytes(bytes, ix);
                ix += m.ByteCount;
                this.MaterialList.Add(m);
            }

            // Bone, IK and morph counts take 2 bytes here, while the vertex, face and material
            // counts take 4.
            count = BitConverter.ToUInt16(bytes, ix);
            ix += 2;
            for (int i = 0; i < count; i++)
            {
                PMD_Bone b = new PMD_Bone();
                b.FromBytes(bytes, ix);
                ix += b.ByteCount;
                this.BoneList.Add(b);
            }

            count = BitConverter.ToUInt16(bytes, ix);
            ix += 2;
            for (int i = 0; i < count; i++)
            {
                PMD_IK ik = new PMD_IK();
                ik.FromBytes(bytes, ix);
                ix += ik.ByteCount;
                this.IKList.Add(ik);
            }

            count = BitConverter.ToUInt16(bytes, ix);
            ix += 2;
            // The file's morphs are held apart from SkinList until the base morph is turned into
            // vertex indices.
            List<PMD_Skin> skins = new List<PMD_Skin>(count);
            for (int i = 0; i < count; i++)
            {
                PMD_Skin sk = new PMD_Skin();
                sk.FromBytes(bytes, ix);
                ix += sk.ByteCount;
                skins.Add(sk);
            }

            // 表情枠 / ボーン枠名 / ボーン枠
            int frameStart = ix;
            // The frame window is skipped by hand to find where the English block starts, while
            // FrameWindow.FromBytes reads it again from frameStart. The morph-frame table has one
            // count byte and 2 bytes per entry, so 5 entries take 11 bytes.
            int exCount = bytes[ix];
            ix += 1 + 2 * exCount;
            int nameCount = bytes[ix];
            ix += 1 + PMD_FrameWindow.NodeName.UnitBytes * nameCount;
            // The bone-frame count field takes 4 bytes and each entry 3, so 10 entries advance 34
            // bytes.
            int b2nCount = BitConverter.ToUInt16(bytes, ix);
            ix += 4 + 3 * b2nCount;
            this.FrameWindow.FromBytes(bytes, frameStart);

            // 英名拡張
            if (ix < bytes.Length)
            {
                this.EnglishFlag = bytes[ix] != 0;
                ix++;
                if (this.EnglishFlag)
                {
                    this.Header.ModelNameE = GetString(bytes, ix, NameEBytes);
                    ix += NameEBytes;
                    this.Header.CommentE = GetString(bytes, ix, PMD_Header.CommentBytes);
                    ix += PMD_Header.CommentBytes;
                    for (int i = 0; i < this.BoneList.Count; i++)
                    {
                        this.BoneList[i].NameE = GetString(bytes, ix, NameEBytes);
                        ix += NameEBytes;
                    }
                    // The base morph has no English name.
                    for (int i = 1; i < skins.Count; i++)
                    {
                        skins[i].NameE = GetString(bytes, ix, NameEBytes);
                        ix += NameEBytes;
                    }
                    // This loops over nameCount from the file, not over NodeList, so the offset
                    // advances past every stored name even when NodeList holds fewer.
                    for (int i = 0; i < nameCount; i++)
                    {
                        if (i < this.FrameWindow.NodeList.Count)
                        {
                            this.FrameWindow.NodeList[i].NameE = GetString(bytes, ix, NodeNameEBytes);
                        }
                        ix += NodeNameEBytes;
                    }
                }
            }

            // toon
            if (ix + PMD_ToonName.UnitBytes * ToonCount <= bytes.Length)
            {
                for (int i = 0; i < ToonCount; i++)
                {
                    this.ToonNames[i].FromBytes(bytes, ix);
                    ix += PMD_ToonName.UnitBytes;
                }
            }

            // 物理
            if (ix + 4 <= bytes.Length)
            {
                count = (int)BitConverter.ToUInt32(bytes, ix);
                ix += 4;
                for (int i = 0; i < count; i++)
                {
                    PMD_Body body = new PMD_Body();
                    body.FromBytes(bytes, ix);
                    ix += body.ByteCount;
                    this.BodyList.Add(body);
                }
            }
            if (ix + 4 <= bytes.Length)
            {
                count = (int)BitConverter.ToUInt32(bytes, ix);
                ix += 4;
                for (int i = 0; i < count; i++)
                {
                    PMD_Joint joint = new PMD_Joint();
                    joint.FromBytes(bytes, ix);
                    ix += joint.ByteCount;
                    this.JointList.Add(joint);
                }
            }
            // Bodies are adjusted against the bones only when there are bones, and only after the
            // bone list has been read.
            if (this.BoneList.Count > 0)
            {
                for (int i = 0; i < this.BodyList.Count; i++)
                {
                    this.BodyList[i].NormalizePosition(this.BoneList);
                }
            }

            // This runs last because the English names above were set on the file's morphs while
            // they still sat at the same positions as the file's list. FromBaseSkin changes those
            // morphs' indices in place.
            this.SkinList = FromBaseSkin(skins);
        }

        public byte[] ToBytes()
        {
            List<byte> buf = new List<byte>();

            buf.AddRange(this.Header.ToBytes());

            buf.AddRange(BitConverter.GetBytes((uint)this.VertexList.Count));
            for (int i = 0; i < this.VertexList.Count; i++)
            {
                buf.AddRange(this.VertexList[i].ToBytes());
            }

            buf.AddRange(BitConverter.GetBytes((uint)this.FaceList.Count));
            for (int i = 0; i < this.FaceList.Count; i++)
            {
                // Each face index takes 2 bytes, so only values up to 65535 are kept as they are.
                buf.AddRange(BitConverter.GetBytes((ushort)this.FaceList[i]));
            }

            buf.AddRange(BitConverter.GetBytes((uint)this.MaterialList.Count));
            for (int i = 0; i < this.MaterialList.Count; i++)
            {
                buf.AddRange(this.MaterialList[i].ToBytes());
            }

            buf.AddRange(BitConverter.GetBytes((ushort)this.BoneList.Count));
            for (int i = 0; i < this.BoneList.Count; i++)
            {
                buf.AddRange(this.BoneList[i].ToBytes());
            }

            buf.AddRange(BitConverter.GetBytes((ushort)this.IKList.Count));
            for (int i = 0; i < this.IKList.Count; i++)
            {
                buf.AddRange(this.IKList[i].ToBytes());
            }

            // The written list has one more entry than SkinList, the base morph first, so the
            // English-name loop below starts at 1.
            List<PMD_Skin> skins = ToBaseSkin(this.SkinList, this.VertexList);
            buf.AddRange(BitConverter.GetBytes((ushort)skins.Count));
            for (int i = 0; i < skins.Count; i++)
            {
                buf.AddRange(skins[i].ToBytes());
            }

            buf.AddRange(this.FrameWindow.ToBytes());

            // The flag byte is always written, even when the block after it is empty.
            buf.Add((byte)(this.EnglishFlag ? 1 : 0));
            if (this.EnglishFlag)
            {
                buf.AddRange(SetString(this.Header.ModelNameE, NameEBytes));
                buf.AddRange(SetString(this.Header.CommentE, PMD_Header.CommentBytes));
                for (int i = 0; i < this.BoneList.Count; i++)
                {
                    buf.AddRange(SetString(this.BoneList[i].NameE, NameEBytes));
                }
                for (int i = 1; i < skins.Count; i++)
                {
                    buf.AddRange(SetString(skins[i].NameE, NameEBytes));
                }
                // As many as the frame name table holds (PMD_FrameWindow.ToBytes clamps it).
                int nodeCount = Math.Min(this.FrameWindow.NodeList.Count, PMD_FrameWindow.MaxNodeNameCount);
                for (int i = 0; i < nodeCount; i++)
                {
                    buf.AddRange(SetString(this.FrameWindow.NodeList[i].NameE, NodeNameEBytes));
                }
            }

            for (int i = 0; i < ToonCount; i++)
            {
                buf.AddRange(this.ToonNames[i].ToBytes());
            }

            buf.AddRange(BitConverter.GetBytes((uint)this.BodyList.Count));
            for (int i = 0; i < this.BodyList.Count; i++)
            {
                // This is called on the bodies this model holds, so writing also changes them.
                if (this.BoneList.Count > 0)
                {
                    this.BodyList[i].NormalizePositionFromBone(this.BoneList);
                }
                buf.AddRange(this.BodyList[i].ToBytes());
            }

            buf.AddRange(BitConverter.GetBytes((uint)this.JointList.Count));
            for (int i = 0; i < this.JointList.Count; i++)
            {
                buf.AddRange(this.JointList[i].ToBytes());
            }

            return buf.ToArray();
        }

        static string GetString(byte[] bytes, int ix, int length)
        {
            byte[] b = new byte[length];
            Array.Copy(bytes, ix, b, 0, length);
            // The name ends at the first 0x00 byte within the fixed length.
            return BytesStringProc.GetString(b, 0x00);
        }

        static byte[] SetString(string str, int length)
        {
            byte[] b = new byte[length];
            // The buffer is zero-filled, so a short name is padded with 0x00 up to the fixed
            // length.
            BytesStringProc.SetString(b, str, 0x00, 0x00);
            return b;
        }

        /// <summary>
        /// The file's first morph (category 0) is the base: it lists the vertices the morphs move
        /// with their positions, and the other morphs index into it. This gives the other morphs
        /// with their indices turned into vertex indices.
        /// </summary>
        static List<PMD_Skin> FromBaseSkin(List<PMD_Skin> skins)
        {
            List<PMD_Skin> list = new List<PMD_Skin>();
            if (skins.Count <= 0)
            {
                return list;
            }
            PMD_Skin baseSkin = skins[0];
            for (int i = 1; i < skins.Count; i++)
            {
                PMD_Skin sk = skins[i];
                for (int v = 0; v < sk.VertexList.Count; v++)
                {
                    int bi = sk.VertexList[v].Index;
                    // A base index outside the base morph becomes vertex 0.
                    sk.VertexList[v].Index = (0 <= bi && bi < baseSkin.VertexList.Count) ? baseSkin.VertexList[bi].Index : 0;
                }
                list.Add(sk);
            }
            return list;
        }

        /// <summary>
        /// Inverse of FromBaseSkin: a base morph of every vertex the morphs use (in vertex order)
        /// comes first, and the morphs get indices into it. No morphs give no base either.
        /// </summary>
        static List<PMD_Skin> ToBaseSkin(List<PMD_Skin> skinList, List<PMD_Vertex> vertexList)
        {
            List<PMD_Skin> list = new List<PMD_Skin>();
            if (skinList.Count <= 0)
            {
                return list;
            }
            SortedSet<int> used = new SortedSet<int>();
            for (int i = 0; i < skinList.Count; i++)
            {
                for (int v = 0; v < skinList[i].VertexList.Count; v++)
                {
                    used.Add(skinList[i].VertexList[v].Index);
                }
            }
            PMD_Skin baseSkin = new PMD_Skin();
            baseSkin.Name = "base";
            baseSkin.NameE = "base";
            baseSkin.Category = 0;
            Dictionary<int, int> table = new Dictionary<int, int>(used.Count);
            foreach (int vi in used)
            {
                table.Add(vi, baseSkin.VertexList.Count);
                // A vertex index outside VertexList gets a zero position.
                Vector3 pos = (0 <= vi && vi < vertexList.Count) ? vertexList[vi].Position : Vector3.Zero;
                baseSkin.VertexList.Add(new PMD_Skin.SkinVertex(vi, pos));
            }
            list.Add(baseSkin);
            for (int i = 0; i < skinList.Count; i++)
            {
                // Cloned so SkinList keeps vertex indices after the write.
                PMD_Skin sk = skinList[i].Clone();
                for (int v = 0; v < sk.VertexList.Count; v++)
                {
                    // Every index is in the table, because the table was built from these same
                    // morphs. If morphs use vertices 7, 3 and 7, the base lists 3 then 7, and 7
                    // becomes 1.
                    sk.VertexList[v].Index = table[sk.VertexList[v].Index];
                }
                list.Add(sk);
            }
            return list;
        }

        #endregion

        #region stream (PMX 1.0)

        /// <summary>
        /// A stream starting with "Pmd" is read as a binary .pmd; otherwise the "PMX " key is
        /// followed by the header (version 1.0, names), the element format and the lists.
        /// </summary>
        public void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            long start = s.Position;
            byte[] key = PmxStreamHelper.ReadBytes(s, 3);
            if (key[0] == 'P' && key[1] == 'm' && key[2] == 'd')
            {
                // The stream is rewound to the first key byte so that FromBytes sees the whole
                // header, and everything from there to the end of the stream is copied.
                s.Position = start;
                using (MemoryStream ms = new MemoryStream())
                {
                    s.CopyTo(ms);
                    this.FromBytes(ms.ToArray(), 0);
                }
                return;
            }

            this.Clear();
            // Only 3 key bytes were read above, so the position is set past the full 4-byte key.
            s.Position = start + PmxKey.Length;
            this.Header.FromStreamEx(s, null);
            // The element format depends on the header version, so the header must be read before
            // the format.
            PmxElementFormat ef = new PmxElementFormat(this.Header.Version);
            ef.FromStreamEx(s, null);
            this.EnglishFlag = PmxStreamHelper.ReadElement_Bool(s);

            ReadList(s, ef, this.VertexList);
            // List counts are always 4-byte signed values, while face indices use the unsigned
            // vertex index size.
            int count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            for (int i = 0; i < count; i++)
            {
                this.FaceList.Add(PmxStreamHelper.ReadElement_Int32(s, ef.VertexSize, false));
            }
            ReadList(s, ef, this.MaterialList);
            ReadList(s, ef, this.BoneList);
            ReadList(s, ef, this.IKList);
            // The stream keeps the morphs as they are held, with vertex indices and no base morph.
            ReadList(s, ef, this.SkinList);
            this.FrameWindow.FromStreamEx(s, ef);
            for (int i = 0; i < ToonCount; i++)
            {
                this.ToonNames[i].FromStreamEx(s, ef);
            }
            ReadList(s, ef, this.BodyList);
            ReadList(s, ef, this.JointList);
            // Bodies are adjusted against the bones only when there are bones, using the same call
            // as ToBytes.
            if (this.BoneList.Count > 0)
            {
                for (int i = 0; i < this.BodyList.Count; i++)
                {
                    this.BodyList[i].NormalizePositionFromBone(this.BoneList);
                }
            }
        }

        public void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxElementFormat ef = new PmxElementFormat(this.Header.Version);
            // The vertex index size is unsigned and the others are signed, and each is chosen from
            // its list's count so that the largest index fits. The faces below are written with
            // this unsigned size.
            ef.VertexSize = PmxElementFormat.GetUnsignedBufSize(this.VertexList.Count);
            ef.MaterialSize = PmxElementFormat.GetSignedBufSize(this.MaterialList.Count);
            ef.BoneSize = PmxElementFormat.GetSignedBufSize(this.BoneList.Count);
            ef.MorphSize = PmxElementFormat.GetSignedBufSize(this.SkinList.Count);
            ef.BodySize = PmxElementFormat.GetSignedBufSize(this.BodyList.Count);

            // This must stay in the same order as FromStreamEx: key, header, element format,
            // English flag, then the lists.
            s.Write(PmxKey, 0, PmxKey.Length);
            this.Header.ToStreamEx(s, null);
            ef.ToStreamEx(s, null);
            PmxStreamHelper.WriteElement_Bool(s, this.EnglishFlag);

            WriteList(s, ef, this.VertexList);
            PmxStreamHelper.WriteElement_Int32(s, this.FaceList.Count, 4, true);
            for (int i = 0; i < this.FaceList.Count; i++)
            {
                PmxStreamHelper.WriteElement_Int32(s, this.FaceList[i], ef.VertexSize, false);
            }
            WriteList(s, ef, this.MaterialList);
            WriteList(s, ef, this.BoneList);
            WriteList(s, ef, this.IKList);
            WriteList(s, ef, this.SkinList);
            this.FrameWindow.ToStreamEx(s, ef);
            for (int i = 0; i < ToonCount; i++)
            {
                this.ToonNames[i].ToStreamEx(s, ef);
            }
            WriteList(s, ef, this.BodyList);
            WriteList(s, ef, this.JointList);
        }

        static void ReadList<T>(Stream s, PmxElementFormat f, List<T> list) where T : IPmxStreamIO, new()
        {
            int count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            list.Clear();
            for (int i = 0; i < count; i++)
            {
                T item = new T();
                item.FromStreamEx(s, f);
                list.Add(item);
            }
        }

        static void WriteList<T>(Stream s, PmxElementFormat f, List<T> list) where T : IPmxStreamIO
        {
            PmxStreamHelper.WriteElement_Int32(s, list.Count, 4, true);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].ToStreamEx(s, f);
            }
        }

        #endregion

        object ICloneable.Clone()
        {
            return new MMD_Pmd(this);
        }

        public MMD_Pmd Clone()
        {
            return new MMD_Pmd(this);
        }
    }
}
