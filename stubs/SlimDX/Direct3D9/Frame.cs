// Stands in for SlimDX.Direct3D9's frame hierarchy (Frame, MeshContainer, SkinInfo and the allocation
// interface; SlimDX, the managed DirectX wrapper, can't be had here): a text .x file's frames with their
// transforms, each Mesh in its own frame's space with its materials and its SkinWeights (one bone per
// SkinWeights object, its vertices numbered as in the loaded mesh). Animations are not read.
using System;
using System.Collections.Generic;

namespace SlimDX.Direct3D9
{
    public interface IAllocateHierarchy
    {
        Frame CreateFrame(string name);

        MeshContainer CreateMeshContainer(string name, MeshData meshData, ExtendedMaterial[] materials, EffectInstance[] effectInstances, int[] adjacency, SkinInfo skinInfo);

        void DestroyFrame(Frame frame);

        void DestroyMeshContainer(MeshContainer container);
    }

    public interface ILoadUserData
    {
    }

    public class AnimationController
    {
    }

    public struct EffectInstance
    {
    }

    public class MeshData
    {
        internal MeshData(Mesh mesh)
        {
            Mesh = mesh;
        }

        public Mesh Mesh { get; private set; }
    }

    public class Frame
    {
        public Frame()
        {
            TransformationMatrix = Matrix.Identity;
        }

        public string Name { get; set; }

        public Matrix TransformationMatrix { get; set; }

        public MeshContainer MeshContainer { get; set; }

        public Frame Sibling { get; set; }

        public Frame FirstChild { get; set; }

        // The first top-level frame (the others are its siblings); a mesh outside any frame gets a frame
        // of its own. animationController is always null.
        public static Frame LoadHierarchyFromX(Device device, string fileName, MeshFlags options, IAllocateHierarchy allocator, ILoadUserData userDataLoader, out AnimationController animationController)
        {
            animationController = null;
            // userDataLoader is never called; D3DX hands it the file's user-defined data objects.
            return Mesh.LoadHierarchy(device, fileName, options, allocator);
        }

        public static void DestroyHierarchy(Frame root, IAllocateHierarchy allocator)
        {
            for (Frame f = root; f != null; f = f.Sibling)
            {
                if (f.FirstChild != null)
                {
                    DestroyHierarchy(f.FirstChild, allocator);
                }
                for (MeshContainer mc = f.MeshContainer; mc != null; mc = mc.NextMeshContainer)
                {
                    allocator.DestroyMeshContainer(mc);
                }
                allocator.DestroyFrame(f);
            }
        }
    }

    public class MeshContainer
    {
        private ExtendedMaterial[] m_materials = new ExtendedMaterial[0];

        public string Name { get; set; }

        public MeshData MeshData { get; set; }

        public SkinInfo SkinInfo { get; set; }

        public MeshContainer NextMeshContainer { get; set; }

        public ExtendedMaterial[] GetMaterials()
        {
            return (ExtendedMaterial[])m_materials.Clone();
        }

        public void SetMaterials(ExtendedMaterial[] materials)
        {
            m_materials = materials == null ? new ExtendedMaterial[0] : (ExtendedMaterial[])materials.Clone();
        }
    }

    // Which vertices each bone moves, and how much.
    public class SkinInfo
    {
        private readonly List<string> m_names = new List<string>();
        private readonly List<int[]> m_vertices = new List<int[]>();
        private readonly List<float[]> m_weights = new List<float[]>();

        internal void AddBone(string name, int[] vertices, float[] weights)
        {
            m_names.Add(name);
            m_vertices.Add(vertices);
            m_weights.Add(weights);
        }

        public int BoneCount
        {
            get { return m_names.Count; }
        }

        public string GetBoneName(int bone)
        {
            return m_names[bone];
        }

        public int GetBoneInfluenceCount(int bone)
        {
            return m_vertices[bone].Length;
        }

        public Result GetBoneInfluence(int bone, int[] vertices, float[] weights)
        {
            Array.Copy(m_vertices[bone], vertices, m_vertices[bone].Length);
            Array.Copy(m_weights[bone], weights, m_weights[bone].Length);
            return new Result(0);
        }
    }

