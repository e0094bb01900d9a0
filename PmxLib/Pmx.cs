using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SlimDX;

namespace PmxLib
{
    /// <summary>
    /// The model: header, model info and the element lists, read from and written to a PMX 2.0 or
    /// 2.1 stream. FaceList holds three vertex indices per triangle, material by material.
    /// </summary>
    internal class Pmx : IPmxStreamIO, ICloneable
    {
        /// <summary>
        /// When set, a save writes as many additional UVs as the vertices use (the highest
        /// non-zero slot); otherwise the header's count is kept.
        /// </summary>
        public static bool AutoSelect_UVACount = true;

        public const string RootNodeName = "Root";
        public const string ExpNodeName = "表情";

        public PmxHeader Header { get; set; }
        public PmxModelInfo ModelInfo { get; set; }
        public List<PmxVertex> VertexList { get; set; }
        public List<int> FaceList { get; set; }
        public List<PmxMaterial> MaterialList { get; set; }
        public List<PmxBone> BoneList { get; set; }
        public List<PmxMorph> MorphList { get; set; }
        public List<PmxNode> NodeList { get; set; }
        public List<PmxBody> BodyList { get; set; }
        public List<PmxJoint> JointList { get; set; }
        public List<PmxSoftBody> SoftBodyList { get; set; }

        public string FilePath { get; set; }

        /// <summary>
        /// The version ToFile writes (ToStreamEx, used for copies in memory, always keeps
        /// everything: Auto).
        /// </summary>
        public PmxSaveVersion SaveVersion { get; set; }

        /// <summary>
        /// The first system display frame (Root).
        /// </summary>
        public PmxNode RootNode
        {
            get { return this.GetSystemNode(0); }
        }

        /// <summary>
        /// The second system display frame, the expression frame.
        /// </summary>
        public PmxNode ExpNode
        {
            get { return this.GetSystemNode(1); }
        }

        private PmxNode GetSystemNode(int n)
        {
            int count = 0;
            for (int i = 0; i < this.NodeList.Count; i++)
            {
                if (this.NodeList[i].SystemNode)
                {
                    if (count == n)
                    {
                        return this.NodeList[i];
                    }
                    count++;
                }
            }
            return null;
        }

        public Pmx()
        {
            this.Header = new PmxHeader(2.1f);
            this.ModelInfo = new PmxModelInfo();
            this.VertexList = new List<PmxVertex>();
            this.FaceList = new List<int>();
            this.MaterialList = new List<PmxMaterial>();
            this.BoneList = new List<PmxBone>();
            this.MorphList = new List<PmxMorph>();
            this.NodeList = new List<PmxNode>();
            this.BodyList = new List<PmxBody>();
            this.JointList = new List<PmxJoint>();
            this.SoftBodyList = new List<PmxSoftBody>();
            this.FilePath = "";
            this.SaveVersion = PmxSaveVersion.Auto;
            // Not the virtual Clear: a derived class's override would run before its own
            // constructor.
            this.ClearPmx();
        }

        public Pmx(Pmx pmx)
            : this()
        {
            this.FromPmx(pmx);
        }

        public Pmx(string path)
            : this()
        {
            this.FromFile(path);
        }

        /// <summary>
        /// Empties the model. The display frames start as the two system frames, Root and the
        /// expression frame.
        /// </summary>
        public virtual void Clear()
        {
            this.ClearPmx();
        }

        private void ClearPmx()
        {
            this.Header = new PmxHeader(2.1f);
            this.ModelInfo.Clear();
            this.VertexList.Clear();
            this.FaceList.Clear();
            this.MaterialList.Clear();
            this.BoneList.Clear();
            this.MorphList.Clear();
            this.NodeList.Clear();
            this.BodyList.Clear();
            this.JointList.Clear();
            this.SoftBodyList.Clear();
            this.NodeList.Add(new PmxNode() { Name = RootNodeName, NameE = "Root", SystemNode = true });
            this.NodeList.Add(new PmxNode() { Name = ExpNodeName, NameE = "Exp", SystemNode = true });
        }

