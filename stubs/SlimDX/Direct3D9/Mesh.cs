// Stands in for SlimDX.Direct3D9.Mesh and its materials (SlimDX, the managed DirectX wrapper, can't be had
// here): vertices, indices and per-face attributes are real bytes; attribute sorting, cloning to another
// vertex format, and reading and writing text .x files (XFile.cs) work; drawing does nothing.
using System;
using System.Collections.Generic;

namespace SlimDX.Direct3D9
{
    public struct Material
    {
        public Color4 Diffuse;
        public Color4 Ambient;
        public Color4 Specular;
        public Color4 Emissive;
        public float Power;
    }

    public struct ExtendedMaterial
    {
        public Material MaterialD3D;
        public string TextureFileName;
    }

    public struct AttributeRange
    {
        public int AttribId;
        public int FaceStart;
        public int FaceCount;
    }

    // Where each part of a flexible-vertex-format vertex (position, normal, colour, one 2D texture coordinate)
    // lies (-1: not there).
    internal class VertexLayout
    {
        public int Stride;
        public int Position = -1;
        public int Normal = -1;
        public int Diffuse = -1;
        public int Texture = -1;

        public VertexLayout(VertexFormat format)
        {
            int offset = 0;
            if ((format & VertexFormat.Position) != 0)
            {
                Position = offset;
                offset += 12;
            }
            if ((format & VertexFormat.Normal) != 0)
            {
                Normal = offset;
                offset += 12;
            }
            if ((format & VertexFormat.Diffuse) != 0)
            {
                Diffuse = offset;
                offset += 4;
            }
            if ((format & VertexFormat.Texture1) != 0)
            {
                Texture = offset;
                offset += 8;
            }
            Stride = offset;
        }
    }

    public partial class Mesh : IDisposable
    {
        private readonly byte[] m_attributes;
        private AttributeRange[] m_attributeTable = new AttributeRange[0];
        private ExtendedMaterial[] m_materials = new ExtendedMaterial[0];

        public Mesh(Device device, int faceCount, int vertexCount, MeshFlags options, VertexFormat fvf)
        {
            FaceCount = faceCount;
            VertexCount = vertexCount;
            CreationOptions = options;
            VertexFormat = fvf;
            // With no SystemMemory flag the buffers are managed, even when Managed is not set;
            // Direct3D puts such a mesh in the default pool.
            Pool pool = (options & MeshFlags.SystemMemory) == MeshFlags.SystemMemory ? Pool.SystemMemory : Pool.Managed;
            VertexBuffer = new VertexBuffer(device, vertexCount * BytesPerVertex, Usage.None, fvf, pool);
            IndexBuffer = new IndexBuffer(device, faceCount * 3 * (Use32Bit ? 4 : 2), Usage.None, pool, !Use32Bit);
            m_attributes = new byte[faceCount * 4];
        }

        public int FaceCount { get; private set; }

        public int VertexCount { get; private set; }

        public MeshFlags CreationOptions { get; private set; }

        public VertexFormat VertexFormat { get; private set; }

        public VertexBuffer VertexBuffer { get; private set; }

        public IndexBuffer IndexBuffer { get; private set; }

        private int BytesPerVertex
        {
            get { return new VertexLayout(VertexFormat).Stride; }
        }

        private bool Use32Bit
        {
            get { return (CreationOptions & MeshFlags.Use32Bit) != 0; }
        }

        // One int (the attribute id) per face.
        public DataStream LockAttributeBuffer(LockFlags flags)
        {
            return Resource.LockBytes(m_attributes, 0, 0, flags);
        }

        public Result UnlockAttributeBuffer()
        {
            return new Result(0);
        }

        public AttributeRange[] GetAttributeTable()
        {
            return (AttributeRange[])m_attributeTable.Clone();
        }

        public ExtendedMaterial[] GetMaterials()
        {
            return (ExtendedMaterial[])m_materials.Clone();
        }

        public void SetMaterials(ExtendedMaterial[] materials)
        {
            m_materials = (ExtendedMaterial[])materials.Clone();
        }

        internal int GetIndex(int i)
        {
            byte[] data = IndexBuffer.Data;
            return Use32Bit ? BitConverter.ToInt32(data, i * 4) : BitConverter.ToUInt16(data, i * 2);
        }

