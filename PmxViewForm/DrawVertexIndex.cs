/*
 * Finds which selected vertices lie inside a screen rectangle, in two ways. The color-pick way
 * draws each selected vertex as a point into an offscreen render texture, in a color that encodes
 * its index (ToIndexColor), copies that texture to system memory at the end of each frame, and
 * GetIndices decodes the pixels under the rectangle back into indices (ToIndex). The geometric way
 * projects the selected vertices to screen coordinates, on the CPU or through a DataTextureCalc
 * shader pass, can flag vertices by their transformed face normals, and GetIndices_HighLevel keeps
 * those whose rounded position falls in the rectangle. One render texture and one system-memory
 * copy exist per output, slot 0 for the main back buffer and slot i for swap chain i-1.
 * SetVertexIndex must run before the buffers or the GPU projection are used, and CreateFaceNormals
 * before normal-based filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SlimDX.Direct3D9;
using SlimDX;
using PmxLib;
using PmxEditor;
using SDXLib;
using System.Drawing;
using System.Windows.Forms;

namespace PmxViewForm
{
    class DrawVertexIndex : DrawOption, IDisposable
    {
        /// <summary>
        /// インデックスとして使用可能な色を求める際のバイアス
        /// </summary>
        const int IndexConvertConst = 100;
        /// <summary>
        /// 表示になる頂点のサイズ
        /// </summary>
        public float PointSize = 5f;

        const float DefaultPointSize = 5f;

        /// <summary>
        /// 枠取り用頂点バッファ
        /// </summary>
        private VertexBuffer m_vb;
        /// <summary>
        /// 詳細な座標用構造体
        /// </summary>
        private VertexIndexPosition[] m_pos;

        /// <summary>
        /// 描画対象のインデックス
        /// </summary>
        public int[] VertexIndex { get; private set; }

        /// <summary>
        /// 描画対象のインデックス-テーブル
        /// </summary>
        public Dictionary<int, int> VertexIndexTable { get; private set; }

        /// <summary>
        /// 指定した面が選択可能であるか調べる
        /// </summary>
        public bool IsEnableFace(PmxEditor.PmxS pmx, int fx)
        {
            // Example: 7 becomes 6, and the face counts only when the vertices at FaceList 6, 7
            // and 8 are all in VertexIndexTable.
            fx = (fx / 3) * 3;  //わざわざ三角制限かけるのはアホやと思う。でも無視して選択されると死ぬ。
            return VertexIndexTable.ContainsKey(m_pmx.FaceList[fx])
                && VertexIndexTable.ContainsKey(m_pmx.FaceList[fx + 1])
                && VertexIndexTable.ContainsKey(m_pmx.FaceList[fx + 2]);
        }

        /// <summary>
        /// One entry per triangle, parallel to FaceList in groups of three; after ClearFaceNormals
        /// it is null, which makes CalcVertexPositionNormal flag every selected vertex.
        /// </summary>
        public Vector3[] FaceNormals { get; private set; }
        public void ClearFaceNormals()
        {
            FaceNormals = null;
        }
        public void CreateFaceNormals()
        {
            // Count/3 truncates, and the loop below steps three entries at a time.
            FaceNormals = new Vector3[m_pmx.FaceList.Count/3];

            int out_index = 0;
            for (int i = 0; i < m_pmx.FaceList.Count; i += 3)
            {
                int vtxIdx1=m_pmx.FaceList[i];
                int vtxIdx2=m_pmx.FaceList[i + 1];
                int vtxIdx3=m_pmx.FaceList[i + 2];
                // A triangle with a corner outside VertexList, or with two corners on the same
                // vertex, gets a zero normal, which CalcVertexPositionNormal treats as flagged.
                if (!CP.InRange(m_pmx.VertexList, vtxIdx1) || !CP.InRange(m_pmx.VertexList, vtxIdx2) || !CP.InRange(m_pmx.VertexList, vtxIdx3))
                {
                    FaceNormals[out_index++] = Vector3.Zero;
                }
                else if (vtxIdx1==vtxIdx2 || vtxIdx1==vtxIdx3 || vtxIdx2==vtxIdx3)
                {
                    FaceNormals[out_index++] = Vector3.Zero;
                }
                else
                {
                    // The normal comes from CMath.GetFaceNormal over the three corner positions in
                    // FaceList order.
                    FaceNormals[out_index++] = CMath.GetFaceNormal(m_pmx.VertexList[vtxIdx1].Position, m_pmx.VertexList[vtxIdx2].Position, m_pmx.VertexList[vtxIdx3].Position);
                }
            }
        }

        /// <summary>
        /// 頂点を描画しているサーフェイス
        /// </summary>
        public Surface BufferSurface
        {
            get
            {
                int index = 0;
                // Same slot mapping as InitializeBuffer: 0 outside multi-render mode, otherwise
                // MultiRenderTarget plus one.
                if (m_manager.IsMultiRender) index = m_manager.MultiRenderTarget + 1;
                return m_renderTex[index].TargetSurface;
            }
        }

        public int CurrentTargetIndex
        {
            get
            {
                int index = 0;
                if (m_manager.IsMultiRender) index = m_manager.MultiRenderTarget + 1;
                return index;
            }
        }

        /// <summary>
        /// インデックスを色に変換
        /// </summary>
        /// <param name="index">インデックス値</param>
        /// <returns>検出色</returns>
        public Color ToIndexColor(int index)
        {
            // Example: index 5 gives 600 = 0x000258, so red 0, green 2, blue 88; index 0 gives
            // 100, so no vertex is black. The product fits the 24 color bits only while index+1 is
            // at most 167772.
            int color = (index + 1) * IndexConvertConst;    //インデックスは+1してから反映
            int r = (color & 0xff0000) >> 16;
            int g = (color & 0x00ff00) >> 8;
            int b = color & 0x0000ff;
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// 色をインデックスに変換
        /// </summary>
        /// <param name="col">検出色</param>
        /// <returns>インデックス</returns>
        public int ToIndex(Color col)
        {
            // White is the clear color of the pick texture and marks an empty pixel; without this
            // test it would decode to 167771.
            if (col.ToArgb() == Color.White.ToArgb()) return -1;
            // Alpha is masked off; the division truncates, so 600 gives 5 and 650 gives 5 too.
            int index = col.ToArgb() & 0xffffff;
            return index / IndexConvertConst - 1;   //インデックスに戻す際は-1してから返す
        }

        const string m_efDef =
@"
float4x4 g_wvp;
float4x4 g_vp;
";
        /// <summary>
        /// Per element: transforms by g_wvp, divides by w into normalized device coordinates, then
        /// applies the viewport matrix g_vp built in CalcVertexPosition and writes screen
        /// coordinates to v.Data.
        /// </summary>
        const string m_efCode =
@"
float4 a = mul(data, g_wvp);
a = a / a.w;
v.Data = mul(a, g_vp);
";
        private DataTextureCalcEffect m_vertexCalcEf;
        private DataTextureCalc m_vertexCalc;
        private EffectHandle m_ehWVP;
        private EffectHandle m_ehVP;

        private RenderTexture[] m_renderTex;    //レンダーテクスチャ（一枚テクスチャ）
        private RenderTexture[] m_bufTex;       //システムテクスチャ（テクスチャ参照用
        
        public DrawVertexIndex(D3DManager manager)
            : base(manager)
        {
            //描画対象の初期化
            VertexIndex = new int[0];
            // Values are always 0; the dictionary serves as a set for IsEnableFace.
            VertexIndexTable = new Dictionary<int, int>();

            //描画用頂点の初期化
            m_vb = null;

            FaceNormals = new Vector3[0];

            // Texture pairs are created now; Render recreates them when the output size changes.
            InitializeBuffer();

            // The effect is built from m_efDef and m_efCode, and its two matrix parameters are
            // fetched once so CalcVertexPosition can set them by handle.
            m_vertexCalcEf = new DataTextureCalcEffect(manager.Direct3DDevice, m_efDef, m_efCode);
            m_ehWVP = m_vertexCalcEf.Effect.GetParameter(null, "g_wvp");
            m_ehVP = m_vertexCalcEf.Effect.GetParameter(null, "g_vp");
            manager.RestoreManager.AppendEffect(m_vertexCalcEf.Effect);
        }

        public void InitializeBuffer()
        {
            //サーフェイスの解放
            ReleaseBuffer();
            try
            {
                //対象の数だけテクスチャ/サーフェイスの作成
                var rc = m_manager.RenderCount;
                m_renderTex = new RenderTexture[rc];
                m_bufTex = new RenderTexture[rc];
                for (int i = 0; i < rc; i++)
                {
                    //テクスチャ/サーフェイスのサイズ設定
                    int width, height;
                    // Slot 0 takes the main back buffer size and slot i takes swap chain i-1, so
                    // SwapChains must hold at least RenderCount-1 entries.
                    if (i == 0)
                    {
                        width = m_manager.PresentParameters.BackBufferWidth;
                        height = m_manager.PresentParameters.BackBufferHeight;
                    }
                    else
                    {
                        width = m_manager.SwapChains[i - 1].PresentParameters.BackBufferWidth;
                        height = m_manager.SwapChains[i - 1].PresentParameters.BackBufferHeight;
                    }

                    // The render texture is the GPU target; its system-memory twin receives a copy
                    // each frame so it can be locked for reading.
                    m_renderTex[i] = new RenderTexture(m_manager, new Size(width, height),
                        Usage.RenderTarget, Pool.Default, MultisampleType.None, 0);
                    m_bufTex[i] = new RenderTexture(m_manager, new Size(width, height),
                        Usage.None, Pool.SystemMemory, MultisampleType.None, 0);
                }
            }
            catch (Exception ex)
            {
                // Errors are only shown in a dialog; the method still returns normally.
                MessageBox.Show(ex.Message, "错误", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void ReleaseBuffer()
        {
            // Called first by InitializeBuffer, so old textures are disposed before the new ones
            // are made.
            if (m_renderTex != null)
            {
                for (int i = 0; i < m_renderTex.Length; i++)
                {
                    m_renderTex[i].Dispose();
                    m_renderTex[i] = null;
                }
                m_renderTex = null;
            }

            if (m_bufTex != null)
            {
                for (int i = 0; i < m_bufTex.Length; i++)
                {
                    m_bufTex[i].Dispose();
                    m_bufTex[i] = null;
                }
                m_bufTex = null;
            }
        }

        /// <summary>
        /// 描画対象の設定
        /// </summary>
        /// <param name="vertexIndex">ポインタを描画する頂点インデックス</param>
        public void SetVertexIndex(int[] vertexIndex)
        {
            VertexIndex = null;
            VertexIndex = vertexIndex;

            // Duplicate indices stay in VertexIndex but appear once in the table.
            VertexIndexTable.Clear();
            for (int i = 0; i < VertexIndex.Length; i++)
            {
                int val = VertexIndex[i];
                if (!VertexIndexTable.ContainsKey(val))
                    VertexIndexTable.Add(val, 0);
            }

            if (m_vertexCalcEf != null)
            {
                bool vertexCalc_flag = true;
                if (m_vertexCalc != null)
                {
                    // An existing DataTextureCalc is reused when its data count equals the new
                    // selection length; otherwise it is unregistered from the manager, disposed
                    // and rebuilt at the new size.
                    if (m_vertexCalc.DataTexture != null && m_vertexCalc.DataTexture.DataCount == VertexIndex.Length)
                        vertexCalc_flag = false;
                    else
                    {
                        if (m_vertexCalc.DataTexture != null)
                            m_vertexCalc.DataTexture.UnRegisterBuffer(m_manager);
                        m_vertexCalc.Dispose();
                        m_vertexCalc = null;
                    }
                }
                if (vertexCalc_flag)
                {
                    m_vertexCalc = new DataTextureCalc(m_manager.Direct3DDevice, VertexIndex.Length, m_vertexCalcEf);
                    if (m_vertexCalc.DataTexture != null)
                        m_vertexCalc.DataTexture.RegisterBuffer(m_manager);
                }
            }
            // Must come after the DataTextureCalc step, since CreateVertexBuffer writes
            // m_vertexCalc.Src for every selected entry.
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
            if (count <= 0) return;

            //PositionColoredType / 始点
            CustomVertex.PositionColored[] positionColoredList = new CustomVertex.PositionColored[count];

            //インデックス数の初期化
            int vertexFirst = m_pmx.VertexList.Count - 1;

            // Entries outside 0..VertexList.Count-1 get a zero point and a zero source, so entry i
            // of both buffers stays tied to VertexIndex[i].
            for (int i = 0; i < count; i++)
            {
                int vertexIdx = VertexIndex[i];
                if (vertexIdx < 0 || vertexFirst < vertexIdx)
                {
                    positionColoredList[i] = new CustomVertex.PositionColored();
                    m_vertexCalc.Src[i] = Vector4.Zero;
                }
                else
                {
                    PmxVertex vertex = m_pmx.VertexList[vertexIdx];
                    // The color encodes the model vertex index, not the position in VertexIndex,
                    // so decoded pixels give model indices directly.
                    int color = ToIndexColor(vertexIdx).ToArgb();

                    positionColoredList[i] = new CustomVertex.PositionColored(
                        vertex.Position.X, vertex.Position.Y, vertex.Position.Z, color);
                    // w is 1 so the shader's matrix multiply applies translation.
                    m_vertexCalc.Src[i] = new Vector4(vertex.Position, 1.0f);
                }
            }
            m_vertexCalc.UpdateSrc();

            m_vb = new VertexBuffer(m_manager.Direct3DDevice, CustomVertex.PositionColored.StrideSize * count, Usage.None,
                CustomVertex.PositionColored.Format, Pool.Managed);

            BufferProc.SetVertexData(m_vb, positionColoredList);
        }

        /// <summary>
        /// Does nothing; the pick buffer is drawn by Render, which RegisterDrawEvent attaches to
        /// the manager's EndRender event.
        /// </summary>
        protected override void Draw(object sender, D3DManager.RenderEventArgs e)
        {
        }

        private void Render(object sender, D3DManager.RenderEventArgs e)
        {
            if (!Enable) return;
                
            int count = VertexIndex.Length;
            if (m_pmx == null ||
                count <= 0 ||
                m_vb == null) return;

            Device device = m_manager.Direct3DDevice;
            if (device == null) return;

            int index = this.CurrentTargetIndex;
            RenderTexture tex = m_renderTex[index];

            try
            {
                bool colorVertex = device.GetRenderState<bool>(RenderState.ColorVertex);
                device.SetRenderState(RenderState.ColorVertex, true);
                device.SetRenderState(RenderState.Lighting, false);
                device.SetRenderState(RenderState.PointSize, this.PointSize);

                //まずは該当の領域のみに設定して描画（一時利用
                //テクスチャのサイズがバッティングしないように調整

                int width, height;
                if (index == 0)
                {
                    width = m_manager.PresentParameters.BackBufferWidth;
                    height = m_manager.PresentParameters.BackBufferHeight;
                }
                else
                {
                    width = m_manager.SwapChains[index - 1].PresentParameters.BackBufferWidth;
                    height = m_manager.SwapChains[index - 1].PresentParameters.BackBufferHeight;
                }

                //サーフェイスのサイズチェック
                SurfaceDescription desc = tex.TargetSurface.Description;
                // If the output was resized, every texture pair is rebuilt and the current one is
                // fetched again.
                if (width != desc.Width ||
                    height != desc.Height)
                {
                    //一致しなければ再度初期化
                    InitializeBuffer();
                    tex = m_renderTex[index];
                }

                //レンダーテクスチャに描画する
                Manager.ChangeRenderTarget(tex.TargetSurface, tex.TargetStencil);

                // White decodes to -1 in ToIndex, so empty pixels are skipped; lighting is off and
                // ColorVertex on so each point keeps its exact index color.
                device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, (Color4)System.Drawing.Color.White, 1.0f, 0);
                device.BeginScene();

                device.SetTexture(0, null);
                device.SetStreamSource(0, m_vb, 0, CustomVertex.PositionColored.StrideSize);
                device.VertexFormat = CustomVertex.PositionColored.Format;
                // One point per selected entry, PointSize pixels across.
                device.DrawPrimitives(PrimitiveType.PointList, 0, count);

                // After the scene ends the target is copied into the system-memory texture that
                // GetIndices locks.
                device.EndScene();

                //バックバッファではなく、レンダーテクスチャのバッファを返す
                device.GetRenderTargetData(tex.TargetSurface, m_bufTex[index].TargetSurface);
                device.SetRenderState(RenderState.ColorVertex, colorVertex);
                device.SetRenderState(RenderState.Lighting, true);
            }
            catch (Exception)
            {
            }
            finally
            {
                // In finally, so the main render target is restored even when drawing throws.
                this.Manager.ResetRenderTarget(true, true, true);
            }
        }

        public override void RegisterDrawEvent(bool flag)
        {
            if (flag) m_manager.EndRender += Render;
            else m_manager.EndRender -= Render;
        }

        /// <summary>
        /// 一時バッファから矩形内のインデックス値を取り出す
        /// </summary>
        /// <param name="rect">矩形／システムメモリ領域を指定</param>
        /// <returns>頂点インデックス</returns>
        public int[] GetIndices(Rectangle rect)
        {
            // No model, no selection or no buffer gives an empty result.
            if (m_pmx == null ||
                VertexIndex.Length <= 0 ||
                m_vb == null) return new int[0];

            //範囲外でいきなり死ぬのでここで回避
            if (rect.Left < 0 || rect.Top < 0)
            {
                // A rectangle starting left of or above the origin is dropped when its area is 1
                // or less; larger ones are clipped below.
                if (rect.Width * rect.Height <= 1) return new int[0];
            }
            int width = m_manager.PresentParameters.BackBufferWidth;
            int height = m_manager.PresentParameters.BackBufferHeight;
            if (rect.Right > width || rect.Bottom > height)
            {
                // The same area test applies to a rectangle reaching past the main back buffer's
                // width or height.
                if (rect.Width * rect.Height <= 1) return new int[0];
            }

            //テクスチャからデータを取り出す
            Texture tex = m_bufTex[this.CurrentTargetIndex].TargetTexture;
            SurfaceDescription texDesc = m_bufTex[this.CurrentTargetIndex].TargetSurface.Description;
            // Example: (-5,-5,20,20) on an 800x600 texture becomes (0,0,15,15).
            rect = Rectangle.Intersect(rect, new Rectangle(0, 0, texDesc.Width, texDesc.Height));
            if (rect.Width <= 0 || rect.Height <= 0) return new int[0];

            Dictionary<int, int> outIndices = new Dictionary<int, int>(m_pmx.VertexList.Count);
            try
            {
                // Only the clipped area is locked; rows are Pitch bytes apart, which can exceed
                // the row width, so each row is positioned separately and copied to data at
                // y*Width, e.g. row 1 of a 3x2 area starts at data[3].
                DataRectangle dataRect = tex.LockRectangle(0, rect, LockFlags.None);
                int[] data = new int[rect.Width * rect.Height];
                for (int y = 0; y < rect.Height; y++)
                {
                    dataRect.Data.Position = (long)y * dataRect.Pitch;
                    dataRect.Data.ReadRange<int>(data, y * rect.Width, rect.Width);
                }
                foreach (int c in data)
                {
                    int idx = ToIndex(Color.FromArgb(c));
                    if (idx < 0) continue;
                    // A vertex covering many pixels is reported once.
                    if (!outIndices.ContainsKey(idx)) outIndices.Add(idx, 0);
                }
            }
            catch (Exception) { }
            finally
            {
                tex.UnlockRectangle(0);
            }

            return outIndices.Keys.ToArray();
        }

        /// <summary>
        /// 四角形の中から頂点を全探索する処理で、都度WorldViewProjectionの乗算を含むと
        /// 処理落ちするので行列として初回に計算しておくようにする
        /// </summary>
        /// <param name="wvp"></param>
        /// <param name="vp"></param>
        public void GetDeviceParameter(out Matrix wvp, out Viewport vp)
        {
            Device device = m_manager.Direct3DDevice;
            // The combined matrix is computed once per call and reused for every vertex; SlimDX
            // uses row vectors, so world is applied first.
            vp = device.Viewport;
            Matrix projection = device.GetTransform(TransformState.Projection);
            Matrix view = device.GetTransform(TransformState.View);
            Matrix world = device.GetTransform(TransformState.World);
            wvp = world * view * projection;
        }

        /// <summary>
        /// 頂点のスクリーン座標を計算する
        /// </summary>
        /// <param name="ef">GPUで計算するか</param>
        /// <returns>スクリーン座標（ｘ、ｙ、ｚ、描画可能か）</returns>
        public VertexIndexPosition[] CalcVertexPosition(bool ef = true)
        {
            Viewport vp;
            Matrix wvp;
            GetDeviceParameter(out wvp, out vp);

            int count = VertexIndex.Length;
            // m_pos is shared by both projection methods and returned to callers, so each call
            // overwrites the previous result; it is reallocated only when the selection length
            // changes.
            if (m_pos == null || m_pos.Length != count)
            {
                m_pos = new VertexIndexPosition[count];
            }

            if (!ef)
            {
                for (int i = 0; i < count; i++)
                {
                    int idx = VertexIndex[i];
                    if (CP.InRange(m_pmx.VertexList, idx))
                    {
                        PmxVertex vtx = m_pmx.VertexList[idx];
                        // CPU path: Vector3.Project applies the viewport offset and depth range
                        // per vertex.
                        Vector3 projected = Vector3.Project(vtx.Position, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, wvp);
                        m_pos[i].Index = idx;
                        m_pos[i].Position = projected;
                    }
                    else m_pos[i].Clear();
                }
            }
            else
            {
                // Viewport matrix for the shader: x' = x*w/2 + w/2 and y' = -y*h/2 + h/2; on
                // 800x600, (0,0) maps to (400,300) and (1,1) to (800,0), while z passes through.
                Matrix viewport = Matrix.Identity;
                viewport.M11 = viewport.M41 = 0.5f * vp.Width;
                viewport.M42 = 0.5f * vp.Height;
                viewport.M22 = -viewport.M42;

                m_vertexCalcEf.Effect.SetValue(m_ehWVP, wvp);
                m_vertexCalcEf.Effect.SetValue(m_ehVP, viewport);
                m_vertexCalc.Run(Manager.Direct3DDevice, false);

                m_manager.ResetRenderTarget(true, true, true);

                // Entries out of range are cleared; the rest copy the shader output Dst.
                for (int i = 0; i < count; i++)
                {
                    int idx = this.VertexIndex[i];
                    if (CP.InRange(this.m_pmx.VertexList, idx))
                    {
                        m_pos[i].Index = idx;
                        m_pos[i].Position.X = m_vertexCalc.Dst[i].X;
                        m_pos[i].Position.Y = m_vertexCalc.Dst[i].Y;
                        m_pos[i].Position.Z = m_vertexCalc.Dst[i].Z;
                    }
                    else m_pos[i].Clear();
                }
            }

            return m_pos;
        }
        public VertexIndexPosition[] CalcVertexPositionNormal()
        {
            Viewport vp;
            Matrix wvp;
            GetDeviceParameter(out wvp, out vp);

            int count = VertexIndex.Length;
            if (m_pos == null || m_pos.Length != count)
            {
                m_pos = new VertexIndexPosition[count];
            }

            // Collects flagged vertex indices as a set.
            Dictionary<int, int> unvalidIndices = new Dictionary<int, int>(FaceNormals != null ? FaceNormals.Length * 3 : count);
            if (FaceNormals != null)
            {
                for (int i=0;i<FaceNormals.Length;i++)
                {
                    // TransformNormal ignores translation; a face is flagged when its normal is
                    // zero or its transformed z is below zero, and then all of its in-range
                    // corners are flagged, so a vertex shared with any flagged face is flagged.
                    Vector3 nz = Vector3.TransformNormal(FaceNormals[i], wvp);
                    if (FaceNormals[i] == Vector3.Zero || nz.Z<0)
                    {
                        int vi1 = m_pmx.FaceList[i * 3 + 0];
                        int vi2 = m_pmx.FaceList[i * 3 + 1];
                        int vi3 = m_pmx.FaceList[i * 3 + 2];
                        if (CP.InRange(m_pmx.VertexList, vi1) && !unvalidIndices.ContainsKey(vi1))
                            unvalidIndices.Add(vi1, 0);
                        if (CP.InRange(m_pmx.VertexList, vi2) && !unvalidIndices.ContainsKey(vi2))
                            unvalidIndices.Add(vi2, 0);
                        if (CP.InRange(m_pmx.VertexList, vi3) && !unvalidIndices.ContainsKey(vi3))
                            unvalidIndices.Add(vi3, 0);
                    }
                }
            }
            else
            {
                // Without face normals every selected vertex is flagged.
                for (int i=0;i<count;i++)
                {
                    int idx = VertexIndex[i];
                    if ( !unvalidIndices.ContainsKey(idx) ) unvalidIndices.Add(idx, 0);
                }
            }

            for (int i = 0; i < count; i++)
            {
                int idx = VertexIndex[i];
                if (CP.InRange(m_pmx.VertexList, idx))
                {
                    PmxVertex vtx = m_pmx.VertexList[idx];
                    Vector3 projected = Vector3.Project(vtx.Position, vp.X, vp.Y, vp.Width, vp.Height, vp.MinZ, vp.MaxZ, wvp);
                    float nz = 1;
                    // NZ is -1 for flagged vertices and 1 otherwise; GetIndices_HighLevel with
                    // normal set keeps only negative NZ.
                    if (unvalidIndices.ContainsKey(idx)) nz = -1;
                    m_pos[i].Index = idx;
                    m_pos[i].Position = projected;
                    m_pos[i].NZ = nz;
                }
                else m_pos[i].Clear();
            }

            return m_pos;
        }

        /// <summary>
        /// 表面で可視化されている領域のみの頂点インデックスを取得する
        /// </summary>
        /// <param name="rect">該当領域</param>
        /// <param name="pos">CalcVertexと連動した座標情報</param>
        /// <returns>インデックス</returns>
        public int[] GetIndices_HighLevel(Rectangle rect, VertexIndexPosition[] pos, bool normal=false)
        {
            SurfaceDescription desc = m_bufTex[CurrentTargetIndex].TargetSurface.Description;
            int width = desc.Width;
            int height = desc.Height;

            // The rectangle is clipped to the current buffer texture size before testing.
            int x0 = Math.Max(rect.X, 0);
            int y0 = Math.Max(rect.Y, 0);
            int x1 = Math.Min(rect.Right, width);
            int y1 = Math.Min(rect.Bottom, height);

            List<int> outIndices = new List<int>(pos.Length);
            Rectangle rectTmp = new Rectangle(x0, y0, x1 - x0, y1 - y0);
            if (!normal)
            {
                for (int i = 0; i < pos.Length; i++)
                {
                    // Adding 0.5 then truncating rounds non-negative coordinates to the nearest
                    // pixel, e.g. 12.6 gives 13; Rectangle.Contains excludes the right and bottom
                    // edges.
                    int x = (int)(pos[i].Position.X + 0.5f);
                    int y = (int)(pos[i].Position.Y + 0.5f);
                    if (rectTmp.Contains(x, y)) outIndices.Add(pos[i].Index);
                }
            }
            else
            {
                for (int i = 0; i < pos.Length; i++)
                {
                    // Entries with NZ of zero or above are skipped.
                    if (pos[i].NZ >= 0) continue;
                    int x = (int)(pos[i].Position.X + 0.5f);
                    int y = (int)(pos[i].Position.Y + 0.5f);
                    if (rectTmp.Contains(x, y)) outIndices.Add(pos[i].Index);
                }
            }

            return outIndices.ToArray();
        }

        public void Dispose()
        {
            try
            {
                // Releases textures, buffer and handles, then unregisters and disposes the
                // calculator before the effect it was built with; exceptions are ignored.
                ReleaseBuffer();
                if (m_vb != null)
                {
                    m_vb.Dispose();
                    m_vb = null;
                }
                if (m_ehWVP != null)
                {
                    m_ehWVP.Dispose();
                    m_ehWVP = null;
                }
                if (m_ehVP != null)
                {
                    m_ehVP.Dispose();
                    m_ehVP = null;
                }
                if (m_vertexCalc != null)
                {
                    if (m_vertexCalc.DataTexture != null)
                        m_vertexCalc.DataTexture.UnRegisterBuffer(m_manager);
                    m_vertexCalc.Dispose();
                    m_vertexCalc = null;
                }
                if (m_vertexCalcEf != null)
                {
                    m_vertexCalcEf.Dispose();
                    m_vertexCalcEf = null;
                }
            }
            catch (Exception) { }
        }
    }
}
