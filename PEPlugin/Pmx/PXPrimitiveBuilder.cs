using System;
using SlimDX;
using SlimDX.Direct3D9;
using PmxEditor;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    /// <summary>
    /// IPXPrimitiveBuilder の実装クラス。面は指定した材質に、頂点はモデルの末尾に追加する。
    /// </summary>
    internal class PXPrimitiveBuilder : IPXPrimitiveBuilder
    {
        /// <summary>
        /// メッシュを作る Direct3D デバイス。ビューの初期化後にホストが設定する。
        /// </summary>
        public static Device SDXDevice { get; set; }

        IPXPmx m_pmx;

        public PXPrimitiveBuilder(IPXPmx pmx)
        {
            m_pmx = pmx;
        }

        /// <summary>
        /// 平面。dir 0 は -Z 向きの XY 平面、1 は +Y 向きの XZ 平面、2 は +X 向きの YZ 平面。
        /// 幅 2*width、高さ 2*height を uc × vc に分割する。
        /// </summary>
        public void AddPlane(int material, V3 pos, float width, float height, int uc, int vc, int dir, bool uv, IPXBone bone)
        {
            // The grid has (uc+1)×(vc+1) vertices and 2×uc×vc faces. For example, uc=2 and vc=1
            // give 6 vertices and 4 faces.
            int sc = uc + 1;
            int stack = vc + 1;
            IPXVertex[] vert_table = new IPXVertex[sc * stack];
            int p = 0;
            for (int st = 0; st < stack; st++)
            {
                // vv runs from +height at the first row down to -height at the last. For example,
                // height 1 and vc 2 give 1, 0, -1.
                float vv = height - height * 2.0f * st / vc;
                for (int s = 0; s < sc; s++)
                {
                    // uu runs from -width at the first column up to +width at the last.
                    float uu = -(width - width * 2.0f * s / uc);
                    IPXVertex vert = new PXVertex();
                    // Any other dir leaves Position as PXVertex sets it, so the vertex lands at
                    // pos.
                    switch (dir)
                    {
                        case 0:
                            vert.Position = new V3(uu, vv, 0.0f);
                            vert.Normal = new V3(0, 0, -1);
                            break;
                        case 1:
                            vert.Position = new V3(uu, 0.0f, vv);
                            vert.Normal = new V3(0, 1, 0);
                            break;
                        case 2:
                            vert.Position = new V3(0.0f, vv, uu);
                            vert.Normal = new V3(1, 0, 0);
                            break;
                    }
                    vert.Position = vert.Position + pos;
                    if (uv)
                    {
                        // UV spans 0 to 1 across the grid. v is 0 on the +height row.
                        vert.UV = new V2(1.0f * s / uc, 1.0f * st / vc);
                    }
                    SetBone(vert, bone);
                    m_pmx.Vertex.Add(vert);
                    // Faces are built from this table, so they use this call's vertices whatever
                    // indices the model already holds.
                    vert_table[p++] = vert;
                }
            }
            for (int st = 0; st < vc; st++)
            {
                for (int s = 0; s < uc; s++)
                {
                    // a is a cell's first corner, a+1 the next column and a+sc the next row. Both
                    // triangles of every cell use the same winding.
                    int a = sc * st + s;
                    m_pmx.Material[material].Faces.Add(new PXFace(vert_table[a], vert_table[a + 1], vert_table[a + sc]));
                    m_pmx.Material[material].Faces.Add(new PXFace(vert_table[a + 1], vert_table[a + sc + 1], vert_table[a + sc]));
                }
            }
        }

        public void AddBox(int material, V3 pos, float width, float height, float depth, IPXBone bone)
        {
            // SDXDevice must already be set by the host.
            AddMesh(Mesh.CreateBox(SDXDevice, width, height, depth), material, pos, bone);
        }

        public void AddSphere(int material, V3 pos, float r, int slices, int stacks, IPXBone bone)
        {
            AddMesh(Mesh.CreateSphere(SDXDevice, r, slices, stacks), material, pos, bone);
        }

        public void AddCylinder(int material, V3 pos, float r1, float r2, float length, int slices, int stacks, IPXBone bone)
        {
            AddMesh(Mesh.CreateCylinder(SDXDevice, r1, r2, length, slices, stacks), material, pos, bone);
        }

        public void AddTorus(int material, V3 pos, float r1, float r2, int sides, int rings, IPXBone bone)
        {
            AddMesh(Mesh.CreateTorus(SDXDevice, r1, r2, sides, rings), material, pos, bone);
        }

        /// <summary>
        /// 立体文字。大きさはフォントサイズに合わせる（9pt で 1）。
        /// </summary>
        public void AddText(int material, V3 pos, System.Drawing.Font font, string text, float d, float ex, IPXBone bone)
        {
            float scale = font.Size / 9f;
            // Only X and Y are scaled, so the extrusion depth d keeps its size. For example, an
            // 18pt font gives scale 2.
            AddMesh(Mesh.CreateText(SDXDevice, font, text, d, ex), material, pos, bone, scale);
        }

        static void SetBone(IPXVertex vert, IPXBone bone)
        {
            // ボーンが無ければ頂点の既定のまま
            if (bone != null)
            {
                vert.Bone1 = bone;
                // A weight of 1 gives the vertex wholly to this one bone.
                vert.Weight1 = 1.0f;
            }
        }

        /// <summary>
        /// メッシュをモデルにして、その頂点と面を追加する。
        /// </summary>
        void AddMesh(Mesh mesh, int material, V3 pos, IPXBone bone, float scale = 1.0f)
        {
            PmxS pmx;
            // The mesh and the XModel are both disposed when this block ends. Only pmx is used
            // after it.
            using (mesh)
            using (SDXLib.XModel xmodel = new SDXLib.XModel(SDXDevice))
            {
                xmodel.Create(mesh);
                pmx = DXPmxConvert.FromX(xmodel);
            }
            IPXPmx prim = new PXPmx(pmx);
            foreach (IPXVertex v in prim.Vertex)
            {
                // Z is not scaled. This matches AddText, which sizes only the glyph outline.
                v.Position = new V3(v.Position.X * scale, v.Position.Y * scale, v.Position.Z) + pos;
                SetBone(v, bone);
                m_pmx.Vertex.Add(v);
            }
            // Every material of the generated mesh is merged into the single target material.
            foreach (IPXMaterial m in prim.Material)
            {
                foreach (IPXFace f in m.Faces)
                {
                    m_pmx.Material[material].Faces.Add(f);
                }
            }
        }
    }
}
