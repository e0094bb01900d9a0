/*
 * Highlights a set of selected triangles of a PMX model by drawing them in one flat color over the
 * scene. Callers set the selection with SetFaceIndex or ClearFaceIndex, or change FaceColor. Each
 * of these rebuilds a Direct3D vertex buffer: the selection is expanded into the model's vertex
 * indices, each vertex's position and normal are copied, and the color is baked into every vertex.
 * Draw then clears the depth buffer and renders that buffer as a triangle list with lighting off,
 * so the highlight sits on top of what was drawn before it. The buffer is the only device resource
 * held, and Dispose releases it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX;
using SlimDX.Direct3D9;
using System.Drawing;
using PmxLib;
using PmxEditor;
using SDXLib;

namespace PmxViewForm
{
    class DrawFace : DrawOption, IDisposable
    {
        /// <summary>
        /// Default highlight color is red at alpha 235.
        /// </summary>
        private static Color DefaultSelectColor = Color.FromArgb(235, 255, 50, 50);
        
        /// <summary>選択中の面Index</summary>
        public int[] FaceIndex { get; private set; }
        private Color m_faceColor = DefaultSelectColor;
        /// <summary>
        /// The color is stored in every vertex of the buffer, so setting it rebuilds the buffer.
        /// </summary>
        public Color FaceColor
        {
            get
            {
                return m_faceColor;
            }
            set
            {
                m_faceColor = value;
                CreateVertexBuffer();
            }
        }

        VertexBuffer m_vb;
        /// <summary>
        /// Triangle count passed to DrawPrimitives; it is the number of collected vertex indices
        /// divided by three.
        /// </summary>
        private int m_faceCount;

        public DrawFace(SDXLib.D3DManager manager) : base(manager) 
        {
            FaceIndex = new int[0];
        }

        /// <summary>
        /// The array is stored as given rather than copied, so later changes to it are not drawn
        /// until something triggers a rebuild.
        /// </summary>
        public void SetFaceIndex(int[] faceIndex)
        {
            this.FaceIndex = null;
            this.FaceIndex = faceIndex;
            CreateVertexBuffer();
        }

        public void ClearFaceIndex()
        {
            SetFaceIndex(new int[0]);
        }

        /// <summary>
        /// 表示する面情報の作成
        /// </summary>
        void CreateVertexBuffer()
        {
            // The previous buffer is released first, so a rebuild that ends with an empty
            // selection never leaves a stale buffer for Draw.
            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }

            int[] vertexIndex = GetVertexIndexInFace();
            int count = vertexIndex.Length;
            m_faceCount = count / 3;
            // With nothing selected or no model, m_vb stays null, and Draw checks for that before
            // rendering.
            if (count <= 0)
            {
                return;
            }
            CustomVertex.PositionNormalColored[] vertices = new CustomVertex.PositionNormalColored[count];

            // Highest valid vertex index; out-of-range entries become zero vertices so the
            // triangle count stays count / 3.
            int vertexNum = m_pmx.VertexList.Count - 1;
            for (int i = 0; i < count; i++)
            {
                int index = vertexIndex[i];
                // 異常値
                if (index < 0 || vertexNum < index)
                {
                    vertices[i] = default(CustomVertex.PositionNormalColored);
                    continue;
                }

                // 数値取得 座標
                {
                    PmxVertex v = m_pmx.VertexList[index];
                    vertices[i] = new CustomVertex.PositionNormalColored(v.Position.X, v.Position.Y, v.Position.Z, v.Normal.X, v.Normal.Y, v.Normal.Z, FaceColor.ToArgb());
                }
            }

            // 頂点バッファを作成し、マップする
            m_vb = new VertexBuffer(m_manager.Direct3DDevice, CustomVertex.PositionNormalColored.StrideSize * count, Usage.None, CustomVertex.PositionNormalColored.Format, Pool.Managed);
            BufferProc.SetVertexData<CustomVertex.PositionNormalColored>(m_vb, vertices);
        }

        /// <summary>
        /// FaceIndex に使われている頂点Index リストを返す
        /// </summary>
        private int[] GetVertexIndexInFace()
        {
            if (m_pmx == null)
            {
                return new int[0];
            }

            // FaceList is a flat list of vertex indices, three per triangle, so count counts
            // indices, not triangles.
            int count = m_pmx.FaceList.Count;
            bool[] selected = new bool[count];
            int faceNum = FaceIndex.Length;
            for (int i = 0; i < faceNum; i++)
            {
                int faceIndex = FaceIndex[i];
                // Each value is rounded down to the first slot of its triangle, so 6, 7 and 8 all
                // select FaceList[6..8]; one bool per slot makes duplicate selections collapse.
                int index = (faceIndex / 3) * 3;
                // An entry is skipped unless all three slots of its triangle pass InRange on the
                // selection array.
                if (selected.InRange(index) && selected.InRange(index + 1) && selected.InRange(index + 2))
                {
                    selected[index] = true;
                    selected[index + 1] = true;
                    selected[index + 2] = true;
                }
            }

            List<int> vi = new List<int>();
            // Indices come out in FaceList order, not in the order of FaceIndex.
            for (int i = 0; i < count; i++)
            {
                if (selected[i])
                {
                    vi.Add(m_pmx.FaceList[i]);
                }
            }
            return vi.ToArray();
        }

        /// <summary>
        /// 描画を行います
        /// </summary>
        /// <param name="e">描画イベント情報</param>
        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            if (!Enable)
            {
                return;
            }
            // m_vb is null when the selection resolved to no triangles.
            if (m_pmx == null || FaceIndex.Length <= 0 || m_vb == null)
            {
                return;
            }
            // Any exception while drawing is caught and ignored, so a failed frame simply shows no
            // highlight.
            try
            {
                Device device = m_manager.Direct3DDevice;

                // Saved so these two states can be put back after drawing; Lighting is instead set
                // to true afterwards whatever its earlier value was.
                bool cv = device.GetRenderState<bool>(RenderState.ColorVertex);
                bool ze = device.GetRenderState<bool>(RenderState.ZEnable);

                // 深度バッファ消去
                device.Clear(ClearFlags.ZBuffer, Color.Black.ToArgb(), 1.0f, 0);

                // 表示設定
                device.SetRenderState(RenderState.ZEnable, true); // Zバッファ有効
                device.SetRenderState(RenderState.ColorVertex, true); // 頂点カラー有効
                device.SetRenderState(RenderState.Lighting, false); // ライティング無効
                // With no texture bound, the baked vertex color alone gives the surface color.
                device.SetTexture(0, null);

                // データをセット
                device.SetStreamSource(0, m_vb, 0, CustomVertex.PositionNormalColored.StrideSize);
                device.VertexFormat = CustomVertex.PositionNormalColored.Format;

                // ポリゴン描画
                device.DrawPrimitives(PrimitiveType.TriangleList, 0, m_faceCount);

                device.SetRenderState(RenderState.ZEnable, ze);
                device.SetRenderState(RenderState.ColorVertex, cv);
                device.SetRenderState(RenderState.Lighting, true);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Releases the vertex buffer; a later setter call builds a new one.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (m_vb != null)
                {
                    m_vb.Dispose();
                    m_vb = null;
                }
            }
            catch (Exception)
            { }
        }
    }
}
