/*
 * Marks the selected vertices of a PMX model as colored points, or, in weight mode, colors each
 * one by how strongly it is weighted to one bone. The selection comes in through SetVertexIndex,
 * ClearVertexIndex or SelectAll. These, a change to VertexColor or EnableBoneWeight, a change to
 * WeightBoneIndex in weight mode, and the Update methods all rebuild a Direct3D vertex buffer that
 * holds each point's position and final color. Draw clears the depth buffer and renders that
 * buffer as a point list over the scene. BoneWeightData holds the weight-to-color mapping and a
 * query for the vertices a bone affects.
 */
using System;
using System.Collections.Generic;
using SlimDX.Direct3D9;
using System.Drawing;
using SlimDX;
using PmxLib;
using PmxEditor;
using SDXLib;

namespace PmxViewForm
{
    class DrawVertex : DrawOption, IDisposable
    {
        /// <summary>選択中の頂点Index</summary>
        public int[] VertexIndex;
        /// <summary>頂点選択の色</summary>
        private Color m_vertexColor = DefaultSelectColor;
        /// <summary>
        /// The color is baked into the buffer, so setting it rebuilds even in weight mode, where it
        /// is not used.
        /// </summary>
        public Color VertexColor {
            get {
                return m_vertexColor;
            }
            set {
                m_vertexColor = value;
                CreateVertexBuffer();
            }
        }
        /// <summary>
        /// ウェイト表示
        /// </summary>
        internal class BoneWeightData
        {
            /// <summary>
            /// Color for vertices that have no weight slot on the bone; only the instance overload
            /// passes it on.
            /// </summary>
            public Color NonEffectColor = Color.Black;

            public Color[] GetVertexColor(PmxS pmx, int[] vertexIndex, int boneIndex)
            {
                return GetVertexColor(pmx, vertexIndex, boneIndex, NonEffectColor);
            }

            /// <summary>
            /// Returns one color per entry of vertexIndex, in the same order; every entry must be a
            /// valid index into pmx.VertexList.
            /// </summary>
            public static Color[] GetVertexColor(PmxS pmx, int[] vertexIndex, int boneIndex, Color NonEffectColor)
            {
                // 色設定
                int count = vertexIndex.Length;
                Color[] ret = new Color[count];
                for (int i = 0; i < count; i++)
                {
                    PmxVertex v = pmx.VertexList[vertexIndex[i]];
                    ret[i] = GetColor(v, boneIndex, NonEffectColor);
                }
                return ret;
            }

            /// <summary>
            /// Uses the first of the four weight slots whose bone matches; a vertex with no
            /// matching slot gets NonEffectColor.
            /// </summary>
            private static Color GetColor(PmxVertex vertex, int boneIndex, Color NonEffectColor)
            {
                bool f = false;
                float d = 0;
                for (int i = 0; i < 4; i++)
                {
                    if (vertex.Weight[i].Bone == boneIndex)
                    {
                        d = vertex.Weight[i].Value;
                        f = true;
                        break;
                    }
                }
                if (!f)
                {
                    return NonEffectColor;
                }

                // Weight maps from blue to red and is clamped to 0..255. For example, weight 0.5
                // gives r = 127 and the color (127, 0, 128), while weight 1 gives pure red.
                int r = (int)(d * 255f);
                r = r < 0 ? 0 : r;
                r = r > 255 ? 255 : r;
                return Color.FromArgb(r, 0, 255 - r);
            }