        internal void SetIndex(int i, int value)
        {
            byte[] data = IndexBuffer.Data;
            if (Use32Bit)
            {
                Array.Copy(BitConverter.GetBytes(value), 0, data, i * 4, 4);
            }
            else
            {
                Array.Copy(BitConverter.GetBytes((ushort)value), 0, data, i * 2, 2);
            }
        }

        internal int GetAttribute(int face)
        {
            return BitConverter.ToInt32(m_attributes, face * 4);
        }

        internal void SetAttribute(int face, int value)
        {
            Array.Copy(BitConverter.GetBytes(value), 0, m_attributes, face * 4, 4);
        }

        // Attribute sorting puts the faces in attribute order (keeping their order within an attribute) and
        // builds the attribute table; the vertices stay where they are.
        public Result OptimizeInPlace(MeshOptimizeFlags flags)
        {
            if ((flags & MeshOptimizeFlags.AttributeSort) == 0)
            {
                return new Result(0);
            }
            int[] order = new int[FaceCount];
            int[] keys = new int[FaceCount];
            for (int f = 0; f < FaceCount; f++)
            {
                order[f] = f;
                keys[f] = GetAttribute(f);
            }
            Array.Sort(order, (a, b) => keys[a] != keys[b] ? keys[a].CompareTo(keys[b]) : a.CompareTo(b));

            int[] indices = new int[FaceCount * 3];
            for (int i = 0; i < indices.Length; i++)
            {
                indices[i] = GetIndex(i);
            }
            List<AttributeRange> table = new List<AttributeRange>();
            for (int f = 0; f < FaceCount; f++)
            {
                int src = order[f];
                int attr = keys[src];
                SetAttribute(f, attr);
                for (int k = 0; k < 3; k++)
                {
                    SetIndex(f * 3 + k, indices[src * 3 + k]);
                }
                if (table.Count == 0 || table[table.Count - 1].AttribId != attr)
                {
                    table.Add(new AttributeRange { AttribId = attr, FaceStart = f });
                }
                AttributeRange r = table[table.Count - 1];
                r.FaceCount++;
                table[table.Count - 1] = r;
            }
            m_attributeTable = table.ToArray();
            return new Result(0);
        }

        // A copy with the given options and vertex format: parts both formats have are copied, others are 0.
        // More vertices than 16-bit indices can hold keep 32-bit indices.
        public Mesh Clone(Device device, MeshFlags options, VertexFormat fvf)
        {
            if (VertexCount > ushort.MaxValue)
            {
                options |= MeshFlags.Use32Bit;
            }
            Mesh mesh = new Mesh(device, FaceCount, VertexCount, options, fvf);
            VertexLayout src = new VertexLayout(VertexFormat);
            VertexLayout dst = new VertexLayout(fvf);
            byte[] sv = VertexBuffer.Data;
            byte[] dv = mesh.VertexBuffer.Data;
            for (int v = 0; v < VertexCount; v++)
            {
                CopyPart(sv, v * src.Stride + src.Position, dv, v * dst.Stride + dst.Position, src.Position, dst.Position, 12);
                CopyPart(sv, v * src.Stride + src.Normal, dv, v * dst.Stride + dst.Normal, src.Normal, dst.Normal, 12);
                CopyPart(sv, v * src.Stride + src.Diffuse, dv, v * dst.Stride + dst.Diffuse, src.Diffuse, dst.Diffuse, 4);
                CopyPart(sv, v * src.Stride + src.Texture, dv, v * dst.Stride + dst.Texture, src.Texture, dst.Texture, 8);
            }
            for (int i = 0; i < FaceCount * 3; i++)
            {
                mesh.SetIndex(i, GetIndex(i));
            }
            Buffer.BlockCopy(m_attributes, 0, mesh.m_attributes, 0, m_attributes.Length);
            mesh.m_attributeTable = (AttributeRange[])m_attributeTable.Clone();
            mesh.m_materials = (ExtendedMaterial[])m_materials.Clone();
            return mesh;
        }

        private static void CopyPart(byte[] src, int srcIndex, byte[] dst, int dstIndex, int srcOffset, int dstOffset, int count)
        {
            if (srcOffset >= 0 && dstOffset >= 0)
            {
                Buffer.BlockCopy(src, srcIndex, dst, dstIndex, count);
            }
        }

        public Result DrawSubset(int attributeId)
        {
            return new Result(0);
        }

        public void Dispose()
        {
            VertexBuffer.Dispose();
            IndexBuffer.Dispose();
        }
    }
}