        /// <summary>
        /// Deep copy. Per-material face lists are carried over onto the copied vertices.
        /// </summary>
        public void FromPmx(Pmx pmx)
        {
            this.Header = new PmxHeader(pmx.Header);
            this.ModelInfo = new PmxModelInfo(pmx.ModelInfo);
            this.FilePath = pmx.FilePath;
            this.SaveVersion = pmx.SaveVersion;

            this.VertexList = pmx.VertexList.Select(v => v.Clone()).ToList();
            this.FaceList = new List<int>(pmx.FaceList);
            this.MaterialList = pmx.MaterialList.Select(m => m.Clone()).ToList();
            this.BoneList = pmx.BoneList.Select(b => b.Clone()).ToList();
            this.MorphList = pmx.MorphList.Select(m => m.Clone()).ToList();
            this.NodeList = pmx.NodeList.Select(n => n.Clone()).ToList();
            this.BodyList = pmx.BodyList.Select(b => b.Clone()).ToList();
            this.JointList = pmx.JointList.Select(j => j.Clone()).ToList();
            this.SoftBodyList = pmx.SoftBodyList.Select(s => s.Clone()).ToList();

            Dictionary<PmxVertex, int> vxTable = null;
            for (int i = 0; i < this.MaterialList.Count; i++)
            {
                List<PmxFace> faces = this.MaterialList[i].FaceList;
                if (faces == null)
                {
                    continue;
                }
                if (vxTable == null)
                {
                    vxTable = CP.ListToTable(pmx.VertexList);
                }
                Func<PmxVertex, PmxVertex> map = (v) => (v != null && vxTable.ContainsKey(v)) ? this.VertexList[vxTable[v]] : v;
                List<PmxFace> newFaces = new List<PmxFace>(faces.Count);
                for (int f = 0; f < faces.Count; f++)
                {
                    newFaces.Add(new PmxFace(map(faces[f].V0), map(faces[f].V1), map(faces[f].V2)));
                }
                this.MaterialList[i].FaceList = newFaces;
            }
        }

        /// <summary>
        /// A new model: empty (see Clear) but for one translatable center bone with no parent, the
        /// Root frame's only item, so that bone 0 is there for vertices and imports.
        /// </summary>
        public void Initialize()
        {
            this.Clear();
            PmxBone bone = new PmxBone();
            bone.Name = "センター";
            bone.NameE = "center";
            bone.SetFlag(PmxBone.BoneFlags.Translation, true);
            this.BoneList.Add(bone);
            this.RootNode.ElementList.Add(PmxNode.NodeElement.BoneElement(0));
        }

        /// <summary>
        /// Puts the two system display frames first: Root at 0 and the expression frame at 1
        /// (inserted when missing); no other frame is a system frame.
        /// </summary>
        public void UpdateSystemNode()
        {
            if (this.NodeList.Count <= 0 || !this.NodeList[0].SystemNode)
            {
                this.NodeList.Insert(0, new PmxNode() { Name = RootNodeName, NameE = "Root", SystemNode = true });
            }
            if (this.NodeList.Count <= 1 || !this.NodeList[1].SystemNode)
            {
                this.NodeList.Insert(1, new PmxNode() { Name = ExpNodeName, NameE = "Exp", SystemNode = true });
            }
            for (int i = 2; i < this.NodeList.Count; i++)
            {
                this.NodeList[i].SystemNode = false;
            }
        }

        /// <summary>
        /// Sets the SDEF center C of every SDEF vertex from the bone positions: the point of the
        /// line through its two bones that is nearest to the vertex. A vertex whose bones are
        /// missing is left as it is; two bones at one place give that place.
        /// </summary>
        public void NormalizeVertex_SDEF_C0()
        {
            for (int i = 0; i < this.VertexList.Count; i++)
            {
                PmxVertex v = this.VertexList[i];
                if (v.Deform != PmxVertex.DeformType.SDEF)
                {
                    continue;
                }
                PmxBone b0 = CP.SafeGet(this.BoneList, v.Weight[0].Bone);
                PmxBone b1 = CP.SafeGet(this.BoneList, v.Weight[1].Bone);
                if (b0 == null || b1 == null)
                {
                    continue;
                }
                Vector3 d = b1.Position - b0.Position;
                float len2 = d.LengthSquared();
                if (len2 <= 0f)
                {
                    v.C0 = b0.Position;
                    continue;
                }
                float t = Vector3.Dot(v.Position - b0.Position, d) / len2;
                v.C0 = b0.Position + d * t;
            }
        }

