using System;
using System.Collections.Generic;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// X ファイルのメッシュとその材質・テクスチャ名
    /// </summary>
    internal class XModel : IDisposable
    {
        public Device Direct3DDevice { get; private set; }
        public Mesh Mesh { get; private set; }
        public Material[] Materials { get; private set; }
        public string[] TextureNames { get; private set; }

        /// <summary>
        /// Mesh を自分で解放するか（Create で渡されたものは呼び出し側の持ち物）
        /// </summary>
        private bool m_ownMesh;

        public XModel(Device device)
        {
            Direct3DDevice = device;
            Materials = new Material[0];
            TextureNames = new string[0];
        }

        /// <summary>
        /// 既存のメッシュを使う。メッシュは解放しない
        /// </summary>
        public void Create(Mesh mesh)
        {
            // The old mesh is released under the old ownership flag before SetMesh overwrites that
            // flag.
            ReleaseMesh();
            SetMesh(mesh, false);
        }

        /// <summary>
        /// メッシュを差し替える。新しいメッシュはこのモデルが解放する
        /// </summary>
        public void ChangeMesh(Mesh mesh)
        {
            ReleaseMesh();
            SetMesh(mesh, true);
        }

        protected void SetMesh(Mesh mesh, bool own)
        {
            Mesh = mesh;
            m_ownMesh = own;
            if (mesh == null)
            {
                Materials = new Material[0];
                TextureNames = new string[0];
                return;
            }
            // Materials and TextureNames are indexed by subset, so entry i goes with
            // Mesh.DrawSubset(i).
            SetMaterials(mesh.GetMaterials());
        }

        protected void SetMaterials(ExtendedMaterial[] ex)
        {
            if (ex == null)
                ex = new ExtendedMaterial[0];
            Materials = new Material[ex.Length];
            TextureNames = new string[ex.Length];
            for (int i = 0; i < ex.Length; i++)
            {
                Materials[i] = ex[i].MaterialD3D;
                // Only the file names from the X file are kept; no texture is loaded here.
                TextureNames[i] = ex[i].TextureFileName;
            }
        }

        /// <summary>
        /// X ファイルを読む（全てのメッシュを一つにまとめる）
        /// </summary>
        public virtual bool LoadXFile(string path)
        {
            // A bad file throws inside the try and returns false; the current mesh is replaced
            // only after a successful load.
            try
            {
                var mesh = Mesh.FromFile(Direct3DDevice, path, MeshFlags.Managed);
                if (mesh == null)
                    return false;
                ChangeMesh(mesh);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void DrawSubset()
        {
            if (Mesh == null)
                return;
            Device d = Direct3DDevice;
            // The loop runs over the materials, so the number of subsets drawn equals
            // Materials.Length.
            for (int i = 0; i < Materials.Length; i++)
            {
                d.Material = Materials[i];
                Mesh.DrawSubset(i);
            }
        }

        private void ReleaseMesh()
        {
            // A mesh passed to Create is only dropped here, never disposed.
            if (Mesh != null && m_ownMesh)
                Mesh.Dispose();
            Mesh = null;
            m_ownMesh = false;
        }

        public virtual void Dispose()
        {
            ReleaseMesh();
        }
    }

    /// <summary>
    /// フレーム（ボーン）とスキンのウェイトも読む X モデル
    /// </summary>
    internal class SkinXModel : XModel
    {
        public enum ModelModeType
        {
            /// <summary>ボーン無し（全メッシュをまとめたもの）</summary>
            X,
            /// <summary>スキンメッシュ（ボーンとウェイト付き）</summary>
            SkinX,
        }

        /// <summary>
        /// フレームと親フレーム（親が無ければ null）
        /// </summary>
        public class BoneFrame
        {
            public Frame Bone;
            public Frame Parent;
        }

        public struct VertexWeight
        {
            public int VertexIndex;
            public float Value;
        }

        /// <summary>
        /// ボーン（フレーム）が動かす頂点とその重み
        /// </summary>
        public class BoneWeight
        {
            public Frame Bone;
            public List<VertexWeight> WeightList = new List<VertexWeight>();
        }

        /// <summary>
        /// Gives LoadHierarchyFromX plain frames and containers; on destruction only each
        /// container's mesh is disposed, because frames hold nothing to free.
        /// </summary>
        private class Allocator : IAllocateHierarchy
        {
            public Frame CreateFrame(string name)
            {
                var f = new Frame();
                f.Name = name;
                return f;
            }
            public MeshContainer CreateMeshContainer(string name, MeshData meshData, ExtendedMaterial[] materials, EffectInstance[] effectInstances, int[] adjacency, SkinInfo skinInfo)
            {
                var mc = new MeshContainer();
                mc.Name = name;
                mc.MeshData = meshData;
                mc.SetMaterials(materials);
                mc.SkinInfo = skinInfo;
                return mc;
            }
            public void DestroyFrame(Frame frame)
            {
            }
            public void DestroyMeshContainer(MeshContainer container)
            {
                if (container.MeshData != null && container.MeshData.Mesh != null)
                    container.MeshData.Mesh.Dispose();
            }
        }

        public ModelModeType ModelMode { get; private set; }
        public Frame RootFrame { get; private set; }
        public List<BoneFrame> BoneFrameList { get; private set; }
        public List<BoneWeight> BoneWeightList { get; private set; }
        private Allocator m_allocator = new Allocator();

        public SkinXModel(Device device)
            : base(device)
        {
            ModelMode = ModelModeType.X;
        }

        /// <summary>
        /// フレーム階層を読む。メッシュが一つでスキン情報があればスキンメッシュとして、
        /// そうでなければ全メッシュをまとめた普通の X モデルとして読む
        /// </summary>
        public override bool LoadXFile(string path)
        {
            ReleaseHierarchy();
            ModelMode = ModelModeType.X;
            try
            {
                AnimationController ac;
                RootFrame = Frame.LoadHierarchyFromX(Direct3DDevice, path, MeshFlags.Managed, m_allocator, null, out ac);
            }
            catch (Exception)
            {
                // A failed hierarchy load leaves RootFrame null, which sends the call to the plain
                // load below.
                RootFrame = null;
            }

            MeshContainer skin = null;
            int containers = 0;
            var frames = new List<BoneFrame>();
            CollectFrames(RootFrame, null, frames, ref skin, ref containers);

            if (RootFrame == null || containers != 1 || skin == null || skin.SkinInfo == null || skin.SkinInfo.BoneCount <= 0)
            {
                // The hierarchy and its meshes are freed before base.LoadXFile reads the same file
                // again as a plain mesh.
                ReleaseHierarchy();
                return base.LoadXFile(path);
            }

            // The skinned mesh stays in its bind pose; the frames give the bones.
            var mesh = skin.MeshData.Mesh.Clone(Direct3DDevice, MeshFlags.Managed, skin.MeshData.Mesh.VertexFormat);
            ChangeMesh(mesh);
            // This replaces the materials ChangeMesh read from the clone with the list stored on
            // the container.
            SetMaterials(skin.GetMaterials());

            BoneFrameList = frames;
            BoneWeightList = new List<BoneWeight>();
            var byName = new Dictionary<string, Frame>();
            foreach (var f in frames)
            {
                // Only the first frame with a given name is used, and unnamed frames can never be
                // matched to a bone.
                if (f.Bone.Name != null && !byName.ContainsKey(f.Bone.Name))
                    byName.Add(f.Bone.Name, f.Bone);
            }
            var si = skin.SkinInfo;
            for (int b = 0; b < si.BoneCount; b++)
            {
                Frame bone;
                if (!byName.TryGetValue(si.GetBoneName(b), out bone))
                {
                    // A null entry keeps the BoneWeightList index equal to the SkinInfo bone
                    // index, so readers must skip nulls.
                    BoneWeightList.Add(null);
                    continue;
                }
                int n = si.GetBoneInfluenceCount(b);
                // The arrays are sized to the influence count; for example, a bone that moves 3
                // vertices gets arrays of length 3.
                var vs = new int[n];
                var ws = new float[n];
                si.GetBoneInfluence(b, vs, ws);
                var bw = new BoneWeight();
                bw.Bone = bone;
                for (int i = 0; i < n; i++)
                    bw.WeightList.Add(new VertexWeight { VertexIndex = vs[i], Value = ws[i] });
                BoneWeightList.Add(bw);
            }
            // The mode is set last, so an exception anywhere above leaves it at X.
            ModelMode = ModelModeType.SkinX;
            return true;
        }

        /// <summary>
        /// フレームを親が先になる順（深さ優先）に集め、メッシュコンテナを数える
        /// </summary>
        private static void CollectFrames(Frame f, Frame parent, List<BoneFrame> list, ref MeshContainer skin, ref int containers)
        {
            for (; f != null; f = f.Sibling)
            {
                // A parent is added before its children, so a forward walk through the list always
                // meets the parent first.
                list.Add(new BoneFrame { Bone = f, Parent = parent });
                for (var mc = f.MeshContainer; mc != null; mc = mc.NextMeshContainer)
                {
                    containers++;
                    // Only the first container is kept, but all of them are counted so the caller
                    // can reject files with more than one.
                    if (skin == null)
                        skin = mc;
                }
                CollectFrames(f.FirstChild, f, list, ref skin, ref containers);
            }
        }

        private void ReleaseHierarchy()
        {
            if (RootFrame != null)
            {
                Frame.DestroyHierarchy(RootFrame, m_allocator);
                RootFrame = null;
            }
            // The lists are cleared here as well, so after a plain load BoneFrameList and
            // BoneWeightList are null.
            BoneFrameList = null;
            BoneWeightList = null;
        }

        public override void Dispose()
        {
            ReleaseHierarchy();
            // The hierarchy is freed first, then the mesh this model owns.
            base.Dispose();
        }
    }
}