            /// <summary>
            /// 指定ボーンにウエイトがかけられてる頂点 Index を返す
            /// </summary>
            public static int[] GetEffectedVertexIndices(PmxS pmx, int[] vertexIndex, int boneIndex)
            {
                int count = vertexIndex.Length;
                
                // The dictionary keys act as a set, so each vertex appears once even if it is
                // listed twice or has several slots on the bone; the values are unused.
                Dictionary<int, int> temp = new Dictionary<int, int>(count);

                for (int i = 0; i < count; i++)
                {
                    PmxVertex v = pmx.VertexList[vertexIndex[i]];
                    for (int j = 0; j < 4; j++)
                    {
                        if (v.Weight[j].Bone == boneIndex && !temp.ContainsKey(vertexIndex[i]))
                        {
                    temp.Add(vertexIndex[i],0);
                        }
                    }
                }
                int[] ret = new int[temp.Keys.Count];
                temp.Keys.CopyTo(ret, 0);
                return ret;
            }
        }
        /// <summary>
        /// 頂点Index選択の表示. があったらウェイトの表示に切り替える
        /// </summary>
        public BoneWeightData BoneWeight;
        /// <summary>
        /// Only weight-mode colors depend on the bone, so the buffer is rebuilt only in that mode.
        /// </summary>
        public int WeightBoneIndex
        {
            get
            {
                return m_weightBoneIndex;
            }
            set
            {
                m_weightBoneIndex = value;
                if (EnableBoneWeight)
                {
                    CreateVertexBuffer();
                }
            }
        }
        bool m_enableBoneWeight;
        /// <summary>
        /// 非頂点選択時ウエイト表示を追加するモード。
        /// </summary>
        public bool EnableBoneWeight
        {
            get
            {
                return m_enableBoneWeight;
            }
            set
            {
                // Setting the same value does nothing, so the event fires only on a real change,
                // and only after the buffer reflects the new mode.
                if (m_enableBoneWeight == value)
                {
                    return;
                }
                m_enableBoneWeight = value;
                CreateVertexBuffer();
                if (EnableBoneWeightChanged != null)
                {
                    EnableBoneWeightChanged(this, EventArgs.Empty);
                }
            }
        }
        public event EventHandler EnableBoneWeightChanged;

        /// <summary>
        /// The buffer holds copies of positions and colors taken at build time, so this method and
        /// UpdateVertexBuffer rebuild it from the model's current vertices and weights.
        /// </summary>
        public void UpdateWeight()
        {
            CreateVertexBuffer();
        }

        private int m_weightBoneIndex = -1;

        VertexBuffer m_vb;

        public DrawVertex(SDXLib.D3DManager manager) : base(manager) 
        {
            VertexIndex = new int[0];
            BoneWeight = new BoneWeightData();
            // EnableBoneWeight is still false here, so this assignment does not build a buffer.
            WeightBoneIndex = -1;
        }

        public void SetVertexIndex(int[] vertexIndex)
        {
            this.VertexIndex = null;
            this.VertexIndex = vertexIndex;
            CreateVertexBuffer();
        }

        public void ClearVertexIndex()
        {
            SetVertexIndex(new int[0]);
        }

        public void UpdateVertexBuffer()
        {
            CreateVertexBuffer();
        }

        /// <summary>
        /// 表示する頂点情報の作成
        /// </summary>
        void CreateVertexBuffer()
        {
            // The previous buffer is released first, so an empty selection never leaves a stale
            // buffer for Draw.
            if (m_vb != null)
            {
                m_vb.Dispose();
                m_vb = null;
            }
            int pointCount = VertexIndex.Length;
            // An empty selection leaves m_vb null, which Draw checks. A non-empty selection needs
            // a loaded model, because the steps below read m_pmx.VertexList.
            if (pointCount <= 0)
            {
                return;
            }
            CustomVertex.PositionColored[] vertices = new CustomVertex.PositionColored[pointCount];

            // 色設定
            int[] argb = new int[pointCount];
            if (m_enableBoneWeight)
            {
                // Colors are fetched one vertex at a time. Out-of-range entries keep argb 0, but
                // the loop below replaces them with zero vertices anyway.
                int count = m_pmx.VertexList.Count;
                for (int i = 0; i < pointCount; i++)
                {
                    int idx = VertexIndex[i];
                    if (idx >= 0 && idx < count)
                    {
                        argb[i] = BoneWeight.GetVertexColor(m_pmx, new int[] { idx }, WeightBoneIndex)[0].ToArgb();
                    }
                }
            }
            else
            {
                int vc = VertexColor.ToArgb();
                for (int i = 0; i < pointCount; i++)
                {
                    argb[i] = vc;
                }
            }

            // Out-of-range indices become zero vertices, so the buffer still holds exactly
            // pointCount points, matching the count Draw uses.
            int vertexNum = m_pmx.VertexList.Count - 1;
            int index;
            for (int i = 0; i < pointCount; i++)
            {
                index = VertexIndex[i];
                // 異常値
                if (index < 0 || vertexNum < index)
                {
                    vertices[i] = default(CustomVertex.PositionColored);
                    continue;
                }

                // 数値取得 座標
                {
                    PmxVertex v = m_pmx.VertexList[index];
                    vertices[i] = new CustomVertex.PositionColored(v.Position.X, v.Position.Y, v.Position.Z, argb[i]);
                }
            }

            // 頂点バッファを作成し、マップする
            m_vb = new VertexBuffer(m_manager.Direct3DDevice, CustomVertex.PositionColored.StrideSize * pointCount, Usage.None, CustomVertex.PositionColored.Format, Pool.Managed);
            BufferProc.SetVertexData<CustomVertex.PositionColored>(m_vb, vertices);
        }

