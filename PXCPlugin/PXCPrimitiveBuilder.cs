/*
 * Adds shapes to an existing model. AddPlane computes its grid of vertices and triangles here.
 * Box, sphere, cylinder, torus and text instead ask the host through Connector for the shape as
 * serialized model bytes, read it into a PXCPmx and hand it to AddPrimitive. In both paths each
 * added vertex is shifted by pos and, when a bone is given, bound to it with weight 1, and the
 * faces go into the model's material at index material.
 */
using System.IO;
using System.Drawing;

using PEPlugin.SDX;
using PEPlugin.Pmx;

using PXCPlugin.Pmx;

using PmxLib;

namespace PXCPlugin
{
    /// <summary>
    /// プリミティブオブジェクトを作成するインターフェイスを表します。
    /// </summary>
    internal sealed class PXCPrimitiveBuilder : IPXCPrimitiveBuilder
    {
        public IPXCPluginConnector Connector { get; private set; }

        public PXCPrimitiveBuilder(IPXCPluginConnector c)
        {
            Connector = c;
        }

        public void AddPlane(IPXPmx pmx, int material, V3 pos, float width, float height, int uc, int vc, int dir, bool uv, IPXBone bone)
        {
            // 面を生成

            int sc = uc + 1;
            // The grid has uc + 1 columns and vc + 1 rows of vertices. uc and vc must be at least
            // 1, because with 0 the float divisions below give 0/0 = NaN.
            int stack = vc + 1;
            V3[] pos_table = new V3[sc * stack];
            {
                int p = 0;
                for (int st = 0; st < stack; st++)
                {
                    float vv = height - height * 2.0f * st / vc;
                    for (int s = 0; s < sc; s++)
                    {
                        // Columns run from -width to +width and rows from +height down to -height,
                        // so the plane is 2*width by 2*height around the origin. For example, with
                        // uc = 2 and width = 1, s = 0, 1, 2 gives uu = 1, 0, -1 and x = -1, 0, 1.
                        float uu = width - width * 2.0f * s / uc;

                        pos_table[p++] = new V3(-uu, vv, 0.0f);
                    }
                }
            }
            int[] face_table = new int[uc * vc * 2 * 3];
            {
                int p = 0;
                for (int st = 0; st < vc; st++)
                {
                    for (int s = 0; s < uc; s++)
                    {
                        // a is the top-left vertex of the cell, and each cell becomes two
                        // triangles. With uc = 2 (sc = 3), cell 0 gives (0, 1, 3) and (1, 4, 3).
                        int a = sc * st + s;
                        face_table[p++] = a;
                        face_table[p++] = a + 1;
                        face_table[p++] = a + sc;
                        face_table[p++] = a + 1;
                        face_table[p++] = a + sc + 1;
                        face_table[p++] = a + sc;
                    }
                }
            }
            IPXVertex[] vert_table = new PXCVertex[pos_table.Length];
            for (int i = 0; i < pos_table.Length; i++)
            {
                IPXVertex vert = new PXCVertex();

                // Case 0 keeps the grid in the XY plane facing -Z, and case 1 lays it in the XZ
                // plane facing +Y. Case 2 puts grid x on Z in the YZ plane facing +X. Other values
                // leave Position and Normal as the new vertex had them.
                switch (dir)
                {
                    case 0:
                        vert.Position = new V3(pos_table[i]);
                        vert.Normal = new V3(0, 0, -1);
                        break;

                    case 1:
                        vert.Position = new V3(pos_table[i].X, 0.0f, pos_table[i].Y);
                        vert.Normal = new V3(0, 1, 0);
                        break;

                    case 2:
                        vert.Position = new V3(0.0f, pos_table[i].Y, pos_table[i].X);
                        vert.Normal = new V3(1, 0, 0);
                        break;
                }

                // モデルの位置にオフセット
                V3 p = new V3(vert.Position).ToVector3() + new V3(pos).ToVector3();
                vert.Position = p;

                if (bone != null)
                {
                    vert.Bone1 = bone;
                    vert.Weight1 = 1.0f;
                }

                pmx.Vertex.Add(vert);
                // vert_table keeps each vertex at its grid index, so face_table indices can be
                // turned into vertex objects below.
                vert_table[i] = vert;
            }
            {
                int p = 0;
                if (uv)
                {
                    for (int vc1 = 0; vc1 < stack; vc1++)
                    {
                        // UVs follow the same row-major order as pos_table. u goes from 0 to 1
                        // left to right and v from 0 to 1 top to bottom; for example, sc = 3 gives
                        // u = 0, 0.5, 1. Without uv the vertices keep the UV they were created
                        // with.
                        float vv = 1.0f * vc1 / (stack - 1);
                        for (int uc1 = 0; uc1 < sc; uc1++)
                        {
                            float uu = 1.0f * uc1 / (sc - 1);
                            vert_table[p++].UV = new V2(uu, vv);
                        }
                    }
                }
            }
            for (int i = 0; i < face_table.Length; i += 3)
            {
                IPXFace face = new PXCFace();

                face.Vertex1 = vert_table[face_table[i]];
                face.Vertex2 = vert_table[face_table[i + 1]];
                face.Vertex3 = vert_table[face_table[i + 2]];

                pmx.Material[material].Faces.Add(face);
            }
        }