        public IEnumerable<PmxMorph> EnumMorph()
        {
            for (int i = 0; i < this.MorphList.Count; i++)
            {
                yield return this.MorphList[i];
            }
        }

        /// <summary>
        /// 余計なテクスチャ名を消す: a sphere name with the sphere off and the old format's "no
        /// toon" name (toon0.bmp) are cleared, and blank names become empty.
        /// </summary>
        public void ClearMaterialNames()
        {
            for (int i = 0; i < this.MaterialList.Count; i++)
            {
                PmxMaterial m = this.MaterialList[i];
                if (m.Tex != null && m.Tex.Trim().Length == 0)
                {
                    m.Tex = "";
                }
                if (m.SphereMode == PmxMaterial.SphereModeType.None || (m.Sphere != null && m.Sphere.Trim().Length == 0))
                {
                    m.Sphere = "";
                }
                if (m.Toon != null && (m.Toon.Trim().Length == 0 || string.Compare(m.Toon, "toon0.bmp", StringComparison.OrdinalIgnoreCase) == 0))
                {
                    m.Toon = "";
                }
            }
        }

        /// <summary>
        /// Marks each bone's part in the IK chains: IK bones, their targets and their links.
        /// </summary>
        public void UpdateBoneIKKind()
        {
            for (int i = 0; i < this.BoneList.Count; i++)
            {
                this.BoneList[i].IKKind = PmxBone.IKKindType.None;
            }
            for (int i = 0; i < this.BoneList.Count; i++)
            {
                PmxBone bone = this.BoneList[i];
                if (!bone.GetFlag(PmxBone.BoneFlags.IK))
                {
                    continue;
                }
                bone.IKKind = PmxBone.IKKindType.IK;
                PmxBone target = CP.SafeGet(this.BoneList, bone.IK.Target);
                if (target != null && target.IKKind == PmxBone.IKKindType.None)
                {
                    target.IKKind = PmxBone.IKKindType.Target;
                }
                for (int l = 0; l < bone.IK.LinkList.Count; l++)
                {
                    PmxBone link = CP.SafeGet(this.BoneList, bone.IK.LinkList[l].Bone);
                    if (link != null && link.IKKind == PmxBone.IKKindType.None)
                    {
                        link.IKKind = PmxBone.IKKindType.Link;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the index sizes of f (the header's format when null) from the list counts and
        /// the texture table (built from the materials when null).
        /// </summary>
        public void UpdateElementFormatSize(PmxElementFormat f, PmxTextureTable tx)
        {
            if (f == null)
            {
                f = this.Header.ElementFormat;
            }
            if (tx == null)
            {
                tx = new PmxTextureTable();
                tx.AddMaterialTextures(this.MaterialList);
            }
            f.VertexSize = PmxElementFormat.GetUnsignedBufSize(this.VertexList.Count);
            f.TexSize = PmxElementFormat.GetSignedBufSize(tx.Names.Count);
            f.MaterialSize = PmxElementFormat.GetSignedBufSize(this.MaterialList.Count);
            f.BoneSize = PmxElementFormat.GetSignedBufSize(this.BoneList.Count);
            f.MorphSize = PmxElementFormat.GetSignedBufSize(this.MorphList.Count);
            f.BodySize = PmxElementFormat.GetSignedBufSize(this.BodyList.Count);
        }

        /// <summary>
        /// True when the model holds something only 2.1 can store: QDEF weights, flip or impulse
        /// morphs, joints other than the spring 6DOF, soft bodies, or the 2.1 material flags.
        /// </summary>
        public bool IsNeedVer21()
        {
            if (this.SoftBodyList.Count > 0)
            {
                return true;
            }
            for (int i = 0; i < this.VertexList.Count; i++)
            {
                if (this.VertexList[i].Deform == PmxVertex.DeformType.QDEF)
                {
                    return true;
                }
            }
            for (int i = 0; i < this.MorphList.Count; i++)
            {
                if (this.MorphList[i].IsFlip || this.MorphList[i].IsImpulse)
                {
                    return true;
                }
            }
            for (int i = 0; i < this.JointList.Count; i++)
            {
                if (this.JointList[i].Kind != PmxJoint.JointKind.Spring6DOF)
                {
                    return true;
                }
            }
            const PmxMaterial.MaterialFlags flags21 = PmxMaterial.MaterialFlags.VertexColor | PmxMaterial.MaterialFlags.PointDraw | PmxMaterial.MaterialFlags.LineDraw;
            for (int i = 0; i < this.MaterialList.Count; i++)
            {
                if ((this.MaterialList[i].Flags & flags21) != 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The highest additional UV slot (1 to 4) that is non-zero on any vertex, 0 for none.
        /// </summary>
        public int GetUsedUVACount()
        {
            int count = 0;
            for (int i = 0; i < this.VertexList.Count; i++)
            {
                Vector4[] uva = this.VertexList[i].UVA;
                for (int u = uva.Length - 1; u >= count; u--)
                {
                    if (uva[u] != Vector4.Zero)
                    {
                        count = u + 1;
                        break;
                    }
                }
                if (count >= PmxVertex.MaxUVACount)
                {
                    break;
                }
            }
            return count;
        }

        public bool FromFile(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (MemoryStream ms = new MemoryStream())
            {
                fs.CopyTo(ms);
                ms.Position = 0;
                this.FromStreamEx(ms, null);
            }
            this.FilePath = path;
            return true;
        }

        public bool ToFile(string path)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                this.ToStreamEx_Version(ms, this.SaveVersion);
                File.WriteAllBytes(path, ms.ToArray());
            }
            return true;
        }

        private static void ReadList<T>(Stream s, PmxElementFormat f, List<T> list) where T : IPmxStreamIO, new()
        {
            int count = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            list.Clear();
            list.Capacity = Math.Max(0, Math.Min(count, (int)Math.Min(int.MaxValue, s.Length - s.Position)));
            for (int i = 0; i < count; i++)
            {
                T item = new T();
                item.FromStreamEx(s, f);
                list.Add(item);
            }
        }

        private static void WriteList<T>(Stream s, PmxElementFormat f, List<T> list) where T : IPmxStreamIO
        {
            PmxStreamHelper.WriteElement_Int32(s, list.Count, 4, true);
            for (int i = 0; i < list.Count; i++)
            {
                list[i].ToStreamEx(s, f);
            }
        }

        public virtual void FromStreamEx(Stream s, PmxElementFormat f = null)
        {
            PmxHeader header = new PmxHeader(2.1f);
            header.FromStreamEx(s, null);
            if (header.Ver < 2.0f)
            {
                throw new InvalidDataException("not a PMX 2.0/2.1 stream");
            }
            PmxElementFormat ef = header.ElementFormat;

            PmxModelInfo info = new PmxModelInfo();
            info.FromStreamEx(s, ef);

            List<PmxVertex> vertexList = new List<PmxVertex>();
            ReadList(s, ef, vertexList);

            int faceCount = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            List<int> faceList = new List<int>(Math.Max(0, Math.Min(faceCount, (int)Math.Min(int.MaxValue, s.Length - s.Position))));
            for (int i = 0; i < faceCount; i++)
            {
                faceList.Add(PmxStreamHelper.ReadElement_Int32(s, ef.VertexSize, false));
            }

            PmxTextureTable tx = new PmxTextureTable();
            tx.FromStreamEx(s, ef);

            int materialCount = PmxStreamHelper.ReadElement_Int32(s, 4, true);
            List<PmxMaterial> materialList = new List<PmxMaterial>();
            for (int i = 0; i < materialCount; i++)
            {
                PmxMaterial m = new PmxMaterial();
                m.FromStreamEx_TexTable(s, tx, ef);
                materialList.Add(m);
            }

            List<PmxBone> boneList = new List<PmxBone>();
            ReadList(s, ef, boneList);
            List<PmxMorph> morphList = new List<PmxMorph>();
            ReadList(s, ef, morphList);
            List<PmxNode> nodeList = new List<PmxNode>();
            ReadList(s, ef, nodeList);
            List<PmxBody> bodyList = new List<PmxBody>();
            ReadList(s, ef, bodyList);
            List<PmxJoint> jointList = new List<PmxJoint>();
            ReadList(s, ef, jointList);
            List<PmxSoftBody> softBodyList = new List<PmxSoftBody>();
            if (header.Ver >= 2.1f)
            {
                ReadList(s, ef, softBodyList);
            }

            this.Header = header;
            this.ModelInfo = info;
            this.VertexList = vertexList;
            this.FaceList = faceList;
            this.MaterialList = materialList;
            this.BoneList = boneList;
            this.MorphList = morphList;
            this.NodeList = nodeList;
            this.BodyList = bodyList;
            this.JointList = jointList;
            this.SoftBodyList = softBodyList;
            // RootNode and ExpNode are expected to exist; a stream without the two system frames
            // gets them.
            this.UpdateSystemNode();
        }

        /// <summary>
        /// Writes PMX, 2.1 only when the model needs it.
        /// </summary>
        public virtual void ToStreamEx(Stream s, PmxElementFormat f = null)
        {
            this.ToStreamEx_Version(s, PmxSaveVersion.Auto);
        }

        /// <summary>
        /// Writes PMX in the given version (Auto: 2.1 only when needed). A 2.0 stream
        /// cannot hold some 2.1 items: QDEF is written as BDEF4, joints as spring 6DOF, flip
        /// morphs as group morphs (same layout) and impulse morphs as empty group morphs, so
        /// every index stays valid; soft bodies and the 2.1 material flags are left out.
        /// </summary>
        public void ToStreamEx_Version(Stream s, PmxSaveVersion version)
        {
            float ver;
            switch (version)
            {
                case PmxSaveVersion.Ver2_0: ver = 2.0f; break;
                case PmxSaveVersion.Ver2_1: ver = 2.1f; break;
                default: ver = this.IsNeedVer21() ? 2.1f : 2.0f; break;
            }

            PmxTextureTable tx = new PmxTextureTable();
            tx.AddMaterialTextures(this.MaterialList);

            PmxHeader header = new PmxHeader(this.Header);
            header.Ver = ver;
            PmxElementFormat ef = header.ElementFormat;
            ef.Ver = ver;
            this.UpdateElementFormatSize(ef, tx);
            if (AutoSelect_UVACount)
            {
                ef.UVACount = this.GetUsedUVACount();
            }
            ef.UVACount = Math.Max(0, Math.Min(PmxVertex.MaxUVACount, ef.UVACount));

            header.ToStreamEx(s, null);
            this.ModelInfo.ToStreamEx(s, ef);

            WriteList(s, ef, this.VertexList);

            PmxStreamHelper.WriteElement_Int32(s, this.FaceList.Count, 4, true);
            for (int i = 0; i < this.FaceList.Count; i++)
            {
                PmxStreamHelper.WriteElement_Int32(s, this.FaceList[i], ef.VertexSize, false);
            }

            tx.ToStreamEx(s, ef);

            PmxStreamHelper.WriteElement_Int32(s, this.MaterialList.Count, 4, true);
            for (int i = 0; i < this.MaterialList.Count; i++)
            {
                this.MaterialList[i].ToStreamEx_TexTable(s, tx, ef);
            }

            WriteList(s, ef, this.BoneList);

            PmxStreamHelper.WriteElement_Int32(s, this.MorphList.Count, 4, true);
            for (int i = 0; i < this.MorphList.Count; i++)
            {
                PmxMorph m = this.MorphList[i];
                if (ver < 2.1f && (m.IsFlip || m.IsImpulse))
                {
                    PmxMorph g = new PmxMorph(m);
                    g.Kind = PmxMorph.OffsetKind.Group;
                    if (m.IsImpulse)
                    {
                        g.OffsetList.Clear();
                    }
                    m = g;
                }
                m.ToStreamEx(s, ef);
            }

            WriteList(s, ef, this.NodeList);
            WriteList(s, ef, this.BodyList);
            WriteList(s, ef, this.JointList);
            if (ver >= 2.1f)
            {
                WriteList(s, ef, this.SoftBodyList);
            }
        }

        object ICloneable.Clone()
        {
            return new Pmx(this);
        }

        public Pmx Clone()
        {
            return new Pmx(this);
        }
    }
}