        /// <summary>
        /// Default point color is opaque orange.
        /// </summary>
        private static Color DefaultSelectColor = Color.FromArgb(255, 150, 0);
        public float PointSize = DefaultPointSize;
        /// <summary>
        /// Static fields are initialized before any instance exists, so PointSize starts at 3.
        /// </summary>
        private static float DefaultPointSize = 3.0f;

        /// <summary>
        /// 描画を行います
        /// </summary>
        /// <param name="e">描画イベント情報</param>
        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
            int pointCount = VertexIndex.Length;
            if (m_pmx == null || pointCount <= 0 || m_vb == null)
            {
                return;
            }
            if (!Enable)
            {
                return;
            }

            // Any exception while drawing is caught and ignored, so a failed frame simply shows no
            // points.
            try
            {
                Device device = m_manager.Direct3DDevice;
                // Saved so these two states can be put back after drawing; Lighting is instead set
                // to true afterwards.
                bool cv = device.GetRenderState<bool>(RenderState.ColorVertex);
                bool ze = device.GetRenderState<bool>(RenderState.ZEnable);
                // 深度バッファ消去
                device.Clear(ClearFlags.ZBuffer, Color.Black.ToArgb(), 1.0f, 0);

                // 表示設定
                device.SetRenderState(RenderState.ZEnable, true); // Zバッファ有効
                device.SetRenderState(RenderState.ColorVertex, true); // 頂点カラー有効
                device.SetRenderState(RenderState.Lighting, false); // ライティング無効
                // PointSize is read on every frame, so changing it needs no rebuild.
                device.SetRenderState(RenderState.PointSize, PointSize);

                // データをセット
                device.SetTexture(0, null);
                device.SetStreamSource(0, m_vb, 0, CustomVertex.PositionColored.StrideSize);
                device.VertexFormat = CustomVertex.PositionColored.Format;

                // ポイント描画
                device.DrawPrimitives(PrimitiveType.PointList, 0, pointCount);

                device.SetRenderState(RenderState.ZEnable, ze);
                device.SetRenderState(RenderState.ColorVertex, cv);
                device.SetRenderState(RenderState.Lighting, true);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 全頂点を選択状態にします
        /// </summary>
        public void SelectAll()
        {
            // Without a model, nothing happens and the current selection stays.
            if (m_pmx == null)
            {
                return;
            }
            int count = m_pmx.VertexList.Count;

            int[] indices = new int[count];
            // Builds the indices 0..count-1 in order; for example, 4 vertices give {0, 1, 2, 3}.
            for (int i = 0; i < count; i++)
            {
                indices[i] = i;
            }

            // 頂点選択
            SetVertexIndex(indices);
        }

        /// <summary>
        /// Releases the vertex buffer; a later rebuild creates a new one.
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