        private void AddPrimitive(IPXPmx pmx, PXCPmx primitive, int material, V3 pos, IPXBone bone)
        {
            IPXPmx ppp = new PXCPmx(primitive);

            foreach (IPXVertex i in ppp.Vertex)
            {
                // モデルの位置にオフセット
                i.Position.X += pos.X;
                i.Position.Y += pos.Y;
                i.Position.Z += pos.Z;

                // 骨調整
                if (bone != null)
                {
                    i.Bone1 = bone;
                    i.Weight1 = 1.0f;
                }

                pmx.Vertex.Add(i);
            }

            // Only the faces of the shape's first material are copied, into the material at index
            // material of pmx.
            for (int i = 0; i < ppp.Material[0].Faces.Count; i++)
            {
                pmx.Material[material].Faces.Add(ppp.Material[0].Faces[i]);
            }
        }

        private PXCPmx CreateBox(float width, float height, float depth)
        {
            object[] args = new object[] { width, height, depth };
            // The host builds the shape from the argument array and replies with the model as
            // bytes. The sphere, cylinder, torus and text methods below follow the same pattern
            // with their own first argument to Connect.
            byte[] data = (byte[])Connector.Connect(1200, args);
            PXCPmx result = new PXCPmx();
            using (MemoryStream ms = new MemoryStream(data))
            {
                ((IPXPmx)result).FromStream(ms);
            }
            return result;
        }

        private PXCPmx CreateSphere(float r, int slices, int stack)
        {
            object[] args = new object[] { r, slices, stack };
            byte[] data = (byte[])Connector.Connect(1201, args);
            PXCPmx result = new PXCPmx();
            using (MemoryStream ms = new MemoryStream(data))
            {
                ((IPXPmx)result).FromStream(ms);
            }
            return result;
        }

        private PXCPmx CreateCylinder(float r1, float r2, float length, int slices, int stacks)
        {
            object[] args = new object[] { r1, r2, length, slices, stacks };
            byte[] data = (byte[])Connector.Connect(1202, args);
            PXCPmx result = new PXCPmx();
            using (MemoryStream ms = new MemoryStream(data))
            {
                ((IPXPmx)result).FromStream(ms);
            }
            return result;
        }

        private PXCPmx CreateTorus(float r1, float r2, int sides, int rings)
        {
            object[] args = new object[] { r1, r2, sides, rings };
            byte[] data = (byte[])Connector.Connect(1203, args);
            PXCPmx result = new PXCPmx();
            using (MemoryStream ms = new MemoryStream(data))
            {
                ((IPXPmx)result).FromStream(ms);
            }
            return result;
        }

        private PXCPmx CreateText(Font font, string text, float d, float ex)
        {
            object[] args = new object[] { font, text, d, ex };
            byte[] data = (byte[])Connector.Connect(1204, args);
            PXCPmx result = new PXCPmx();
            using (MemoryStream ms = new MemoryStream(data))
            {
                ((IPXPmx)result).FromStream(ms);
            }
            return result;
        }

        public void AddBox(IPXPmx pmx, int material, V3 pos, float width, float height, float depth, IPXBone bone)
        {
            // Each public Add method pairs one host request with AddPrimitive, so pos and bone are
            // applied the same way for every shape.
            AddPrimitive(pmx, CreateBox(width, height, depth), material, pos, bone);
        }

        public void AddSphere(IPXPmx pmx, int material, V3 pos, float r, int slices, int stacks, IPXBone bone)
        {
            AddPrimitive(pmx, CreateSphere(r, slices, stacks), material, pos, bone);
        }

        public void AddCylinder(IPXPmx pmx, int material, V3 pos, float r1, float r2, float length, int slices, int stacks, IPXBone bone)
        {
            AddPrimitive(pmx, CreateCylinder(r1, r2, length, slices, stacks), material, pos, bone);
        }

        public void AddTorus(IPXPmx pmx, int material, V3 pos, float r1, float r2, int sides, int rings, IPXBone bone)
        {
            AddPrimitive(pmx, CreateTorus(r1, r2, sides, rings), material, pos, bone);
        }

        public void AddText(IPXPmx pmx, int material, V3 pos, Font font, string text, float d, float ex, IPXBone bone)
        {
            AddPrimitive(pmx, CreateText(font, text, d, ex), material, pos, bone);
        }
    }
}
