/*
 * Draws overlays for a PMX model on a Direct3D 9 device: vertex points, normal lines, weight
 * colours, and off-screen renders that encode vertex or face indices as pixel colours. SetPMX
 * stores the model and transformed-vertex texture, sizes the shared Flags array and builds the
 * point, normal, flag and projection resources, plus the culling, face and weight resources whose
 * properties are on. Draw runs an optional culling pass, then the projection pass, then the
 * on-screen passes, copying index and face targets to system memory. The picking methods read
 * those copies and decode pixels with V4ToIx; stored indices are offset by one, so a cleared pixel
 * decodes to -1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PmxEditor;
using PmxLib;
using SDXLib;
using SlimDX;
using SlimDX.Direct3D9;


namespace PmxViewForm
{
    /// <summary>
    /// Owns every device resource the overlays need, and Dispose releases them all, including the
    /// index render target made in the constructor. SetPMX must run before Draw, because Draw and
    /// the buffer builders read TransformedTexture and Pmx.
    /// </summary>
    class DrawVertexEffect : IDisposable
    {
        #region 默认参数
        /// <summary>
        /// PMX顶点描绘显示大小
        /// </summary>
        public static float DefaultPointSize = 3;
        /// <summary>
        /// PMX顶点描绘可见无删格子颜色
        /// </summary>
        public static Color DefaultVertexColor = Color.GreenYellow;
        /// <summary>
        /// PMX顶点描绘可见有删格子颜色
        /// </summary>
        public static Color DefaultSelectedVertexColor = Color.FromArgb(255, 150, 0);
        /// <summary>
        /// PMX法线描绘显示长度
        /// </summary>
        public static float DefaultNormalLength = 0.2f;
        /// <summary>
        /// PMX法线描绘显示颜色
        /// </summary>
        public static Color DefaultNormalColor = Color.LightGray;
        /// <summary>
        /// PMX选择法线描绘显示颜色
        /// </summary>
        public static Color DefaultSelectedNormalColor = Color.FromArgb(255, 255, 128);
        /// <summary>
        /// PMX权重描绘色彩大
        /// </summary>
        public static Color DefaultWeightColorHigh = Color.Red;
        /// <summary>
        /// PMX权重描绘色彩小
        /// </summary>
        public static Color DefaultWeightColorLow = Color.Blue;
        /// <summary>
        /// PMX权重描绘色彩无
        /// </summary>
        public static Color DefaultWeightColorNone = Color.Black;
        #endregion

        /// <summary>
        /// Per-vertex state kept in Flags, one entry per model vertex. UpdateFlags uploads Masked
        /// as X and Selected as Y (1 or 0) into the flag texture each frame.
        /// </summary>
        public struct VertexFlag
        {
            /// <summary>
            /// UpdateVisibleCount and EnumVisible treat a masked vertex as not visible.
            /// </summary>
            public bool Masked;
            public bool Selected;
            public VertexFlag(bool m, bool s) { Masked = m; Selected = s; }
        }

        /// <summary>
        /// 顶点FLAG布局
        /// </summary>
        #region
        internal struct VertexLayout
        {
            /// <summary>
            /// Layout shared by the point, normal, culling and face-index buffers. In CreateVertex,
            /// UV.XY is the vertex's texel in the transformed position/normal texture and UV.ZW its
            /// texel in the flag texture. Vx carries an index encoded by IxToV4, or for normals 0
            /// or 1 in X to pick the line end. Stride is 12 + 16 + 16 = 44 bytes.
            /// </summary>
            public Vector3 Position;

            public Vector4 UV;

            // Vx == index
            public Vector4 Vx;

            /// <summary>
            /// Set once by the static constructor and used both as the stream stride and to size
            /// vertex buffers.
            /// </summary>
            public static int StrideSize { get; private set; }
            public static VertexElement[] Elements { get; private set; }

            /// <summary>
            /// Element offsets are accumulated in field order (0, 12, 28). The struct fields and
            /// this list must stay in the same order for an uploaded struct array to match the
            /// declaration.
            /// </summary>
            static VertexLayout()
            {
                var ve = new System.Collections.Generic.List<VertexElement>();
                int size = 0;
                // Position comes first, then UV as TEXCOORD0 and Vx as TEXCOORD1.
                ve.Add(new VertexElement(0, (short)size,
                    DeclarationType.Float3, DeclarationMethod.Default,
                    DeclarationUsage.Position, 0));
                size += Vector3.SizeInBytes;
                ve.Add(new VertexElement(0, (short)size,
                    DeclarationType.Float4, DeclarationMethod.Default,
                    DeclarationUsage.TextureCoordinate, 0));
                size += Vector4.SizeInBytes;
                ve.Add(new VertexElement(0, (short)size,
                    DeclarationType.Float4, DeclarationMethod.Default,
                    DeclarationUsage.TextureCoordinate, 1));
                size += Vector4.SizeInBytes;
                // The end marker is required to terminate a Direct3D 9 vertex element array.
                ve.Add(VertexElement.VertexDeclarationEnd);
                Elements = ve.ToArray();
                StrideSize = size;
            }

            /// <summary>
            /// Creates a new device object on every call; the caller owns it and must dispose it.
            /// </summary>
            public static VertexDeclaration Declaration(Device d)
            {
                return new VertexDeclaration(d, Elements);
            }
        }
        #endregion

        /// <summary>
        /// 面顶点索引布局
        /// </summary>
        #region
        internal struct VxColorLayout
        {
            /// <summary>
            /// Per-corner layout for the face-based culling buffer, where every triangle has its
            /// own three vertices. Weight is a one-hot corner marker, and Index1 to Index3 hold the
            /// encoded indices (plus one) of the triangle's three original vertices, identical at
            /// all three corners. Stride is 12 + 5 × 16 = 92 bytes.
            /// </summary>
            public Vector3 Position;

            public Vector4 UV;

            /// <summary>
            /// Interpolated across the triangle, the one-hot corner values become per-pixel corner
            /// weights that sum to 1. The Index fields are identical at every corner, so they
            /// arrive unchanged at every pixel.
            /// </summary>
            public Vector4 Weight;
            public Vector4 Index1;
            public Vector4 Index2;
            public Vector4 Index3;

            public static int StrideSize { get; private set; }
            public static VertexElement[] Elements { get; private set; }

            /// <summary>
            /// Offsets accumulate to 0, 12, 28, 44, 60 and 76 for Position and TEXCOORD0 through
            /// TEXCOORD4, matching the field order of the struct.
            /// </summary>
            static VxColorLayout()
            {
                var ve = new System.Collections.Generic.List<VertexElement>();
                int size = 0;
                ve.Add(new VertexElement(0, (short)size,
                    DeclarationType.Float3, DeclarationMethod.Default,
                    DeclarationUsage.Position, 0));
                size += Vector3.SizeInBytes;
                ve.Add(new VertexElement(0, (short)size,
                    DeclarationType.Float4, DeclarationMethod.Default,
                    DeclarationUsage.TextureCoordinate, 0));
                size += Vector4.SizeInBytes;
                ve.Add(new VertexElement(0, (short)size,
                    DeclarationType.Float4, DeclarationMethod.Default,
                    DeclarationUsage.TextureCoordinate, 1));
                size += Vector4.SizeInBytes;
                ve.Add(new VertexElement(0, (short)size,
                    DeclarationType.Float4, DeclarationMethod.Default,
                    DeclarationUsage.TextureCoordinate, 2));
                size += Vector4.SizeInBytes;
                ve.Add(new VertexElement(0, (short)size,
                    DeclarationType.Float4, DeclarationMethod.Default,
                    DeclarationUsage.TextureCoordinate, 3));
                size += Vector4.SizeInBytes;
                ve.Add(new VertexElement(0, (short)size,
                    DeclarationType.Float4, DeclarationMethod.Default,
                    DeclarationUsage.TextureCoordinate, 4));
                size += Vector4.SizeInBytes;
                ve.Add(VertexElement.VertexDeclarationEnd);
                Elements = ve.ToArray();
                StrideSize = size;
            }

            public static VertexDeclaration Declaration(Device d)
            {
                return new VertexDeclaration(d, Elements);
            }

            /// <summary>
            /// org:原始 PMX
            /// pmx:必须已经打开了 uva[3] 的使用
            /// tex:坐标序列和 tex 序列顺序必须一致
            /// </summary>
            public static void CreateBuffer(
                Device d, PmxS org, TransformedVertexTexture tex,
                out VertexBuffer vb, out IndexBuffer[] ibs, out int vc, out int[] fcs, out bool[] both)
            {
                // The outputs get defined values first, so the early return below leaves an empty
                // but usable result.
                vb = null;
                vc = 0;

                // Works on an expanded copy in which each triangle owns three new vertices. The
                // original model is read afterwards only for each material's DrawBoth flag.
                PmxS pmx = CreateVertexColorModel(org);

                // The arrays are sized by the expanded model's material count (one entry per
                // original material) even when nothing is built, so callers can index them
                // alongside the material list.
                ibs = new IndexBuffer[pmx.MaterialList.Count];
                fcs = new int[ibs.Length];
                both = new bool[ibs.Length];
                if (pmx.VertexList.Count <= 0 || pmx.MaterialList.Count <= 0) return;

                // UVA3 必须开启!

                var pos = tex.PosNormalUV.GetUVPositions();

                int count = pmx.VertexList.Count;
                VxColorLayout[] vcs = new VxColorLayout[count];
                for (int i = 0; i < count; ++i)
                {
                    var v = pmx.VertexList[i];
                    // VertexMorphIndex carries the original vertex index here, so each unshared
                    // corner reads its source vertex's texel position from the transformed
                    // texture.
                    int ti = v.VertexMorphIndex;
                    vcs[i] = new VxColorLayout()
                    {
                        Position = v.Position,
                        UV = new Vector4(pos[ti].X, pos[ti].Y, 0, 0),
                        Weight = v.UVA[0],
                        Index1 = v.UVA[1],
                        Index2 = v.UVA[2],
                        Index3 = v.UVA[3],
                    };
                }

                // Holds one vertex per expanded corner; the managed pool lets the runtime keep a
                // system-memory copy of the data.
                vb = new VertexBuffer(d,
                    VxColorLayout.StrideSize * count,
                    Usage.None, VertexFormat.None, Pool.Managed);
                vb.SetVertexData<VxColorLayout>(vcs);

                vc = count;

                // cur walks the expanded FaceList, which stores each material's indices back to
                // back.
                int cur = 0; // index 在 faceList 中的偏移
                for (int i = 0; i < ibs.Length; ++i)
                {
                    var mat = pmx.MaterialList[i];
                    // Materials that ended up empty get a null buffer and zero triangles, and Draw
                    // skips such entries.
                    if (mat.FaceCount <= 0)
                    {
                        ibs[i] = null;
                        fcs[i] = 0;
                        continue;
                    }
                    // Copies this material's slice: for materials of 6 and 3 indices, the slices
                    // are entries 0 to 5 and 6 to 8.
                    int[] var = new int[mat.FaceCount];
                    for (int j = 0; j < var.Length; ++j) var[j] = pmx.FaceList[j + cur];

                    // Uses 4 bytes per index with the 16-bit flag false, so indices are 32-bit and
                    // can exceed 65535.
                    ibs[i] = new IndexBuffer(d,
                        mat.FaceCount * 4, Usage.None, Pool.Managed, false);
                    ibs[i].SetIndexData<int>(var);
                    // Triangle count for DrawIndexedPrimitives: 9 indices give 3 triangles.
                    fcs[i] = var.Length / 3;

                    // Index i lines up with org because the expanded model holds exactly one
                    // material per original material.
                    both[i] = org.MaterialList[i].GetFlag(
                        PmxMaterial.MaterialFlags.DrawBoth);

                    cur += mat.FaceCount;
                }
            }

            /// <summary>
            /// Disposes the buffers and nulls the array entries. vb is passed by value, so callers
            /// must clear their own references, as VxColorBuffer.ReleaseBuffer does.
            /// </summary>
            public static void ReleaseBuffer(VertexBuffer vb, IndexBuffer[] ibs)
            {
                if (vb != null) vb.Dispose();
                if (ibs != null)
                {
                    for (int i = 0; i < ibs.Length; ++i)
                    {
                        if (ibs[i] != null)
                        {
                            ibs[i].Dispose();
                            ibs[i] = null;
                        }
                    }
                }
            }

            /// <summary>
            /// Builds the expanded model. For each triangle of a drawable material it appends three
            /// new vertices and three sequential indices, so no vertex is shared and every corner
            /// can carry per-triangle data in UVA[0..3].
            /// </summary>
            private static PmxS CreateVertexColorModel(PmxS org)
            {
                PmxS pmx = new PmxS();
                // The UVA count is raised to PmxVertex.MaxUVACount before UVA[1..3] are written
                // below.
                pmx.Header.ElementFormat.UVACount = PmxVertex.MaxUVACount;

                int cur = 0;
                foreach (var mat in org.MaterialList)
                {
                    // Materials with no faces, or drawn as points or lines, still add a material
                    // with zero faces, which keeps the material list aligned with org.
                    if (mat.FaceCount <= 0 ||
                        mat.GetFlag(PmxMaterial.MaterialFlags.PointDraw) ||
                        mat.GetFlag(PmxMaterial.MaterialFlags.LineDraw))
                    {
                        pmx.MaterialList.Add(new PmxMaterial() { FaceCount = 0 });
                        continue;
                    }

                    int count = 0;
                    // Steps one triangle (three index entries) at a time through this material's
                    // slice.
                    for (int i = 0; i < mat.FaceCount; i += 3)
                    {
                        int iv0 = org.FaceList[cur + i + 0];
                        int iv1 = org.FaceList[cur + i + 1];
                        int iv2 = org.FaceList[cur + i + 2];

                        var v0 = org.VertexList.SafeGet(iv0);
                        var v1 = org.VertexList.SafeGet(iv1);
                        var v2 = org.VertexList.SafeGet(iv2);

                        // A triangle is dropped if SafeGet returns no vertex for any of its
                        // corners, so the new face count can be lower than the original.
                        if (v0 == null || v1 == null || v2 == null)
                        {
                            continue;
                        }

                        // The new vertices keep only the position and the original index, the
                        // latter in VertexMorphIndex.
                        var nv0 = new PmxVertex() { Position = v0.Position, VertexMorphIndex = iv0, };
                        var nv1 = new PmxVertex() { Position = v1.Position, VertexMorphIndex = iv1, };
                        var nv2 = new PmxVertex() { Position = v2.Position, VertexMorphIndex = iv2, };

                        // 开启 uv0
                        nv0.UVA[0] = new Vector4(1, 0, 0, 0);
                        // UVA[0] is set to (1,0,0), (0,1,0) and (0,0,1) on the three corners, so
                        // after interpolation each component measures how near a pixel lies to
                        // that corner.
                        nv1.UVA[0] = new Vector4(0, 1, 0, 0);
                        nv2.UVA[0] = new Vector4(0, 0, 1, 0);

                        // Indices are stored plus one so that 0, the clear value, cannot be
                        // mistaken for vertex 0; vertex 0 is written as (1,0,0,0).
                        nv0.UVA[1] = nv1.UVA[1] = nv2.UVA[1] =
                            IxToV4(iv0 + 1);
                        nv0.UVA[2] = nv1.UVA[2] = nv2.UVA[2] =
                            IxToV4(iv1 + 1);
                        nv0.UVA[3] = nv1.UVA[3] = nv2.UVA[3] =
                            IxToV4(iv2 + 1);

                        // New vertices go to the end, so the face entries cv, cv + 1 and cv + 2
                        // point at exactly the three vertices added below.
                        int cv = pmx.VertexList.Count;

                        pmx.FaceList.Add(cv);
                        pmx.FaceList.Add(cv + 1);
                        pmx.FaceList.Add(cv + 2);
                        pmx.VertexList.Add(nv0);
                        pmx.VertexList.Add(nv1);
                        pmx.VertexList.Add(nv2);

                        count += 3;
                    }

                    cur += mat.FaceCount;

                    // The flags are copied so the material keeps its settings, and FaceCount is
                    // set to the number of index entries actually kept.
                    var nm = new PmxMaterial();
                    nm.Flags = mat.Flags;
                    nm.FaceCount = count;
                    pmx.MaterialList.Add(nm);
                }

                return pmx;
            }
        }
        #endregion

        /// <summary>
        /// Holds the device buffers built by VxColorLayout.CreateBuffer plus their declaration, and
        /// draws the materials selected by a per-material flag array. CreateBuffer releases old
        /// resources first, so it can be called again with new data.
        /// </summary>
        public class VxColorBuffer : IDisposable
        {
            private VertexBuffer m_vb;
            private IndexBuffer[] m_ibs;
            private VertexDeclaration m_decl;
            private int m_vc;
            /// <summary>
            /// m_fcs holds the triangle count per material and m_both whether the original material
            /// is DrawBoth; both use the same indices as m_ibs.
            /// </summary>
            private int[] m_fcs;
            private bool[] m_both;

            public VxColorBuffer() { }
            public VxColorBuffer(Device d, PmxS pmx, TransformedVertexTexture tex)
            {
                CreateBuffer(d, pmx, tex);
            }
            public void CreateBuffer(
                Device d, PmxS pmx, TransformedVertexTexture tex)
            {
                // Old buffers and the declaration are released before new ones are made, so
                // repeated calls do not leak device objects.
                ReleaseBuffer();

                VxColorLayout.CreateBuffer(d, pmx, tex,
                    out m_vb, out m_ibs, out m_vc, out m_fcs, out m_both);
                // A declaration is created even when no buffers were built; Draw then returns
                // early because m_vb is null.
                m_decl = VxColorLayout.Declaration(d);
            }

            public void ReleaseBuffer()
            {
                VxColorLayout.ReleaseBuffer(m_vb, m_ibs);
                m_vb = null;
                m_ibs = null;
                if (m_decl != null)
                {
                    m_decl.Dispose(); m_decl = null;
                }
            }

            /// <summary>
            /// flags selects materials by index. tec runs after the stream and declaration are set
            /// and before ef.Begin, which lets the caller choose the technique. With clear true,
            /// the current target is cleared to transparent black and depth 1.
            /// </summary>
            public void Draw(Device d, Effect ef, Action tec, bool[] flags, bool clear = true)
            {
                // Nothing is drawn and no state changes when the buffers are missing or empty, or
                // when no flags are given.
                if (m_vb == null || m_ibs == null || m_ibs.Length <= 0 || m_vc <= 0 ||
                    flags == null)
                {
                    return;
                }

                // 渲染目标设置需要交给别人
                if (clear)
                {
                    d.Clear(ClearFlags.Target | ClearFlags.ZBuffer,
                        new Color4(0, 0, 0, 0), 1.0f, 0);
                }

                // Z test is forced on and alpha blending off, so the nearest surface writes its
                // values unblended; both states are restored at the end.
                bool zenable = d.GetRenderState<bool>(RenderState.ZEnable);
                d.SetRenderState(RenderState.ZEnable, true);

                bool alphablend = d.GetRenderState<bool>(RenderState.AlphaBlendEnable);
                d.SetRenderState(RenderState.AlphaBlendEnable, false);

                // The incoming cull mode is saved so that double-sided materials can switch
                // culling off and back.
                Cull cull = d.GetRenderState<Cull>(RenderState.CullMode);

                d.SetStreamSource(0, m_vb, 0, VxColorLayout.StrideSize);
                d.VertexDeclaration = m_decl;

                if (tec != null) tec();

                ef.Begin();

                // A flags array shorter than the buffer list draws only the leading materials.
                int count = Math.Min(flags.Length, m_ibs.Length);
                for (int i = 0; i < count; ++i)
                {
                    if (m_ibs[i] == null || flags[i] == false || m_fcs[i] <= 0) continue;
                    d.Indices = m_ibs[i];

                    // DrawBoth materials are drawn with culling off, so back faces also write.
                    if (m_both[i])
                    {
                        d.SetRenderState(RenderState.CullMode, Cull.None);
                    }

                    // Only pass 0 of the chosen technique is used.
                    ef.BeginPass(0);
                    // The full vertex range 0 to m_vc is passed because each material's indices
                    // point into the one shared vertex buffer.
                    d.DrawIndexedPrimitives(PrimitiveType.TriangleList,
                        0, 0, m_vc, 0, m_fcs[i]);
                    ef.EndPass();

                    if (m_both[i])
                    {
                        d.SetRenderState(RenderState.CullMode, cull);
                    }
                }

                ef.End();

                d.SetRenderState(RenderState.ZEnable, zenable);
                d.SetRenderState(RenderState.AlphaBlendEnable, alphablend);
            }

            public void Dispose()
            {
                ReleaseBuffer();
            }
        }

        /// <summary>
        /// Builds and draws a per-triangle model whose three corners all carry the same encoded
        /// number: the position of the triangle's first entry in the original FaceList, plus one. A
        /// rendered pixel therefore tells which face covers it.
        /// </summary>
        public class FaceColorBuffer : IDisposable
        {
            private VertexBuffer m_vb;
            private IndexBuffer[] m_ibs;
            private VertexDeclaration m_decl;
            private int m_vc;
            private int[] m_fcs;
            private bool[] m_both;

            public FaceColorBuffer() { }
            public FaceColorBuffer(Device d, PmxS pmx, TransformedVertexTexture tex)
            {
                CreateBuffer(d, pmx, tex);
            }

            public void CreateBuffer(
                Device d, PmxS org, TransformedVertexTexture tex)
            {
                ReleaseBuffer();

                m_vb = null;
                m_vc = 0;

                // 从原始数据中创建新的 PMX
                PmxS pmx = new PmxS();

                // Only UVA[0] is used here.
                pmx.Header.ElementFormat.UVACount = 1;

                // Capacity is one new vertex and one index per original index entry, the most this
                // model can hold.
                pmx.VertexList.Capacity = org.FaceList.Count;
                pmx.FaceList.Capacity = org.FaceList.Count;

                int cur = 0;
                // Unlike VxColorLayout, this expands every material with faces, including point
                // and line materials.
                foreach (var mat in org.MaterialList)
                {
                    int count = 0;
                    for (int i = 0; i < mat.FaceCount; i += 3)
                    {
                        int iv0 = org.FaceList[cur + i + 0];
                        int iv1 = org.FaceList[cur + i + 1];
                        int iv2 = org.FaceList[cur + i + 2];

                        var v0 = org.VertexList.SafeGet(iv0);
                        var v1 = org.VertexList.SafeGet(iv1);
                        var v2 = org.VertexList.SafeGet(iv2);

                        if (v0 == null || v1 == null || v2 == null)
                        {
                            continue;
                        }

                        var nv0 = new PmxVertex() { Position = v0.Position, VertexMorphIndex = iv0, };
                        var nv1 = new PmxVertex() { Position = v1.Position, VertexMorphIndex = iv1, };
                        var nv2 = new PmxVertex() { Position = v2.Position, VertexMorphIndex = iv2, };

                        // For the second triangle of the first material, cur is 0 and i is 3, so 4
                        // is stored. GetFaceIndex subtracts 1 and returns 3, which is a FaceList
                        // position rather than a triangle number.
                        nv2.UVA[0] = nv1.UVA[0] = nv0.UVA[0] =
                            IxToV4(cur + i + 1);

                        int cv = pmx.VertexList.Count;

                        pmx.FaceList.Add(cv);
                        pmx.FaceList.Add(cv + 1);
                        pmx.FaceList.Add(cv + 2);
                        pmx.VertexList.Add(nv0);
                        pmx.VertexList.Add(nv1);
                        pmx.VertexList.Add(nv2);

                        count += 3;
                    }

                    cur += mat.FaceCount;

                    // No flags are copied; DrawBoth is read later from org using the same index.
                    var nm = new PmxMaterial();
                    nm.FaceCount = count;
                    pmx.MaterialList.Add(nm);
                }

                m_ibs = new IndexBuffer[pmx.MaterialList.Count];
                m_fcs = new int[m_ibs.Length];
                m_both = new bool[m_ibs.Length];
                // On an empty model the arrays exist but m_vb and m_decl stay null, so Draw
                // returns without drawing.
                if (pmx.VertexList.Count <= 0 || pmx.MaterialList.Count <= 0) return;
                // UVA 必须开启 1 个 otherwise 报错!
                var pos = tex.PosNormalUV.GetUVPositions();
                {
                    int count = pmx.VertexList.Count;
                    VertexLayout[] vcs = new VertexLayout[count];
                    for (int i = 0; i < count; ++i)
                    {
                        var v = pmx.VertexList[i];
                        // As in VxColorLayout, VertexMorphIndex maps each new corner back to its
                        // source vertex's texel.
                        int ti = v.VertexMorphIndex;
                        vcs[i] = new VertexLayout()
                        {
                            Position = v.Position,
                            UV = new Vector4(pos[ti].X, pos[ti].Y, 0, 0),
                            Vx = v.UVA[0]
                        };
                    }

                    m_vb = new VertexBuffer(d,
                        DrawVertexEffect.VertexLayout.StrideSize * count,
                        Usage.None, VertexFormat.None, Pool.Managed);
                    m_vb.SetVertexData(vcs);

                    m_vc = count;
                }

                // cur is reset so it walks the new FaceList, whose slices follow the same material
                // order.
                cur = 0; // index 在 faceList 中的偏移
                for (int i = 0; i < m_ibs.Length; ++i)
                {
                    var mat = pmx.MaterialList[i];
                    if (mat.FaceCount <= 0)
                    {
                        m_ibs[i] = null;
                        m_fcs[i] = 0;
                        m_both[i] = false;
                        continue;
                    }
                    int[] var = new int[mat.FaceCount];
                    for (int j = 0; j < var.Length; ++j) var[j] = pmx.FaceList[j + cur];

                    m_ibs[i] = new IndexBuffer(d,
                        mat.FaceCount * 4, Usage.None, Pool.Managed, false);
                    m_ibs[i].SetIndexData(var);
                    m_fcs[i] = var.Length / 3;

                    // Index i matches org because exactly one material is added per original
                    // material.
                    m_both[i] = org.MaterialList[i].GetFlag(
                        PmxMaterial.MaterialFlags.DrawBoth);

                    cur += mat.FaceCount;
                }

                // The declaration is made only after the buffers were built.
                m_decl = VertexLayout.Declaration(d);
            }

            /// <summary>
            /// Disposes and nulls every device object; the null checks let it run twice or before
            /// any build.
            /// </summary>
            public void ReleaseBuffer()
            {
                if (m_vb != null) m_vb.Dispose();
                if (m_ibs != null)
                {
                    for (int i = 0; i < m_ibs.Length; ++i)
                    {
                        if (m_ibs[i] != null)
                        {
                            m_ibs[i].Dispose();
                            m_ibs[i] = null;
                        }
                    }
                }

                m_vb = null;
                m_ibs = null;
                if (m_decl != null)
                {
                    m_decl.Dispose(); m_decl = null;
                }
            }

            /// <summary>
            /// Same drawing contract as VxColorBuffer.Draw: tec chooses the technique, flags picks
            /// materials, Z test is on, alpha blending is off, and DrawBoth materials are drawn
            /// without culling.
            /// </summary>
            public void Draw(Device d, Effect ef, Action tec, bool[] flags, bool clear = true)
            {
                if (m_vb == null || m_ibs == null || m_ibs.Length <= 0 || m_vc <= 0 ||
                    flags == null)
                {
                    return;
                }

                // 渲染目标设置需要交给别人
                if (clear)
                {
                    d.Clear(ClearFlags.Target | ClearFlags.ZBuffer,
                        new Color4(0, 0, 0, 0), 1.0f, 0);
                }

                bool zenable = d.GetRenderState<bool>(RenderState.ZEnable);
                d.SetRenderState(RenderState.ZEnable, true);

                bool alphablend = d.GetRenderState<bool>(RenderState.AlphaBlendEnable);
                d.SetRenderState(RenderState.AlphaBlendEnable, false);

                Cull cull = d.GetRenderState<Cull>(RenderState.CullMode);

                d.SetStreamSource(0, m_vb, 0, VertexLayout.StrideSize);
                d.VertexDeclaration = m_decl;

                if (tec != null) tec();

                ef.Begin();

                int count = Math.Min(flags.Length, m_ibs.Length);
                for (int i = 0; i < count; ++i)
                {
                    if (m_ibs[i] == null || flags[i] == false || m_fcs[i] <= 0) continue;
                    d.Indices = m_ibs[i];

                    if (m_both[i])
                    {
                        d.SetRenderState(RenderState.CullMode, Cull.None);
                    }

                    ef.BeginPass(0);
                    d.DrawIndexedPrimitives(PrimitiveType.TriangleList,
                        0, 0, m_vc, 0, m_fcs[i]);
                    ef.EndPass();

                    if (m_both[i])
                    {
                        d.SetRenderState(RenderState.CullMode, cull);
                    }
                }

                ef.End();

                d.SetRenderState(RenderState.ZEnable, zenable);
                d.SetRenderState(RenderState.AlphaBlendEnable, alphablend);
            }

            public void Dispose()
            {
                ReleaseBuffer();
            }
        }

        /// <summary>
        /// 效果 - 专门处理权重色彩绘制的顶点
        /// </summary>
        public enum DrawMode
        {
            /// <summary>通常</summary>
            Normal,
            /// <summary>权重</summary>
            Weight,
        }

        /// <summary>
        /// Technique names in the VertexEf effect resource. Draw assigns them to m_ef.Technique, so
        /// each must match a technique there.
        /// </summary>
        private const string tecView = "ef_view";

        private const string tecZCull_Zplot = "ef_zcull_zplot";
        private const string tecZCull_Vx = "ef_zcull_vx";

        /// <summary>
        /// The three projection techniques are handed to m_projTex.Draw as three separate
        /// callbacks.
        /// </summary>
        private const string tecProjm = "efm_proj";
        private const string tecProj1 = "ef1_proj";
        private const string tecProj2 = "ef2_proj";

        private const string tecScreen = "ef_screen";

        private const string tecDrawVertex = "ef_draw_vertex";
        private const string tecDrawVertexIndex = "ef_draw_vertex_index";
        private const string tecVxCol = "ef_vxcol";
        private const string tecDrawNormal = "ef_draw_normal";

        private const string tecFaceCol = "ef_face";

        // 需要渲染顶点缓冲区
        private DataTextureVertexBuffer m_vb;
        // 需要渲染法线缓冲区
        private DataTextureVertexBuffer m_vbNormal;

        // 专门添加用于权重图顶点纹理数据
        public DataBufferTexture m_weightTex;

        // 顶点掩码标记, 使用其他纹理结构模拟
        private DataBufferTexture m_flagTex;

        #region 不渲染顶点部裁剪用
        // 各顶点坐标变换矩阵
        private DataTexture m_viewTex;

        // 不渲染的顶点标记
        private DataTexture m_zCullingTex;
        #endregion

        // 各顶点投影坐标, 以及受影响骨骼ix
        private DataTextureDual m_projTex;

        // 屏幕坐标纹理
        private DataTexture m_screenTex;
        // 缓冲区
        private Vector4[] m_screenPos;

        /// <summary>
        /// Single-channel float target for the depth-plot culling path. It exists only when culling
        /// is on and FaceBaseCulling is off.
        /// </summary>
        private MultiRenderBuffer m_zBuf;
        /// <summary>
        /// Four-float target that receives the encoded vertex indices. It is made in the
        /// constructor and kept until Dispose.
        /// </summary>
        private MultiRenderBuffer m_indexBuf;
        /// <summary>
        /// System-memory copies of m_indexBuf, one per entry, which GetVertexIndices_VertexIndex
        /// locks and reads. They are rebuilt when the entry count or a size changes.
        /// </summary>
        private RenderBuffer[] m_indexSysBuf;

        /// <summary>
        /// Created once by InitializeEffect and registered with the RestoreManager; the handles
        /// below are looked up from it at the same time.
        /// </summary>
        private Effect m_ef;
        private EffectHandle m_ehPNTex;
        private EffectHandle m_ehZPlot;
        private EffectHandle m_ehVxTex;
        private EffectHandle m_ehFlagTex;
        private EffectHandle m_ehCullTex;

        private EffectHandle m_ehProjTex;
        private EffectHandle m_ehWeightTex;

        private EffectHandle m_ehWVP;
        private EffectHandle m_ehWorld;
        private EffectHandle m_ehView;
        private EffectHandle m_ehProjection;
        private EffectHandle m_ehViewport;

        private EffectHandle m_ehPNTexOffset;
        private EffectHandle m_ehVertexCulling;
        private EffectHandle m_ehProjTexOffset;

        private EffectHandle m_ehEnableSelect;

        private EffectHandle m_ehVertexColor;
        private EffectHandle m_ehSVertexColor;

        private EffectHandle m_ehVertexVisible;
        private EffectHandle m_ehSVertexVisible;

        private EffectHandle m_ehZPlotOffset;
        private EffectHandle m_ehVxPixelOffset;

        private EffectHandle m_ehNormalLength;
        private EffectHandle m_ehNormalColor;
        private EffectHandle m_ehSNormalColor;
        private EffectHandle m_ehNormalVisible;
        private EffectHandle m_ehSNormalVisible;

        private EffectHandle m_ehEnableWeight;
        private EffectHandle m_ehWeightBone;
        private EffectHandle m_ehWeightColorHigh;
        private EffectHandle m_ehWeightColorLow;
        private EffectHandle m_ehWeightColorNone;
        private EffectHandle m_ehWeightColorOver;

        /// <summary>
        /// One entry per model vertex, resized by SetPMX. Code that edits entries directly should
        /// call UpdateVisibleCount or UpdateSelectedCount afterwards. UpdateFlags refreshes the
        /// flag texture during each Draw.
        /// </summary>
        public VertexFlag[] Flags;
        /// <summary>
        /// Reused staging array for UpdateFlags, reallocated only when the flag texture's data
        /// count changes.
        /// </summary>
        private Vector4[] m_flagsBuf;

        /// <summary>
        /// 扩张设备对象
        /// </summary>
        public D3DManager Manager { get; private set; }

        /// <summary>
        /// 使用的 PMX 模型
        /// </summary>
        public PmxS Pmx { get; private set; }
        /// <summary>
        /// Supplies EnableParts, the per-material flags passed to the face buffers, and
        /// DrawEffect_ModelZ for the depth-plot pass.
        /// </summary>
        public PmxModelEf ModelEf { get; private set; }

        /// <summary>
        /// 顶点渲染完成后变换纹理
        /// </summary>
        public TransformedVertexTexture TransformedTexture { get; private set; }

        /// <summary>
        /// 效果开启
        /// </summary>
        public bool Enable { get; set; }

        #region 参数
        private bool m_vertexCulling;
        /// <summary>
        /// Starts true; CreateVertexCullingBuf sets it to false when there is no transformed
        /// texture.
        /// </summary>
        private bool m_faceBaseCulling = true;
        /// <summary>
        /// Setting true rebuilds the culling resources from the current Pmx, even if culling was
        /// already on; setting false releases them. With no model set, nothing is built until
        /// SetPMX.
        /// </summary>
        public bool VertexCulling
        {
            get { return m_vertexCulling; }
            set
            {
                m_vertexCulling = value;
                if (value)
                {
                    CreateVertexCullingBuf();
                }
                else
                {
                    ReleaseVertexCullingBuf();
                }
            }
        }
        /// <summary>
        /// 用于 culling 创建方法
        /// </summary>
        public bool FaceBaseCulling
        {
            // Changing the method rebuilds the culling resources only while culling is on.
            get { return m_faceBaseCulling; }
            set
            {
                m_faceBaseCulling = value;
                if (VertexCulling) CreateVertexCullingBuf();
            }
        }

        // 选择顶点的渲染
        private bool m_faceColorDraw;
        /// <summary>
        /// Setting true rebuilds the face-index buffers and render target; setting false releases
        /// them.
        /// </summary>
        public bool FaceColorDraw
        {
            get { return m_faceColorDraw; }
            set
            {
                m_faceColorDraw = value;
                if (value)
                {
                    CreateFaceColorBuf();
                }
                else
                {
                    ReleaseFaceColorBuf();
                }
            }
        }

        /// <summary>
        /// 双面渲染开启
        /// </summary>
        public bool FaceColorDraw_Both { get; set; }

        private bool m_enableVertex;
        /// <summary>
        /// 打开顶点显示开关
        /// </summary>
        public bool EnableVertex
        {
            // Each setter in this group raises its Changed event on every assignment, even when
            // the value is unchanged.
            get { return m_enableVertex; }
            set
            {
                m_enableVertex = value;
                if (EnableVertexChanged != null) EnableVertexChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler EnableVertexChanged;

        private bool m_enableSelectedVertex;
        /// <summary>
        /// 打开选择中顶点显示开关
        /// </summary>
        public bool EnableSelectedVertex
        {
            get { return m_enableSelectedVertex; }
            set
            {
                m_enableSelectedVertex = value;
                if (EnableSelectedVertexChanged != null) EnableSelectedVertexChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler EnableSelectedVertexChanged;

        /// <summary>
        /// Applied as the device point-size render state when points are drawn; the
        /// selected-over-weight pass uses PointSize + 2.
        /// </summary>
        public float PointSize { get; set; }

        public Color VertexColor { get; set; }
        public Color SelectedVertexColor { get; set; }

        /// <summary>
        /// 顶点序号位置显示
        /// </summary>
        private bool m_enableVertexIndex;
        public bool EnableVertexIndex
        {
            get { return m_enableVertexIndex; }
            set
            {
                m_enableVertexIndex = value;
                if (EnableVertexIndexChanged != null) EnableVertexIndexChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler EnableVertexIndexChanged;

        /// <summary>
        /// 正常顶点法线显示
        /// </summary>
        private bool m_enableNormal;
        public bool EnableNormal
        {
            get { return m_enableNormal; }
            set
            {
                m_enableNormal = value;
                if (EnableNormalChanged != null) EnableNormalChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler EnableNormalChanged;

        /// <summary>
        /// 选择顶点法线显示
        /// </summary>
        private bool m_enableSelectedNormal;
        public bool EnableSelectedNormal
        {
            get { return m_enableSelectedNormal; }
            set
            {
                m_enableSelectedNormal = value;
                if (EnableSelectedNormalChanged != null) EnableSelectedNormalChanged(this, EventArgs.Empty);
            }
        }
        public event EventHandler EnableSelectedNormalChanged;

        /// <summary>
        /// 法线数据描绘
        /// </summary>
        public float NormalLength { get; set; }
        public Color NormalColor { get; set; }
        public Color SelectedNormalColor { get; set; }

        private bool m_enableBoneWeight;
        /// <summary>
        /// 打开权重描绘开关
        /// </summary>
        public bool EnableBoneWeight
        {
            // Setting true creates the weight texture and fills it from the current model; setting
            // false releases it. The event fires after the resources change.
            get { return m_enableBoneWeight; }
            set
            {
                m_enableBoneWeight = value;

                if (value)
                {
                    CreateWeightBuf();
                    UpdateWeight();
                }
                else
                {
                    ReleaseWeightBuf();
                }

                if (EnableBoneWeightChanged != null) EnableBoneWeightChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler EnableBoneWeightChanged;

        /// <summary>
        /// 权重图表示骨骼的 ix
        /// </summary>
        public int WeightBone { get; set; }

        /// <summary>
        /// 权重图表示三色
        /// </summary>
        public Color WeightColorHigh { get; set; }
        public Color WeightColorLow { get; set; }
        public Color WeightColorNone { get; set; }
        public bool WeightColorOver { get; set; }
        #endregion

        // 计算写入数据
        public DataTextureDual.Float4x2[] m_projBuf;

        // 用于选择时绘制的数据结构
        private VxColorBuffer m_vxBuf;
        /// <summary>
        /// Target that the face-based culling pass renders into before tecZCull_Vx reads it.
        /// </summary>
        private MultiRenderBuffer m_vxRenderBuf;

        private FaceColorBuffer m_faceBuf;
        /// <summary>
        /// Target for the face-index render; m_faceSysBuf holds its system-memory copies for
        /// GetFaceIndex.
        /// </summary>
        private MultiRenderBuffer m_faceRenderBuf;
        private RenderBuffer[] m_faceSysBuf;

        /// <summary>
        /// 选择顶点数量
        /// </summary>
        public int SelectedCount { get; private set; }

        /// <summary>
        /// 可见数量
        /// </summary>
        public int VisibleCount { get; private set; }

        /// <summary>
        /// 将顶点的标记标记(见FLAG的定义, 可复合)(null:全选对象)
        /// </summary>
        /// <param name="vx">顶点 index</param>
        /// <param name="flag">设置的值</param>
        /// <param name="clear">是否清空其他标记</param>
        public void SetMasked(int[] vx, bool flag = false, bool clear = true)
        {
            // With vx null, every vertex is set to flag. Otherwise, with clear, all vertices first
            // take the opposite value and then the listed ones take flag, so SetMasked(new[] { 2
            // }) masks every vertex except 2. Indices outside Flags are ignored, and duplicates do
            // no harm.
            if (vx == null)
            {
                for (int i = 0; i < Flags.Length; ++i)
                {
                    Flags[i].Masked = flag;
                }
            }
            else
            {
                if (clear)
                {
                    for (int i = 0; i < Flags.Length; ++i)
                    {
                        Flags[i].Masked = !flag;
                    }
                }
                foreach (var v in vx)
                {
                    if (Flags.InRange(v))
                    {
                        Flags[v].Masked = flag;
                    }
                }
            }
            // The visible count is recounted after any change.
            UpdateVisibleCount();
        }

        /// <summary>
        /// 顶点的标记选择(见FLAG的定义, 可复合)(null:全选对象)
        /// </summary>
        /// <param name="vx">顶点 index</param>
        /// <param name="flag">设置的值</param>
        /// <param name="clear">是否清空其他标记</param>
        public void SetSelected(int[] vx, bool flag = true, bool clear = true)
        {
            // Same rules as SetMasked but on Selected, with flag defaulting to true, so
            // SetSelected(new[] { 2 }) selects only vertex 2.
            if (vx == null)
            {
                for (int i = 0; i < Flags.Length; ++i)
                {
                    Flags[i].Selected = flag;
                }
            }
            else
            {
                if (clear)
                {
                    for (int i = 0; i < Flags.Length; ++i)
                    {
                        Flags[i].Selected = !flag;
                    }
                }
                foreach (var v in vx)
                {
                    if (Flags.InRange(v))
                    {
                        Flags[v].Selected = flag;
                    }
                }
            }
            UpdateSelectedCount();
        }

        /// <summary>
        /// 更新选择数
        /// </summary>
        public void UpdateSelectedCount()
        {
            // Full recount over Flags.
            SelectedCount = 0;
            for (int i = 0; i < Flags.Length; ++i)
            {
                if (Flags[i].Selected) ++SelectedCount;
            }
        }

        /// <summary>
        /// 更新可见数
        /// </summary>
        public void UpdateVisibleCount()
        {
            VisibleCount = 0;
            for (int i = 0; i < Flags.Length; ++i)
            {
                if (Flags[i].Masked == false) ++VisibleCount;
            }
        }

        /// <summary>
        /// Evaluated lazily, so the result reflects Flags at the time of enumeration; flag false
        /// yields the unselected vertices.
        /// </summary>
        public IEnumerable<int> EnumSelected(bool flag = true)
        {
            for (int i = 0; i < Flags.Length; ++i)
                if (Flags[i].Selected == flag) yield return i;
        }
        /// <summary>
        /// flag true yields unmasked vertices; flag false yields masked ones.
        /// </summary>
        public IEnumerable<int> EnumVisible(bool flag = true)
        {
            for (int i = 0; i < Flags.Length; ++i)
                if (Flags[i].Masked == !flag) yield return i;
        }
        public IEnumerable<int> EnumMasked(bool flag = true)
        {
            for (int i = 0; i < Flags.Length; ++i)
                if (Flags[i].Masked == flag) yield return i;
        }

        /// <summary>
        /// 4byte to vec4
        /// </summary>
        public static Vector4 IxToV4(int vx)
        {
            // Splits a non-negative index into base-1000 digits, lowest digit in X: 1234567 gives
            // (567, 234, 1, 0). Each digit is below 1000, so a four-float render target holds it
            // exactly.
            int temp = 0;
            int t4 = vx / (int)1e9;
            temp += t4 * (int)1e9;
            int t3 = (vx - temp) / (int)1e6;
            temp += t3 * (int)1e6;
            int t2 = (vx - temp) / (int)1e3;
            temp += t2 * (int)1e3;
            int t1 = vx - temp;
            return new Vector4(t1, t2, t3, t4);
        }
        /// <summary>
        /// Inverse of IxToV4. Rounding each component absorbs small float error from rendering:
        /// (567, 234, 1, 0) gives 567 + 234000 + 1000000 = 1234567. A zero vector gives 0, which
        /// callers turn into -1 after subtracting the offset.
        /// </summary>
        public static int V4ToIx(Vector4 v)
        {
            return (int)Math.Round(v.X) +
                (int)Math.Round(v.Y * 1e3f) +
                (int)Math.Round(v.Z * 1e6f) +
                (int)Math.Round(v.W * 1e9f);
        }

        /// <summary>
        /// Keeps m_faceSysBuf matching m_faceRenderBuf in count, size and format, which
        /// GetRenderTargetData requires of its destination. The surfaces are rebuilt only when
        /// something differs.
        /// </summary>
        private void UpdateFaceSysBuffer()
        {
            if (m_faceRenderBuf == null || m_faceRenderBuf.Buffer == null)
                return;
            bool recreate = false;
            if (m_faceSysBuf == null || m_faceSysBuf.Length != m_faceRenderBuf.Buffer.Length)
            {
                recreate = true;
            }
            else if (m_faceSysBuf.Length == m_faceRenderBuf.Buffer.Length)
            {
                for (int i = 0; i < m_faceSysBuf.Length; ++i)
                {
                    if (m_faceSysBuf[i].TexSize != m_faceRenderBuf.Buffer[i].TexSize)
                    {
                        recreate = true;
                        break;
                    }
                }
            }
            if (recreate)
            {
                ReleaseFaceSysBuffer();
                Device dev = Manager.Direct3DDevice;
                m_faceSysBuf = new RenderBuffer[m_faceRenderBuf.Buffer.Length];
                for (int i = 0; i < m_faceSysBuf.Length; ++i)
                {
                    m_faceSysBuf[i] = new RenderBuffer();
                    m_faceSysBuf[i].CreateSystemBuffer(
                        dev, m_faceRenderBuf.Buffer[i].TexSize, m_faceRenderBuf.Buffer[i].Format);
                }
            }
        }
        /// <summary>
        /// Disposes and nulls each copy, then the array.
        /// </summary>
        private void ReleaseFaceSysBuffer()
        {
            if (m_faceSysBuf != null)
            {
                for (int i = 0; i < m_faceSysBuf.Length; ++i)
                {
                    if (m_faceSysBuf[i] != null)
                    {
                        m_faceSysBuf[i].Dispose();
                        m_faceSysBuf[i] = null;
                    }
                }
                m_faceSysBuf = null;
            }
        }
        /// <summary>
        /// Returns the FaceList position of the first index of the triangle drawn at p. It reads
        /// the copy filled by the last Draw with FaceColorDraw on, and returns -1 when there is no
        /// face, the point is outside the copy, or reading fails.
        /// </summary>
        public int GetFaceIndex(Point p)
        {
            Rectangle rect = new Rectangle(p.X, p.Y, 1, 1);

            if (Pmx == null || m_faceSysBuf == null) return -1;

            // A 1×1 rectangle at a negative coordinate can never be read, so -1 is returned.
            if (rect.Left < 0 || rect.Top < 0)
            {
                if (rect.Width * rect.Height <= 1) return -1;
            }

            // Reads the copy at Manager.MultiRenderTarget + 1; if that slot is missing, -1 is
            // returned.
            int mrt = Manager.MultiRenderTarget + 1;
            if (!m_faceSysBuf.InRange(mrt)) return -1;

            RenderBuffer rb = m_faceSysBuf[mrt];

            int width = rb.TexSize.Width;
            int height = rb.TexSize.Height;

            if (rect.Right > width || rect.Bottom > height)
            {
                if (rect.Width * rect.Height <= 1) return -1;
            }

            int result = -1;
            try
            {
                // One pixel is locked and decoded. A cleared pixel gives -1, and any value outside
                // FaceList is rejected.
                DataRectangle data = rb.TargetTex.LockRectangle(0, rect, LockFlags.None);
                var v4s = data.Data.ReadRange<Vector4>(rect.Width * rect.Height);
                foreach (var v in v4s)
                {
                    int ix = V4ToIx(v) - 1;
                    if (Pmx.FaceList.InRange(ix))
                    {
                        result = ix;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                rb.TargetTex.UnlockRectangle(0);
            }
            return result;
        }

        /// <summary>
        /// Sets the display defaults (points and normals off, vertex-index render on) and creates
        /// the index render target and the effect. No model is set here, so SetPMX must come before
        /// Draw.
        /// </summary>
        public DrawVertexEffect(D3DManager manager, PmxModelEf modelEf)
        {
            Manager = manager;
            ModelEf = modelEf;

            Enable = true;
            m_enableVertex = false;
            m_enableSelectedVertex = false;
            m_enableNormal = false;
            m_enableSelectedNormal = false;
            m_enableVertexIndex = true;

            PointSize = DefaultPointSize;
            VertexColor = DefaultVertexColor;
            SelectedVertexColor = DefaultSelectedVertexColor;

            VisibleCount = 0;
            SelectedCount = 0;

            NormalLength = DefaultNormalLength;
            NormalColor = DefaultNormalColor;
            SelectedNormalColor = DefaultSelectedNormalColor;

            m_enableBoneWeight = false;
            WeightColorHigh = DefaultWeightColorHigh;
            WeightColorLow = DefaultWeightColorLow;
            WeightColorNone = DefaultWeightColorNone;
            WeightColorOver = false;

            m_vxBuf = new VxColorBuffer();
            m_faceBuf = new FaceColorBuffer();
            m_faceColorDraw = false;
            FaceColorDraw_Both = false;

            #region 顶点序号计算用RT定义
            // Uses a four-float format so the IxToV4 digits, each up to 999, are stored as exact
            // floats.
            m_indexBuf = new MultiRenderBuffer(Manager, Format.A32B32G32R32F);
            Manager.RestoreManager.AppendMultiRenderBuffer(m_indexBuf);
            #endregion

            InitializeEffect();
        }

        /// <summary>
        /// 最近のPmxをセットして、更新を行う
        /// </summary>
        public void UpdatePmx()
        {
            // Re-applies the stored model and texture with the flags kept, rebuilding every buffer
            // from the current model contents.
            if (Pmx == null) return;
            SetPMX(Pmx, TransformedTexture);
        }

        /// <summary>
        /// With resetFlags, all flags are cleared (and the array reallocated if the size changed).
        /// Without it, a size change keeps the leading entries: 10 flags and a model of 12 vertices
        /// keep the first 10 and add 2 cleared ones.
        /// </summary>
        public void SetPMX(PmxS pmx, TransformedVertexTexture tex, bool resetFlags = false)
        {
            Pmx = pmx;
            TransformedTexture = tex; // 获取变换后的纹理坐标序列

            if (Flags == null || (resetFlags && Flags.Length != pmx.VertexList.Count))
            {
                Flags = new VertexFlag[pmx.VertexList.Count];
            }
            if (resetFlags)
            {
                for (int i = 0; i < Flags.Length; ++i )
                {
                    Flags[i].Masked = false;
                    Flags[i].Selected = false;
                }
            }
            else if (Flags.Length != pmx.VertexList.Count)
            {
                var org = Flags.CloneArray_ValueType();
                Flags = new VertexFlag[pmx.VertexList.Count];
                int ma = Math.Min(Flags.Length, org.Length);
                for (int i = 0; i < ma; ++i)
                {
                    Flags[i] = org[i];
                }
            }
            UpdateVisibleCount();
            UpdateSelectedCount();

            // Buffer for GetProjectedVertex, one entry per vertex.
            if (m_projBuf == null || m_projBuf.Length != pmx.VertexList.Count)
            {
                m_projBuf = new DataTextureDual.Float4x2[pmx.VertexList.Count];
            }

            // Built before the optional resources because CreateVertexCullingBuf reads m_flagTex
            // through CreateVertex.
            CreateBuffer(); // 创建各顶点对应的纹理序列

            if (VertexCulling)
            {
                // 创建顶点遮蔽纹理
                CreateVertexCullingBuf();
            }
            if (FaceColorDraw)
            {
                CreateFaceColorBuf();
            }
            if (EnableBoneWeight)
            {
                CreateWeightBuf();
                UpdateWeight();
            }
        }

        #region 创建针对的渲染数据
        /// <summary>
        /// 创建渲染数据
        /// </summary>
        private VertexLayout[] CreateVertex(Vector3[] pos, bool index = false)
        {
            // 创建结果集
            var buf = this.m_flagTex.GetUVPositions(false);
            // Uses the shortest of pos, the transformed-texture texels and the flag texels, so
            // lengths that differ trim the result instead of failing. With index true, each Vx
            // gets IxToV4(i + 1).
            var tex = TransformedTexture.PosNormalUV.GetUVPositions();
            int count = Math.Min(pos.Length, Math.Min(tex.Length, buf.Length));
            VertexLayout[] data = new VertexLayout[count];
            for (int i = 0; i < count; ++i)
            {
                data[i].Position = pos[i];
                data[i].UV = new Vector4(tex[i].X, tex[i].Y, buf[i].X, buf[i].Y);
            }
            if (index)
            {
                for (int i = 0; i < count; ++i)
                {
                    data[i].Vx = IxToV4(i + 1);
                }
            }

            return data;
        }
        /// <summary>
        /// Makes two vertices per source vertex for a line list. Both have zero position and the
        /// same UV, and they differ only in Vx.X (0 for the start, 1 for the end). Draw draws Count
        /// / 2 lines.
        /// </summary>
        private VertexLayout[] CreateNormal()
        {
            // 创建结果集
            var buf = this.m_flagTex.GetUVPositions(false);
            var tex = TransformedTexture.PosNormalUV.GetUVPositions();
            int count = Math.Min(tex.Length, buf.Length);
            VertexLayout[] data = new VertexLayout[count * 2];
            for (int i = 0, j = 0; i < count; ++i, j += 2)
            {
                data[j + 0].Position = Vector3.Zero; data[j + 0].UV =
                    data[j + 1].UV = new Vector4(tex[i].X, tex[i].Y, buf[i].X, buf[i].Y);
                data[j + 0].Vx = new Vector4(0, 0, 0, 0);
                data[j + 1].Position = Vector3.Zero; data[j + 1].Vx = new Vector4(1, 0, 0, 0);
            }
            return data;
        }

        /// <summary>
        /// 绘制用顶点序列, UV offset 1
        /// </summary>
        private void CreateVertexCullingBuf()
        {
            // 释放旧资源
            ReleaseVertexCullingBuf();

            // 如果模型没有, 不再整理
            if (Pmx == null) return;

            // Builds the resources that hide vertices behind surfaces: first a culling data
            // texture holding each vertex's UV and encoded index. Then it builds either the
            // per-triangle face buffer with its target, or the depth target plus a view texture.
            Device dev = Manager.Direct3DDevice;

            int count = Pmx.VertexList.Count;

            if (count <= 0) return;

            #region 整理顶点用纹理缓冲区
            // One vertex buffer serves the culling texture and, in the depth path, the view
            // texture.
            var cb = new DataTextureVertexBuffer(dev, count,
                DrawVertexEffect.VertexLayout.StrideSize,
                DrawVertexEffect.VertexLayout.Declaration(dev));
            m_zCullingTex = new DataTexture(dev, count, cb, true);
            m_zCullingTex.RegisterBuffer(Manager);
            m_zCullingTex.BufCopyAtDraw = false;

            // 写入顶点数据数据
            var pos = m_zCullingTex.GetVertexPositions();
            // Indices are filled in below rather than through CreateVertex's index flag; each
            // becomes IxToV4(i + 1).
            var data = this.CreateVertex(pos);
            for (int i = 0; i < data.Length; ++i)
            {
                data[i].Vx = DrawVertexEffect.IxToV4(i + 1);
            }
            m_zCullingTex.SetVertexData(data);
            #endregion

            // The face-based method needs the transformed texture. The field is cleared directly,
            // which bypasses the property setter and its rebuild.
            if (Pmx == null || TransformedTexture == null)
                m_faceBaseCulling = false;
            if (FaceBaseCulling)
            {
                // Face path: a per-triangle corner buffer plus a four-float target registered with
                // RestoreManager.
                m_vxBuf.CreateBuffer(Manager.Direct3DDevice,
                    Pmx, TransformedTexture);
                m_vxRenderBuf = new MultiRenderBuffer(
                    Manager, Format.A32B32G32R32F);
                Manager.RestoreManager.AppendMultiRenderBuffer(m_vxRenderBuf);
            }
            else
            {
                #region 用于裁剪的数据
                // Depth path: a single-float target and a view texture that yields each vertex's
                // view-space Z.
                m_zBuf = new MultiRenderBuffer(Manager, Format.R32F);
                Manager.RestoreManager.AppendMultiRenderBuffer(m_zBuf);

                // 计算顶点变换数据数据集
                m_viewTex = new DataTexture(dev, count, cb);
                m_viewTex.RegisterBuffer(Manager);
                #endregion
            }
        }
        /// <summary>
        /// 清空顶点渲染数据
        /// </summary>
        private void ReleaseVertexCullingBuf()
        {
            #region 释放用于裁剪的数据
            // Releases the resources of both culling paths, whichever one was built. Registered
            // objects are unregistered before being disposed.
            if (m_zBuf != null)
            {
                Manager.RestoreManager.RemoveMultiRenderBuffer(m_zBuf);
                m_zBuf.Dispose();
                m_zBuf = null;
            }
            #endregion

            #region 释放整理顶点用纹理缓冲区
            if (m_zCullingTex != null)
            {
                m_zCullingTex.UnRegisterBuffer(Manager);
                m_zCullingTex.Dispose();
                m_zCullingTex = null;
            }
            #endregion

            #region 释放顶点计算数据数据
            if (m_viewTex != null)
            {
                m_viewTex.UnRegisterBuffer(Manager);
                m_viewTex.Dispose();
                m_viewTex = null;
            }
            #endregion

            // vx area
            #region 释放用于顶点确认的特定画面材质
            m_vxBuf.Dispose();
            // m_vxBuf's Dispose only releases its buffers, so the same instance is reused on the
            // next build.
            if (m_vxRenderBuf != null)
            {
                Manager.RestoreManager.RemoveMultiRenderBuffer(m_vxRenderBuf);
                m_vxRenderBuf.Dispose();
                m_vxRenderBuf = null;
            }
            #endregion
        }

        /// <summary>
        /// UV offset 3
        /// </summary>
        private void CreateBuffer()
        {
            // 释放旧资源
            ReleaseBuffer();

            // 如果模型没有, 不再整理
            if (Pmx == null) return;

            // Builds the per-vertex resources every pass relies on: the flag texture, the point
            // buffer with encoded indices, the projection and screen data textures sharing that
            // buffer, and the normal line buffer.
            Device dev = Manager.Direct3DDevice;

            int count = Pmx.VertexList.Count;

            if (count <= 0) return;

            #region 整理顶点纹理(不可见及选择)
            // One data slot per vertex, filled by UpdateFlags.
            m_flagTex = new DataBufferTexture(dev, count, 1);
            {
                var pos = m_flagTex.GetUVPositions(false);
            }
            #endregion

            #region 整理顶点运算纹理
            var buf = TransformedTexture.PosNormalUV.GetVertexPositions();
            // With index true, each point gets its encoded index, which the vertex-index pass
            // uses.
            var data = this.CreateVertex(buf, true);

            m_vb = new DataTextureVertexBuffer(dev, count,
                DrawVertexEffect.VertexLayout.StrideSize,
                DrawVertexEffect.VertexLayout.Declaration(dev));
            m_vb.SetVertexData<VertexLayout>(data);
            // m_projTex keeps BufCopyAtDraw off and is copied explicitly in GetProjectedVertex.
            // m_screenTex turns it on and is read with GetData right after its Draw.
            m_projTex = new DataTextureDual(dev, count, m_vb);
            m_projTex.RegisterBuffer(Manager);
            m_projTex.BufCopyAtDraw = false;
            m_screenTex = new DataTexture(dev, count, m_vb);
            m_screenTex.RegisterBuffer(Manager);
            m_screenTex.BufCopyAtDraw = true;
            #endregion

            #region 整理法线图
            var nor = this.CreateNormal();
            // Two vertices per source vertex, as produced by CreateNormal.
            m_vbNormal = new DataTextureVertexBuffer(dev, nor.Length,
                DrawVertexEffect.VertexLayout.StrideSize,
                DrawVertexEffect.VertexLayout.Declaration(dev));
            m_vbNormal.SetVertexData<VertexLayout>(nor);
            #endregion
        }
        /// <summary>
        /// 清空顶点渲染数据
        /// </summary>
        public void ReleaseBuffer()
        {
            #region 清空整理顶点运算纹理
            // Disposes each per-vertex resource, unregistering the data textures first; the null
            // checks let it run twice or before any build.
            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }
            if (m_vbNormal != null)
            {
                m_vbNormal.Dispose();
                m_vbNormal = null;
            }
            if (m_flagTex != null)
            {
                m_flagTex.Dispose();
                m_flagTex = null;
            }
            if (m_screenTex != null)
            {
                m_screenTex.UnRegisterBuffer(Manager);
                m_screenTex.Dispose();
                m_screenTex = null;
            }
            if (m_projTex != null)
            {
                m_projTex.UnRegisterBuffer(Manager);
                m_projTex.Dispose();
                m_projTex = null;
            }
            #endregion
        }

        /// <summary>
        /// Rebuilds the face-index buffers from the current model, but only while FaceColorDraw is
        /// on.
        /// </summary>
        public void UpdateFaceColorBuf()
        {
            if (FaceColorDraw) CreateFaceColorBuf();
        }
        /// <summary>
        /// Needs a model with vertices and a transformed texture; otherwise it stops after
        /// releasing.
        /// </summary>
        private void CreateFaceColorBuf()
        {
            ReleaseFaceColorBuf();

            if (Pmx == null || TransformedTexture == null)
                return;

            Device dev = Manager.Direct3DDevice;

            int count = Pmx.VertexList.Count;

            if (count <= 0) return;

            m_faceBuf.CreateBuffer(
                Manager.Direct3DDevice, Pmx, TransformedTexture);

            // Four-float target for face numbers, registered with RestoreManager.
            m_faceRenderBuf = new MultiRenderBuffer(
                Manager, Format.A32B32G32R32F);
            Manager.RestoreManager.AppendMultiRenderBuffer(m_faceRenderBuf);
        }
        private void ReleaseFaceColorBuf()
        {
            // As with m_vxBuf, Dispose only releases the buffers, and the instance stays usable.
            m_faceBuf.Dispose();

            #region 释放用于顶点确认的特定画面材质
            if (m_faceRenderBuf != null)
            {
                Manager.RestoreManager.RemoveMultiRenderBuffer(m_faceRenderBuf);
                m_faceRenderBuf.Dispose();
                m_faceRenderBuf = null;
            }
            #endregion
        }

        // 权重图 - 现使用 2 张纹理来存储数据
        private void CreateWeightBuf()
        {
            // 释放旧资源
            ReleaseWeightBuf();

            // Two data slots per vertex: bone indices, then weight values.
            if (Pmx == null || TransformedTexture == null) return;

            Device device = Manager.Direct3DDevice;

            int count = Pmx.VertexList.Count;

            if (count <= 0) return;

            m_weightTex = new DataBufferTexture(device, count, 2);
        }
        /// <summary>
        /// Fills the weight texture, recreating it when the vertex count has changed. F1 takes the
        /// four bone indices and F2 the four weights, from slots 0 to 3 of each vertex's weight
        /// list.
        /// </summary>
        public void UpdateWeight()
        {
            if (Pmx == null) return;
            if (m_weightTex == null || m_weightTex.DataCount != Pmx.VertexList.Count)
            {
                CreateWeightBuf();
                if (m_weightTex == null) return;
            }
            var data = new DataTextureDual.Float4x2[m_weightTex.DataCount];
            for (int i = 0; i < data.Length; ++i)
            {
                // Reads four weight entries for every vertex.
                var wei = Pmx.VertexList[i].Weight;
                data[i].F1.X = wei[0].Bone; data[i].F1.Y = wei[1].Bone;
                data[i].F1.Z = wei[2].Bone; data[i].F1.W = wei[3].Bone;
                data[i].F2.X = wei[0].Value; data[i].F2.Y = wei[1].Value;
                data[i].F2.Z = wei[2].Value; data[i].F2.W = wei[3].Value;
            }
            m_weightTex.SetData(data);
        }
        private void ReleaseWeightBuf()
        {
            if (m_weightTex != null)
            {
                m_weightTex.Dispose();
                m_weightTex = null;
            }
        }

        /// <summary>
        /// Writes 1 or 0 for Masked into X and for Selected into Y. Only the shorter of Flags and
        /// the buffer is walked, so extra texture slots keep their earlier values.
        /// </summary>
        public void UpdateFlags()
        {
            if (m_flagTex == null) return;
            if (m_flagsBuf == null || m_flagsBuf.Length != m_flagTex.DataCount)
            {
                m_flagsBuf = new Vector4[m_flagTex.DataCount];
            }
            int ma = Math.Min(Flags.Length, m_flagsBuf.Length);
            for (int i = 0; i < ma; ++i)
            {
                m_flagsBuf[i].X = Flags[i].Masked ? 1 : 0;
                m_flagsBuf[i].Y = Flags[i].Selected ? 1 : 0;
            }
            m_flagTex.SetData(m_flagsBuf);
        }
        #endregion

        /// <summary>
        /// 渲染用的 effect, 只需创建一次即可
        /// </summary>
        private void InitializeEffect()
        {
            // 释放旧对象
            ReleaseEffect();

            // 创建设备对象
            Device device = Manager.Direct3DDevice;

            // Compiled from the VertexEf resource without validation and registered with
            // RestoreManager; each handle below names a parameter of that effect.
            m_ef = Effect.FromMemory(device,
                PmxEditorLib.Properties.Resources.VertexEf,
                ShaderFlags.SkipValidation);
            Manager.RestoreManager.AppendEffect(m_ef);

            m_ehPNTex = m_ef.GetParameter(null, "PNTex");
            m_ehZPlot = m_ef.GetParameter(null, "ZPlot");
            m_ehVxTex = m_ef.GetParameter(null, "VxTex");
            m_ehFlagTex = m_ef.GetParameter(null, "FlagTex");
            m_ehCullTex = m_ef.GetParameter(null, "CullTex");

            m_ehProjTex = m_ef.GetParameter(null, "ProjTex");
            m_ehWeightTex = m_ef.GetParameter(null, "WeightTex");

            m_ehWVP = m_ef.GetParameter(null, "WVP");
            m_ehWorld = m_ef.GetParameter(null, "World");
            m_ehView = m_ef.GetParameter(null, "View");
            m_ehProjection = m_ef.GetParameter(null, "Projection");
            m_ehViewport = m_ef.GetParameter(null, "Viewport");

            m_ehPNTexOffset = m_ef.GetParameter(null, "PNTexOffset");
            m_ehVertexCulling = m_ef.GetParameter(null, "VertexCulling");
            m_ehProjTexOffset = m_ef.GetParameter(null, "ProjTexOffset");

            m_ehEnableSelect = m_ef.GetParameter(null, "EnableSelect");

            m_ehVertexColor = m_ef.GetParameter(null, "VertexColor");
            m_ehSVertexColor = m_ef.GetParameter(null, "SVertexColor");

            m_ehVertexVisible = m_ef.GetParameter(null, "VertexVisible");
            m_ehSVertexVisible = m_ef.GetParameter(null, "SVertexVisible");

            m_ehZPlotOffset = m_ef.GetParameter(null, "ZPlotOffset");
            m_ehVxPixelOffset = m_ef.GetParameter(null, "VxPixelOffset");

            m_ehNormalLength = m_ef.GetParameter(null, "NormalLength");
            m_ehNormalColor = m_ef.GetParameter(null, "NormalColor");
            m_ehSNormalColor = m_ef.GetParameter(null, "SNormalColor");
            m_ehNormalVisible = m_ef.GetParameter(null, "NormalVisible");
            m_ehSNormalVisible = m_ef.GetParameter(null, "SNormalVisible");

            m_ehEnableWeight = m_ef.GetParameter(null, "EnableWeight");
            m_ehWeightBone = m_ef.GetParameter(null, "WeightBone");
            m_ehWeightColorHigh = m_ef.GetParameter(null, "WeightColorHigh");
            m_ehWeightColorLow = m_ef.GetParameter(null, "WeightColorLow");
            m_ehWeightColorNone = m_ef.GetParameter(null, "WeightColorNone");
            m_ehWeightColorOver = m_ef.GetParameter(null, "WeightColorOver");
        }

        /// <summary>
        /// Copies the device's world, view and projection transforms into the effect, and their
        /// product in world × view × projection order as WVP.
        /// </summary>
        private void UpdateGeometryParameter()
        {
            Device dev = Manager.Direct3DDevice;

            #region 从 DX9 中获取矩阵作为需要的矩阵(无法设置一次)
            Matrix world = dev.GetTransform(TransformState.World);
            Matrix view = dev.GetTransform(TransformState.View);
            Matrix projection = dev.GetTransform(TransformState.Projection);

            m_ef.SetValue(m_ehWorld, world);
            m_ef.SetValue(m_ehView, view);
            m_ef.SetValue(m_ehProjection, projection);
            m_ef.SetValue(m_ehWVP, world * view * projection);
            #endregion
        }
        /// <summary>
        /// Binds the transformed position/normal texture when present; called at the start of each
        /// Draw.
        /// </summary>
        private void UpdateEffectParameterPre()
        {
            if (TransformedTexture.PNBuffer != null)
            {
                m_ef.SetTexture(m_ehPNTex, TransformedTexture.PNBuffer.TargetTex);
            }
        }
        /// <summary>
        /// Uploads the rest of the per-frame state: the culling textures when culling is on, the
        /// flag texture (refreshed first unless updateFlags is false), the projection texture,
        /// texel offsets, colours and visibility switches. Weight settings are uploaded when
        /// enabled.
        /// </summary>
        private void UpdateEffectParameter(bool updateFlags = true)
        {
            if (VertexCulling)
            {
                if (m_zBuf != null)
                {
                    var rb = m_zBuf.GetBuffer(Manager);
                    m_ef.SetTexture(m_ehZPlot, rb.TargetTex);
                }
                if (m_zCullingTex != null)
                {
                    m_ef.SetTexture(m_ehCullTex, m_zCullingTex.Buffer.TargetTex);
                }
                else
                {
                    m_ef.SetTexture(m_ehCullTex, null);
                }

                #region 针对区域裁剪方式
                if (m_vxRenderBuf != null)
                {
                    var rb = m_vxRenderBuf.GetBuffer(Manager);
                    m_ef.SetTexture(m_ehVxTex, rb.TargetTex);
                    // 移位
                    if (m_ehVxPixelOffset != null)
                    {
                        // Half a texel in each direction: for an 800×600 target the offset is
                        // (1/1600, 1/1200).
                        Vector2 offset = new Vector2(
                            1f / (2 * rb.TexSize.Width),
                            1f / (2 * rb.TexSize.Height));
                        m_ef.SetValue(m_ehVxPixelOffset, offset);
                    }
                }
                #endregion
            }
            if (updateFlags) UpdateFlags();
            // Requires CreateBuffer to have built m_flagTex and m_projTex.
            m_ef.SetTexture(m_ehFlagTex, m_flagTex.Buffer);
            m_ef.SetTexture(m_ehProjTex, m_projTex.Buffer.TargetTex);

            if (TransformedTexture.PosNormalUV != null)
            {
                m_ef.SetValue(m_ehPNTexOffset,
                    TransformedTexture.PosNormalUV.UnitOffset);
            }
            m_ef.SetValue(m_ehVertexCulling, VertexCulling);
            m_ef.SetValue(m_ehProjTexOffset,
                m_projTex.UnitOffset);
            
            // Selection data is needed when either selected points or selected normals are shown.
            m_ef.SetValue(m_ehEnableSelect,
                EnableSelectedVertex || EnableSelectedNormal);

            // Vertex
            m_ef.SetValue(m_ehVertexColor, new Color4(VertexColor));
            m_ef.SetValue(m_ehSVertexColor, new Color4(SelectedVertexColor));

            m_ef.SetValue(m_ehVertexVisible, EnableVertex);
            m_ef.SetValue(m_ehSVertexVisible, EnableSelectedVertex);

            // Normal
            m_ef.SetValue(m_ehNormalLength, NormalLength);
            m_ef.SetValue(m_ehNormalColor, new Color4(this.NormalColor));
            m_ef.SetValue(m_ehSNormalColor, new Color4(this.SelectedNormalColor));

            m_ef.SetValue(m_ehNormalVisible, EnableNormal);
            m_ef.SetValue(m_ehSNormalVisible, EnableSelectedNormal);

            // weight
            m_ef.SetValue(m_ehEnableWeight, EnableBoneWeight);
            // The weight texture and colours are uploaded only while weights are shown.
            if (EnableBoneWeight)
            {
                if (m_weightTex != null)
                {
                    m_ef.SetTexture(m_ehWeightTex,
                    m_weightTex.Buffer);
                }
                m_ef.SetValue(m_ehWeightBone, WeightBone);
                m_ef.SetValue(m_ehWeightColorHigh, new Color4(WeightColorHigh));
                m_ef.SetValue(m_ehWeightColorLow, new Color4(WeightColorLow));
                m_ef.SetValue(m_ehWeightColorNone, new Color4(WeightColorNone));
                m_ef.SetValue(m_ehWeightColorOver, WeightColorOver);
            }
        }

        /// <summary>
        /// 释放渲染 Effect 资源
        /// </summary>
        private void ReleaseEffect()
        {
            // Handles are disposed before the effect, and the effect is removed from
            // RestoreManager before it is disposed.
            if (m_ehPNTex != null)
            {
                m_ehPNTex.Dispose();
                m_ehPNTex = null;
            }

            if (m_ehZPlot != null)
            {
                m_ehZPlot.Dispose();
                m_ehZPlot = null;
            }
            if (m_ehVxTex != null)
            {
                m_ehVxTex.Dispose();
                m_ehVxTex = null;
            }
            if (m_ehFlagTex != null)
            {
                m_ehFlagTex.Dispose();
                m_ehFlagTex = null;
            }
            if (m_ehCullTex != null)
            {
                m_ehCullTex.Dispose();
                m_ehCullTex = null;
            }

            if (m_ehProjTex != null)
            {
                m_ehProjTex.Dispose();
                m_ehProjTex = null;
            }

            if (m_ehWVP != null)
            {
                m_ehWVP.Dispose();
                m_ehWVP = null;
            }
            
            if (m_ehPNTexOffset != null)
            {
                m_ehPNTexOffset.Dispose();
                m_ehPNTexOffset = null;
            }
            if (m_ehVertexCulling != null)
            {
                m_ehVertexCulling.Dispose();
                m_ehVertexCulling = null;
            }
            if (m_ehProjTexOffset != null)
            {
                m_ehProjTexOffset.Dispose();
                m_ehProjTexOffset = null;
            }

            if (m_ehVertexColor != null)
            {
                m_ehVertexColor.Dispose();
                m_ehVertexColor = null;
            }
            if (m_ehSVertexColor != null)
            {
                m_ehSVertexColor.Dispose();
                m_ehSVertexColor = null;
            }

            if (m_ehVertexVisible != null)
            {
                m_ehVertexVisible.Dispose();
                m_ehVertexVisible = null;
            }
            if (m_ehSVertexVisible != null)
            {
                m_ehSVertexVisible.Dispose();
                m_ehSVertexVisible = null;
            }

            if (m_ehZPlotOffset != null)
            {
                m_ehZPlotOffset.Dispose();
                m_ehZPlotOffset = null;
            }
            if (m_ehVxPixelOffset != null)
            {
                m_ehVxPixelOffset.Dispose();
                m_ehVxPixelOffset = null;
            }

            if (m_ehNormalLength != null)
            {
                m_ehNormalLength.Dispose();
                m_ehNormalLength = null;
            }
            if (m_ehNormalColor != null)
            {
                m_ehNormalColor.Dispose();
                m_ehNormalColor = null;
            }
            if (m_ehSNormalColor != null)
            {
                m_ehSNormalColor.Dispose();
                m_ehSNormalColor = null;
            }
            if (m_ehNormalVisible != null)
            {
                m_ehNormalVisible.Dispose();
                m_ehNormalVisible = null;
            }
            if (m_ehSNormalVisible != null)
            {
                m_ehSNormalVisible.Dispose();
                m_ehSNormalVisible = null;
            }

            if (m_ehEnableWeight != null)
            {
                m_ehEnableWeight.Dispose();
                m_ehEnableWeight = null;
            }
            if (m_ehWeightBone != null)
            {
                m_ehWeightBone.Dispose();
                m_ehWeightBone = null;
            }
            if (m_ehWeightColorHigh != null)
            {
                m_ehWeightColorHigh.Dispose();
                m_ehWeightColorHigh = null;
            }
            if (m_ehWeightColorLow != null)
            {
                m_ehWeightColorLow.Dispose();
                m_ehWeightColorLow = null;
            }
            if (m_ehWeightColorNone != null)
            {
                m_ehWeightColorNone.Dispose();
                m_ehWeightColorNone = null;
            }
            if (m_ehWeightColorOver != null)
            {
                m_ehWeightColorOver.Dispose();
                m_ehWeightColorOver = null;
            }
            // effect
            if (m_ef != null)
            {
                Manager.RestoreManager.RemoveEffect(m_ef);
                m_ef.Dispose();
                m_ef = null;
            }
        }

        /// <summary>
        /// 注意:函数中全部渲染完毕, 渲染对象被替换
        /// 可见度渲染必须全部渲染完毕后被取得, 不得在使用替换的 Surface 进行
        /// </summary>
        public void Draw(bool drawScreen = true)
        {
            // The order is fixed: optional culling, then projection, then the screen passes.
            // Exceptions end the effect and are swallowed, and the render target is reset in every
            // case.
            try
            {
                if (!Enable)
                {
                    return;
                }
                if (TransformedTexture.PNBuffer == null) return;

                bool setPara = false;
                Device dev = Manager.Direct3DDevice;

                // Antialiasing is off for the data passes and restored after the projection pass.
                var multisample = dev.GetRenderState<bool>(RenderState.MultisampleAntialias);
                dev.SetRenderState(RenderState.MultisampleAntialias, false);

                // 设定 effect 参数, 确保至少一次调用 UpdateEffectParameter()
                UpdateEffectParameterPre();
                // setParameter runs at most once per Draw, so the matrices on the device at its
                // first call serve all later passes of that Draw.
                Action setParameter = () =>
                {
                    if (!setPara)
                    {
                        UpdateGeometryParameter();
                        this.UpdateEffectParameter();
                        setPara = true;
                    }
                };

                if (VertexCulling)
                {
                    UpdateGeometryParameter();
                    if (FaceBaseCulling && m_vxBuf != null)
                    {
                        // Face path: draws the enabled materials into m_vxRenderBuf with tecVxCol,
                        // then runs tecZCull_Vx over the culling texture.
                        var rb = m_vxRenderBuf.GetBuffer(Manager);

                        Manager.ChangeRenderTarget(rb);

                        m_vxBuf.Draw(dev, m_ef,
                            new Action(() => { m_ef.Technique = tecVxCol; }),
                            ModelEf.EnableParts);

                        Manager.ResetRenderTarget();
                        
                        setParameter();
                        m_ef.Technique = tecZCull_Vx;
                        m_zCullingTex.Draw(dev, m_ef);
                    }
                    else if (m_zBuf != null)
                    {
                        #region 操作区域变换纹理
                        // Depth path: renders view-space data for every vertex and reads back the
                        // range of its Z values.
                        m_ef.Technique = tecView;
                        m_viewTex.Draw(dev, m_ef);
                        var data = m_viewTex.GetData();
                        float min = float.MaxValue;
                        float max = float.MinValue;
                        for (int i = 0; i < data.Length; ++i)
                        {
                            min = Math.Min(min, data[i].Z);
                            max = Math.Max(max, data[i].Z);
                        }
                        // Widens the range by 10%, so Z from 5 to 20 becomes 4.5 to 22. It is then
                        // clamped to the camera's near and far planes for a tighter projection.
                        min *= 0.9f;
                        max *= 1.1f;

                        Camera cam = Manager.Camera;
                        Matrix prj = cam.GetProjectionMatrix(
                            Math.Max(min, cam.ZNearPlane),
                            Math.Min(max, cam.ZFarPlane));
                        Matrix oldprj = dev.GetTransform(TransformState.Projection);
                        dev.SetTransform(TransformState.Projection, prj);

                        var rb = m_zBuf.GetBuffer(Manager);
                        m_ef.SetValue(m_ehZPlotOffset, new Vector2(
                            1f / (2 * rb.TexSize.Width), 1f / (2 * rb.TexSize.Height)));
                        m_zBuf.SetRenderTarget(Manager);
                        // Cleared to white and depth 1 before the model's depth is drawn.
                        dev.Clear(ClearFlags.Target | ClearFlags.ZBuffer,
                            new Color4(1, 1, 1, 1), 1.0f, 0);
                        // The Z-enable state is saved and restored around DrawEffect_ModelZ.
                        bool ztest = dev.GetRenderState<bool>(RenderState.ZEnable);

                        ModelEf.DrawEffect_ModelZ(false);

                        Manager.ResetRenderTarget();

                        dev.SetRenderState(RenderState.ZEnable, ztest);

                        setParameter();
                        m_ef.Technique = tecZCull_Zplot;
                        m_zCullingTex.Draw(dev, m_ef);

                        // The original projection goes back on the device after the culling pass.
                        dev.SetTransform(TransformState.Projection, oldprj);
                        #endregion
                    }
                }

                // Makes sure the parameters are set even when culling is off.
                setParameter();
                m_projTex.Draw(dev, m_ef,
                    new Action(() => { m_ef.Technique = tecProjm; }),
                    new Action(() => { m_ef.Technique = tecProj1; }),
                    new Action(() => { m_ef.Technique = tecProj2; }));

                Manager.ResetRenderTarget();
                dev.SetRenderState(RenderState.MultisampleAntialias, multisample);

                // With drawScreen false, Draw stops after the data passes, which is what
                // GetVertexPositions needs.
                if (!drawScreen)
                {
                    return;
                }

                // 下面为渲染画面
                Action draw = () =>
                {
                    // Draws every pass of the current technique over all m_vb.Count points.
                    for (int i = 0, ma = m_ef.Begin(); i < ma; ++i)
                    {
                        m_ef.BeginPass(i);
                        dev.DrawPrimitives(PrimitiveType.PointList, 0, m_vb.Count);
                        m_ef.EndPass();
                    }
                    m_ef.End();
                };
                #region 渲染顶点
                // Z test is off so points show through surfaces.
                if (EnableVertex || EnableSelectedVertex)
                {
                    m_vb.Set(dev);
                    m_ef.Technique = tecDrawVertex;
                    bool zw = dev.GetRenderState<bool>(RenderState.ZEnable);
                    dev.SetRenderState(RenderState.ZEnable, false);

                    // When weights are shown over the selection, a first draw at PointSize + 2
                    // runs with EnableWeight, VertexVisible and WeightColorOver off. Those three
                    // parameters are then restored for the main draw on top.
                    if (EnableBoneWeight &&
                        WeightColorOver && EnableSelectedVertex)
                    {
                        m_ef.SetValue(m_ehEnableWeight, false);
                        m_ef.SetValue(m_ehVertexVisible, false);
                        m_ef.SetValue(m_ehWeightColorOver, false);
                        dev.SetRenderState(RenderState.PointSize, PointSize + 2);

                        draw();

                        m_ef.SetValue(m_ehEnableWeight, EnableBoneWeight);
                        m_ef.SetValue(m_ehVertexVisible, EnableVertex);
                        m_ef.SetValue(m_ehWeightColorOver, WeightColorOver);
                    }

                    dev.SetRenderState(RenderState.PointSize, PointSize);
                    draw();

                    dev.SetRenderState(RenderState.ZEnable, zw);
                }
                #endregion
                #region 渲染顶点项目
                if (EnableVertexIndex)
                {
                    // Cleared to zero so empty pixels decode to -1. Z test and blending are off so
                    // each point writes its encoded index unaltered.
                    int mrt = m_indexBuf.SetRenderTarget(Manager);
                    dev.Clear(ClearFlags.Target,
                        new Color4(0f, 0f, 0f, 0f), 1.0f, 0);
                    m_vb.Set(dev);
                    m_ef.Technique = tecDrawVertexIndex;
                    dev.SetRenderState(RenderState.PointSize, this.PointSize);
                    bool ztest = dev.GetRenderState<bool>(RenderState.ZEnable);
                    dev.SetRenderState(RenderState.ZEnable, false);
                    bool alpha = dev.GetRenderState<bool>(RenderState.AlphaBlendEnable);
                    dev.SetRenderState(RenderState.AlphaBlendEnable, false);
                    draw();

                    dev.SetRenderState(RenderState.ZEnable, ztest);
                    dev.SetRenderState(RenderState.AlphaBlendEnable, alpha);
                    Manager.ResetRenderTarget();
                    // After rendering, the target is copied into the matching system surface for
                    // GetVertexIndices_VertexIndex.
                    UpdateIndexSysBuffer();
                    if (m_indexBuf != null && m_indexBuf.Buffer != null &&
                        m_indexSysBuf != null && m_indexBuf.Buffer.InRange(mrt) &&
                        m_indexSysBuf.InRange(mrt))
                    {
                        dev.GetRenderTargetData(
                            m_indexBuf.Buffer[mrt].Target, m_indexSysBuf[mrt].Target);
                    }
                }
                #endregion
                #region 渲染法线
                if (EnableNormal || EnableSelectedNormal)
                {
                    // Draws Count / 2 line segments, one per vertex.
                    m_vbNormal.Set(dev);
                    m_ef.Technique = tecDrawNormal;
                    bool ztest = dev.GetRenderState<bool>(RenderState.ZEnable);
                    dev.SetRenderState(RenderState.ZEnable, false);
                    for (int i = 0, ma = m_ef.Begin(); i < ma; ++i)
                    {
                        m_ef.BeginPass(i);
                        dev.DrawPrimitives(PrimitiveType.LineList, 0, m_vbNormal.Count / 2);
                        m_ef.EndPass();
                    }
                    m_ef.End();

                    dev.SetRenderState(RenderState.ZEnable, ztest);
                }
                #endregion

                #region 材质序号渲染
                if (FaceColorDraw)
                {
                    // The face buffer's Draw clears the target itself. With FaceColorDraw_Both,
                    // culling is switched off around it and then restored.
                    int mrt = m_faceRenderBuf.SetRenderTarget(Manager);
                    Cull cullmode = Cull.Counterclockwise;
                    if (FaceColorDraw_Both)
                    {
                        cullmode = dev.GetRenderState<Cull>(RenderState.CullMode);
                        dev.SetRenderState<Cull>(RenderState.CullMode, Cull.None);
                    }
                    m_faceBuf.Draw(dev, m_ef,
                        new Action(() => { m_ef.Technique = tecFaceCol; }),
                        ModelEf.EnableParts);

                    if (FaceColorDraw_Both)
                    {
                        dev.SetRenderState<Cull>(RenderState.CullMode, cullmode);
                    }

                    // The target is copied to system memory for GetFaceIndex.
                    UpdateFaceSysBuffer();
                    if (m_faceRenderBuf != null && m_faceRenderBuf.Buffer != null &&
                        m_faceSysBuf != null && m_faceRenderBuf.Buffer.InRange(mrt) &&
                        m_faceSysBuf.InRange(mrt))
                    {
                        dev.GetRenderTargetData(
                            m_faceRenderBuf.Buffer[mrt].Target, m_faceSysBuf[mrt].Target);
                    }

                    Manager.ResetRenderTarget();
                }
                #endregion
            }
            catch (Exception)
            {
                // Ends the effect after a failure; the exception is not passed on.
                m_ef.End();
            }
            finally
            {
                Manager.ResetRenderTarget();
            }
        }

        /// <summary>
        /// Same rules as UpdateFaceSysBuffer, applied to the vertex-index target and its copies.
        /// </summary>
        private void UpdateIndexSysBuffer()
        {
            if (m_indexBuf == null || m_indexBuf.Buffer == null)
                return;
            bool recreate = false;
            if (m_indexSysBuf == null || m_indexSysBuf.Length != m_indexBuf.Buffer.Length)
            {
                recreate = true;
            }
            else if (m_indexSysBuf.Length == m_indexBuf.Buffer.Length)
            {
                for (int i = 0; i < m_indexSysBuf.Length; ++i)
                {
                    if (m_indexSysBuf[i].TexSize != m_indexBuf.Buffer[i].TexSize)
                    {
                        recreate = true;
                        break;
                    }
                }
            }
            if (recreate)
            {
                ReleaseIndexSysBuffer();
                Device dev = Manager.Direct3DDevice;
                m_indexSysBuf = new RenderBuffer[m_indexBuf.Buffer.Length];
                for (int i = 0; i < m_indexSysBuf.Length; ++i)
                {
                    m_indexSysBuf[i] = new RenderBuffer();
                    m_indexSysBuf[i].CreateSystemBuffer(
                        dev, m_indexBuf.Buffer[i].TexSize, m_indexBuf.Buffer[i].Format);
                }
            }
        }
        private void ReleaseIndexSysBuffer()
        {
            if (m_indexSysBuf != null)
            {
                for (int i = 0; i < m_indexSysBuf.Length; ++i)
                {
                    if (m_indexSysBuf[i] != null)
                    {
                        m_indexSysBuf[i].Dispose();
                        m_indexSysBuf[i] = null;
                    }
                }
                m_indexSysBuf = null;
            }
        }

        /// <summary>
        /// 获取最近的顶点图变换数据
        /// 该参数的有效期为下次调用 Draw 之前
        /// </summary>
        /// <param name="update">是否这次重新获取</param>
        public DataTextureDual.Float4x2[] GetProjectedVertex(bool update = true)
        {
            // Returns the shared m_projBuf itself, which is overwritten on the next update; with
            // update false the previous data comes back unchanged. Returns null when no projection
            // texture exists.
            if (m_projTex == null)
            {
                return null;
            }
            if (update)
            {
                Device device = Manager.Direct3DDevice;
                // Pulls the GPU result into the data buffer before reading it.
                m_projTex.CopyToDataBuffer(device);
                m_projTex.GetData(m_projBuf);
            }
            return m_projBuf;
        }
        /// <summary>
        /// Runs the data passes again, then the screen technique, which turns each vertex into
        /// viewport coordinates sized by the index target. Returns the entries whose W is not 0.
        /// </summary>
        public VertexIndexPosition[] GetVertexPositions(bool update = true)
        {
            if (Pmx == null)
            {
                return new VertexIndexPosition[0];
            }
            if (update)
            {
                GetProjectedVertex();
            }

            int count = Pmx.VertexList.Count;
            if (m_projBuf == null || m_screenTex == null || count == 0)
                return new VertexIndexPosition[0];

            var rb = m_indexBuf.GetBuffer(Manager);
            Device dev = Manager.Direct3DDevice;

            // Reruns culling and projection so the screen pass reads fresh data.
            Draw(drawScreen: false);

            // 取得画面上顶点位置
            m_ef.SetValue(m_ehViewport,
                new Vector2(rb.TexSize.Width, rb.TexSize.Height));
            m_ef.Technique = tecScreen;
            m_screenTex.Draw(dev, m_ef, true, null);
            Manager.ResetRenderTarget();

            if (m_screenPos == null || m_screenPos.Length != m_screenTex.DataCount)
            {
                m_screenPos = new Vector4[m_screenTex.DataCount];
            }
            m_screenTex.GetData(m_screenPos);

            List<VertexIndexPosition> res = new List<VertexIndexPosition>(Pmx.VertexList.Count);
            for (int i = 0; i < m_screenPos.Length; ++i)
            {
                // Entries with W equal to 0 are left out.
                if (m_screenPos[i].W != 0)
                {
                    VertexIndexPosition p = default(VertexIndexPosition);
                    p.Index = i;
                    p.Position.X = m_screenPos[i].X;
                    p.Position.Y = m_screenPos[i].Y;
                    p.Position.Z = m_screenPos[i].Z;
                    res.Add(p);
                }
            }
            return res.ToArray();
        }
        /// <summary>
        /// Returns the distinct vertex indices drawn inside rect in the index copy from the last
        /// Draw. A rectangle extending outside the copy is clipped, and a read failure returns
        /// whatever was collected.
        /// </summary>
        public int[] GetVertexIndices_VertexIndex(Rectangle rect)
        {
            if (Pmx == null || Pmx.VertexList.Count == 0 || m_indexSysBuf == null)
                return new int[0];
            if (rect.Left < 0 || rect.Top < 0)
            {
                if (rect.Width * rect.Height <= 1) return new int[0];
            }

            int mrt = Manager.MultiRenderTarget + 1;
            if (!m_indexSysBuf.InRange(mrt)) return new int[0];

            #region VertexIndex
            RenderBuffer rb = m_indexSysBuf[mrt];
            int width = rb.TexSize.Width;
            int height = rb.TexSize.Height;

            if (rect.Right > width || rect.Bottom > height)
            {
                if (rect.Width * rect.Height <= 1) return new int[0];
            }
            rect.Intersect(new Rectangle(0, 0, width, height));
            if (rect.Width <= 0 || rect.Height <= 0) return new int[0];

            Dictionary<int, int> ix = new Dictionary<int, int>(Pmx.VertexList.Count);
            try
            {
                DataRectangle data = rb.TargetTex.LockRectangle(0, rect, LockFlags.None);
                var v4s = new Vector4[rect.Width * rect.Height];
                for (int y = 0; y < rect.Height; y++)
                {
                    // Rows are read one at a time from Pitch offsets because a locked row can be
                    // longer than rect.Width pixels.
                    data.Data.Position = (long)y * data.Pitch;
                    data.Data.ReadRange<Vector4>(v4s, y * rect.Width, rect.Width);
                }
                // Decoded values are offset by one. Zeros and indices outside the model are
                // skipped, and duplicates are kept once.
                foreach (var v in v4s)
                {
                    int vx = V4ToIx(v) - 1;
                    if (Pmx.VertexList.InRange(vx) &&
                        !ix.ContainsKey(vx))
                    {
                        ix.Add(vx, 0);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                rb.TargetTex.UnlockRectangle(0);
            }
            return ix.Keys.ToArray();
            #endregion
        }

        /// <summary>
        /// 获取指定范围内的顶点 ix
        /// 缺点是顶点位置和屏幕上的顶点位置重合的话, 不可能全部检索出来
        /// 但是可以重复使用
        /// </summary>
        public int[] GetVertexIndices(Rectangle rect, VertexIndexPosition[] pos)
        {
            // Pure CPU filter over the positions from GetVertexPositions, clipped to the index
            // target's size. Positions are rounded by adding 0.5, so 10.6 counts as pixel 11, and
            // Rectangle.Contains excludes the right and bottom edges.
            var rb = m_indexBuf.GetBuffer(Manager);
            int width = rb.TexSize.Width;
            int height = rb.TexSize.Height;
            int left = Math.Max(rect.X, 0);
            int top = Math.Max(rect.Y, 0);
            int right = Math.Min(rect.Right, width);
            int bom = Math.Min(rect.Bottom, height);
            List<int> ix = new List<int>(pos.Length);
            Rectangle rectBase = new Rectangle(left, top, right - left, bom - top);

            for (int i = 0; i < pos.Length; ++i)
            {
                int x = (int)(pos[i].Position.X + 0.5f);
                int y = (int)(pos[i].Position.Y + 0.5f);
                if (rectBase.Contains(x, y))
                {
                    ix.Add(pos[i].Index);
                }
            }
            return ix.ToArray();
        }

        /// <summary>
        /// 释放该类对象所有资源
        /// </summary>
        public void Dispose()
        {
            // Releases every resource group, then unregisters and disposes the index target made
            // by the constructor.
            ReleaseBuffer();
            ReleaseIndexSysBuffer();
            ReleaseVertexCullingBuf();
            ReleaseFaceColorBuf();
            ReleaseFaceSysBuffer();
            ReleaseWeightBuf();
            ReleaseEffect();
            if (m_indexBuf != null)
            {
                Manager.RestoreManager.RemoveMultiRenderBuffer(m_indexBuf);
                m_indexBuf.Dispose();
                m_indexBuf = null;
            }
        }
    }
}
