/*
 * Draws a short line from each selected vertex along its normal, so the vertex normals of the
 * loaded model in m_pmx can be inspected. The segments are baked into a managed vertex buffer with
 * two vertices per selected index, starting at the position and ending at position plus normal
 * times NormalLength, all in NormalColor. SetVertexIndex and the color and length setters rebuild
 * the whole buffer. Draw then renders it as a line list against a freshly cleared depth buffer and
 * puts back the Z and vertex-color states it read beforehand.
 */
using System;
using SlimDX.Direct3D9;
using SlimDX;
using PmxLib;
using SDXLib;
using System.Drawing;

namespace PmxViewForm
{
    class DrawNormal : DrawOption, IDisposable
    {
        private static Color DefaultSelectColor = Color.LightGray;
        private static float DefaultNormalLength = 0.2f;

        private Color m_normalColor = DefaultSelectColor;
        private float m_normalLength = DefaultNormalLength;

        /// <summary>
        /// Assigning this field directly does not rebuild the buffer; SetVertexIndex or
        /// UpdateVertexBuffer has to follow, and Draw uses its length as the segment count.
        /// </summary>
        public int[] VertexIndex;
        /// <summary>
        /// バッファ
        /// 頂点を一つづつ書かないとFPSが下がってしまう為
        /// </summary>
        private VertexBuffer m_vb;

        public Color NormalColor
        {
            get { return m_normalColor; }
            set
            {
                m_normalColor = value;
                // Color and length are written into the vertex data itself, so each setter
                // rebuilds the buffer.
                CreateVertexBuffer();
            }
        }

        public float NormalLength
        {
            get { return m_normalLength; }
            set
            {
                m_normalLength = value;
                CreateVertexBuffer();
            }
        }
        
        public DrawNormal(D3DManager manager)
            : base(manager)
        {
            VertexIndex = new int[0];
        }

        /// <summary>
        /// 描画対象の生成
        /// </summary>
        /// <param name="vertexIndex">描画対象の法線描画対象とするインデックス</param>
        public void SetVertexIndex(int[] vertexIndex)
        {
            VertexIndex = null;
            VertexIndex = vertexIndex;
            CreateVertexBuffer();
        }

        /// <summary>
        /// 描画対象のクリア
        /// </summary>
        public void ClearVertexIndex()
        {            
            this.SetVertexIndex(new int[0]);
        }

        /// <summary>
        /// Rebuilds from the current vertex positions and normals, e.g. after the model's vertices
        /// have changed.
        /// </summary>
        public void UpdateVertexBuffer()
        {
            CreateVertexBuffer();
        }

        private void CreateVertexBuffer()
        {
            //バッファの解放
            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }

            int count = VertexIndex.Length;
            // An empty selection leaves m_vb null, which makes Draw return at once; with a
            // non-empty selection m_pmx must already be set.
            if (count <= 0) return;

            int bufCount = count * 2;
            //PositionColoredType / 始点
            CustomVertex.PositionColored[] positionColoredList = new CustomVertex.PositionColored[bufCount];

            //法線の生成
            int normalColor = NormalColor.ToArgb();
            float lineLength = m_normalLength;
            // Holds the highest valid vertex index; with 10 vertices it is 9, so an index of 10 or
            // -1 gets a zero-filled pair instead of throwing, and pair i stays tied to
            // VertexIndex[i].
            int vertexFirst = m_pmx.VertexList.Count - 1;
            
            for (int i = 0, bufIdx = 0; i < count; i++)
            {
                int vertexIdx = VertexIndex[i];
                if (vertexIdx < 0 || vertexFirst < vertexIdx)
                {
                    positionColoredList[bufIdx] = new CustomVertex.PositionColored();
                    positionColoredList[bufIdx + 1] = new CustomVertex.PositionColored();
                }
                else
                {
                    PmxVertex vertex = m_pmx.VertexList[vertexIdx];
                    positionColoredList[bufIdx] = new CustomVertex.PositionColored(
                        vertex.Position.X, vertex.Position.Y, vertex.Position.Z, normalColor);
                    // End point example: position (1,2,3), normal (0,1,0) and length 0.2 give
                    // (1,2.2,3).
                    positionColoredList[bufIdx + 1] = new CustomVertex.PositionColored(
                         vertex.Position.X + vertex.Normal.X * lineLength
                        , vertex.Position.Y + vertex.Normal.Y * lineLength
                        , vertex.Position.Z + vertex.Normal.Z * lineLength
                        , normalColor);

                }

                bufIdx += 2;
            }

            // Managed pool: Direct3D keeps a copy and restores it after a device reset, so no
            // reset handler is registered here.
            m_vb = new VertexBuffer(m_manager.Direct3DDevice, CustomVertex.PositionColored.StrideSize * bufCount, Usage.None,
                CustomVertex.PositionColored.Format, Pool.Managed);
            BufferProc.SetVertexData(m_vb, positionColoredList);
        }

        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            int count = VertexIndex.Length;
            if (m_pmx == null ||
                count <= 0 ||
                m_vb == null) return;

            if (!Enable) return;

            try
            {
                Device device = m_manager.Direct3DDevice;

                // ZEnable and ColorVertex are read first so they can be put back after the draw.
                bool colorVertexState = device.GetRenderState<bool>(RenderState.ColorVertex);
                bool zenableState = device.GetRenderState<bool>(RenderState.ZEnable);

                // Clearing only depth to 1.0 discards the model's depth, so normals are
                // depth-tested against each other but never hidden by surfaces drawn earlier.
                device.Clear(ClearFlags.ZBuffer, System.Drawing.Color.Black.ToArgb(), 1.0f, 0);
                device.SetRenderState(RenderState.ZEnable, true);
                device.SetRenderState(RenderState.ColorVertex, true);
                device.SetRenderState(RenderState.Lighting, false);

                device.SetTexture(0, null);

                device.SetStreamSource(0, m_vb, 0, CustomVertex.PositionColored.StrideSize);
                device.VertexFormat = CustomVertex.PositionColored.Format;
                // The primitive count is the number of segments; the buffer holds twice as many
                // vertices.
                device.DrawPrimitives(PrimitiveType.LineList, 0, count);

                device.SetRenderState(RenderState.ZEnable, zenableState);
                device.SetRenderState(RenderState.ColorVertex, colorVertexState);

                device.SetRenderState(RenderState.Lighting, true);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 全頂点を選択する
        /// </summary>
        public void SelectAll()
        {
            // Selects indices 0 to VertexList.Count-1 in order and rebuilds the buffer once.
            if (m_pmx == null) return;

            int count = m_pmx.VertexList.Count;

            int[] index = new int[count];
            for (int i = 0; i < count; i++) index[i] = i;

            SetVertexIndex(index);
        }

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
            catch (Exception) { }
        }
    }
}