    public partial class Mesh
    {
        internal static Frame LoadHierarchy(Device device, string fileName, MeshFlags options, IAllocateHierarchy allocator)
        {
            List<XFileData> objects = XFileReader.Read(fileName);
            Dictionary<string, XFileData> named = new Dictionary<string, XFileData>();
            foreach (XFileData o in objects)
            {
                if (o.Name != null && !named.ContainsKey(o.Name))
                {
                    named.Add(o.Name, o);
                }
            }
            Frame first = null;
            Frame last = null;
            foreach (XFileData o in objects)
            {
                Frame frame = null;
                if (o.Type == "Frame")
                {
                    frame = LoadFrame(device, o, options, allocator, named);
                }
                else if (o.Type == "Mesh")
                {
                    frame = allocator.CreateFrame(null);
                    frame.MeshContainer = LoadMeshContainer(device, o, options, allocator, named);
                }
                if (frame == null)
                {
                    continue;
                }
                if (first == null)
                {
                    first = frame;
                }
                else
                {
                    last.Sibling = frame;
                }
                last = frame;
            }
            return first;
        }

        private static Frame LoadFrame(Device device, XFileData obj, MeshFlags options, IAllocateHierarchy allocator, Dictionary<string, XFileData> named)
        {
            Frame frame = allocator.CreateFrame(obj.Name);
            XFileData transform = obj.Child("FrameTransformMatrix");
            frame.TransformationMatrix = transform != null ? transform.ReadMatrix() : Matrix.Identity;
            Frame lastChild = null;
            MeshContainer lastContainer = null;
            foreach (XFileData child in obj.Children)
            {
                XFileData c = child;
                if (child.IsReference && !named.TryGetValue(child.Name ?? "", out c))
                {
                    continue;
                }
                if (c.Type == "Frame" && !child.IsReference)
                {
                    Frame f = LoadFrame(device, c, options, allocator, named);
                    if (lastChild == null)
                    {
                        frame.FirstChild = f;
                    }
                    else
                    {
                        lastChild.Sibling = f;
                    }
                    lastChild = f;
                }
                else if (c.Type == "Mesh")
                {
                    MeshContainer mc = LoadMeshContainer(device, c, options, allocator, named);
                    if (lastContainer == null)
                    {
                        frame.MeshContainer = mc;
                    }
                    else
                    {
                        lastContainer.NextMeshContainer = mc;
                    }
                    lastContainer = mc;
                }
            }
            return frame;
        }

        private static MeshContainer LoadMeshContainer(Device device, XFileData obj, MeshFlags options, IAllocateHierarchy allocator, Dictionary<string, XFileData> named)
        {
            XMeshPart part = ReadMeshPart(obj, Matrix.Identity, named);
            Mesh mesh = BuildMesh(device, options, new List<XMeshPart> { part });
            SkinInfo skin = null;
            Dictionary<int, List<int>> copies = new Dictionary<int, List<int>>();
            for (int v = 0; v < part.Source.Count; v++)
            {
                List<int> list;
                if (!copies.TryGetValue(part.Source[v], out list))
                {
                    list = new List<int>();
                    copies.Add(part.Source[v], list);
                }
                list.Add(v);
            }
            foreach (XFileData sw in obj.Children)
            {
                if (sw.Type != "SkinWeights")
                {
                    continue;
                }
                if (skin == null)
                {
                    skin = new SkinInfo();
                }
                string bone = sw.NextString();
                int count = sw.NextInt();
                int[] original = new int[count];
                for (int i = 0; i < count; i++)
                {
                    original[i] = sw.NextInt();
                }
                float[] originalWeights = new float[count];
                for (int i = 0; i < count; i++)
                {
                    originalWeights[i] = sw.NextFloat();
                }
                // A file vertex split by its normals passes its weight to each of its copies.
                List<int> vertices = new List<int>();
                List<float> weights = new List<float>();
                for (int i = 0; i < count; i++)
                {
                    List<int> list;
                    if (copies.TryGetValue(original[i], out list))
                    {
                        foreach (int v in list)
                        {
                            vertices.Add(v);
                            weights.Add(originalWeights[i]);
                        }
                    }
                }
                skin.AddBone(bone, vertices.ToArray(), weights.ToArray());
            }
            // Adjacency is always null and the effect instances empty here; D3DX hands the
            // allocator the mesh's adjacency.
            return allocator.CreateMeshContainer(obj.Name, new MeshData(mesh), mesh.GetMaterials(), new EffectInstance[0], null, skin);
        }
    }
}
