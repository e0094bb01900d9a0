/*
 * Connects a PMX model to the Direct3D view: it loads the model into the renderer and its overlay
 * helpers, refreshes only the parts named by an update event, and renders one camera or every
 * enabled camera. Vertex masking is built in two stages. m_vertexIndexBackup holds the user's
 * mask. MaskingWeightVertexIndex can narrow that mask to vertices weighted by the selected bone,
 * then fills VertexIndexTable and CurrentFaces from the result. DrawModel sets the m_ef flag,
 * which PostDrawModel reads, and the weight-mapping handlers save view settings in m_preVisible
 * and restore them when mapping ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using PmxLib;
using PmxEditor;
using SDXLib;

namespace PmxViewForm
{
    /// <summary>
    /// Direct3Dを用いた画面描画部分
    /// </summary>
    partial class PMXDraw : IDisposable
    {
        #region プロパティ
        /// <summary>
        /// 頂点表示が激重いので、ウェイト変更の時に該当するウェイトの頂点だけを表示することを指定する。
        /// </summary>
        public bool EnableWeightOnly
        {
            get { return m_enableWeightOnly; }
            set
            {
                // Setting the same value returns at once, so the mask is not rebuilt and
                // EnableWeightOnlyChanged is not raised.
                if (m_enableWeightOnly == value)
                    return;
                m_enableWeightOnly = value;
                // The mask is rebuilt before the event is raised, so listeners already see the new
                // set of visible vertices.
                MaskingWeightVertexIndex();
                if (EnableWeightOnlyChanged != null) EnableWeightOnlyChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// EnableWeightOnlyが変更された場合に呼び出されるイベント
        /// </summary>
        public event EventHandler EnableWeightOnlyChanged;

        /// <summary>
        /// ウェイト一括変更クラス
        /// </summary>
        public WeightMapping Mapping { get; private set; }

        /// <summary>
        /// UV展開図描画が要求された場合に呼び出されるイベント
        /// </summary>
        public event EventHandler BeginDrawUV;

        /// <summary>
        /// ウェイト位置考慮モードか
        /// </summary>
        public bool IsWeightMapping { get { return Mapping.Enable; } }

        /// <summary>
        /// ウェイト位置考慮に従って選択されたボーン
        /// </summary>
        public int WeightMappingBone { get; private set; }

        /// <summary>
        /// 方向傾斜の時の線の色
        /// </summary>
        public Color WeightMapping_DirGradLineColor { get; set; }

        #endregion

        #region PMXデータ設定、モデル描画関連

        private void Event_DeviceLoad(object sender, EventArgs e)
        {
            try
            {
                // After the device loads, the transformed vertex buffer is filled again from the
                // current model. Before any model is set there is nothing to fill, and exceptions
                // are swallowed.
                if (TransformedVertex != null && m_pmx != null)
                {
                    TransformedVertex.SetFromPmx(m_pmx);
                }
            }
            catch (Exception ex)
            {
                //ignore
            }
        }

        /// <summary>
        /// 描画に使用するPMXデータを設定する。
        /// </summary>
        /// <param name="pmx">編集中などのデータをコピーせず直接設定する場合に指定</param>
        /// <param name="drawPmx">pmxで指定したデータをそのままに描画を別のもので行う場合</param>
        public void SetPMX(PmxS pmx, PmxS drawPmx = null)
        {
            if (pmx == null)
                return;
            try
            {
                m_pmx = null;
                // m_pmx is assigned before any step that can throw. If initialization fails, the
                // new model stays current while PmxModel is disabled.
                m_pmx = pmx;
                // With no separate draw model, the renderer draws the edited model itself. Every
                // overlay below always reads m_pmx, even when a different drawPmx is drawn.
                if(drawPmx==null) drawPmx = pmx;
                PmxModel.InitializePMX(drawPmx);

                if (EnableEffectDraw && EffectDrawManager != null)
                {
                    PmxModel.LoadToonColor();
                    // Toon colors are loaded before the effect manager receives the model, so it
                    // gets its parameters from a model that is already initialized.
                    EffectDrawManager.SetModelParameter(Pmx);
                }
                PmxModel.ChangeMaterialColorType(ColorType);

                Option_Bone.SetPMX(m_pmx);
                Option_Body.SetPMX(m_pmx);
                Option_Joint.SetPMX(m_pmx);
                Option_Anchor.SetPMX(m_pmx);
                Option_SelectedFace.SetPMX(m_pmx);

                // The buffer is sized to the vertex count before it is filled. Option_VertexEf
                // receives this buffer, so it has to be ready first.
                TransformedVertex.Initailze(m_pmx.VertexList.Count);
                TransformedVertex.SetFromPmx(m_pmx);

                Option_VertexEf.SetPMX(m_pmx, TransformedVertex);

                // Passing null resets the mask to every vertex (0 to count-1). This needs m_pmx
                // and Option_VertexEf to be set already.
                this.SetMaskingVertexIndex(null);

                Mapping.Initialize(m_pmx);

                if (InitializedModel != null)
                {
                    PmxEventArgs e = new PmxEventArgs();
                    e.Reset = m_resetFlag;
                    e.FirstOpen = FirstOpenFlag;
                    InitializedModel(this, e);
                }
                // The first-open flag is sent to listeners exactly once, then cleared after the
                // first model loads without error.
                FirstOpenFlag = false;
            }
            catch (Exception ex)
            {
                PmxModel.Enable = false;
                MessageBox.Show("描绘初始化失败了", "错误",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

        /// <summary>
        /// 外部で編集したPMXデータを反映させる
        /// </summary>
        public void UpdateModel()
        {
            if (m_pmx == null)
                return;
            // Loads the current model again through SetPMX. drawPmx falls back to m_pmx, so any
            // separate draw model set earlier is replaced by the edited model.
            SetPMX(m_pmx);
            if (UpdatedModel != null)
                UpdatedModel(this, new UpdatedEventArgs());
            UpdateDraw();
        }

        /// <summary>
        /// 外部で編集したPMXデータを反映させる
        /// </summary>
        public void UpdateModel(PmxS pmx)
        {
            // Copies the given model's content into the model already held, so references to m_pmx
            // held elsewhere stay valid.
            m_pmx.FromPmxS(pmx);
            UpdateModel();
        }

        /// <summary>
        /// 各コントロールからのイベントで呼び出す関数
        /// </summary>
        public void UpdateModel_Group(PMXDraw.UpdatedEventArgs e)
        {
            if (m_pmx == null)
                return;

            // When IsFalse is set, nothing is refreshed and no UpdatedModel event is raised.
            if (e.IsFalse)
                return;

            // Effect parameters are refreshed only when bones changed, and only if effect drawing
            // is on.
            bool isRenewalBone = false;
            //メッシュ描画オブジェクトを作り直す
            if (e.Vertex)
            {
                PmxModel.UpdateModel(PmxEditor.PmxModel.UpdateType.MeshVertex);
                TransformedVertex.SetFromPmx(Pmx);
                // The per-vertex flag array is rebuilt only when the vertex count changed; an edit
                // that keeps the count reuses it.
                if (Option_VertexEf.Flags.Length != Pmx.VertexList.Count)
                {
                    Option_VertexEf.UpdatePmx();
                }
                // Masking has to run again, because face lookups and weight filtering depend on
                // the vertex data.
                MaskingWeightVertexIndex();

                //マスクされて見えなくなるのを防ぐ
                SetSelectedIndices(SelectObjectType.Vertex, GetSelectedIndices(SelectObjectType.Vertex, true), true);
                // Setting the current selection again keeps selected elements visible after the
                // mask is rebuilt.
                SetSelectedIndices(SelectObjectType.Face, GetSelectedIndices(SelectObjectType.Face, true), true);
            }
            if (e.Face)
            {
                PmxModel.UpdateModel(PmxEditor.PmxModel.UpdateType.MeshFace);
                Option_VertexEf.UpdateFaceColorBuf();
            }
            if (e.Bone)
            {
                Option_Bone.SetPMX(m_pmx);
                // Realtime updates only move the existing rigid bodies to the new pose. A full
                // update rebuilds them from the model.
                if (e.Realtime)
                    Option_Body.UpdateBodyPose();
                else
                    Option_Body.SetPMX(m_pmx);
                // The bone branch also rebuilds anchors, so the anchor and body branches below
                // skip when Bone is set.
                Option_Anchor.SetPMX(m_pmx);
                isRenewalBone = true;
            }
            if (e.Weight)
            {
                // The mesh vertex buffer is rebuilt here only if the Vertex branch has not already
                // done it.
                if (!e.Vertex)
                {
                    PmxModel.UpdateModel(PmxEditor.PmxModel.UpdateType.MeshVertex);
                }
                // This clears a flag in the event object that is passed to UpdatedModel listeners
                // at the end, so weight edits tell them not to reset position handling.
                e.PosManagerReset = false;
                Option_VertexEf.UpdateWeight();
                MaskingWeightVertexIndex();

                //マスクされて見えなくなるのを防ぐ
                SetSelectedIndices(SelectObjectType.Vertex, GetSelectedIndices(SelectObjectType.Vertex, true), true);
            }
            if (e.Body && !e.Bone)
            {
                if (e.Realtime)
                    Option_Body.UpdateBodyPose();
                else
                    Option_Body.SetPMX(m_pmx);
            }
            if (e.Joint)
            {
                if (e.Realtime)
                    Option_Joint.UpdateJointPose();
                else
                    Option_Joint.SetPMX(m_pmx);
            }
            if (e.Anchor && !e.Bone)
            {
                Option_Anchor.SetPMX(m_pmx);
            }
            if (isRenewalBone && EnableEffectDraw && EffectDrawManager != null)
            {
                EffectDrawManager.SetModelParameter(Pmx);
            }
            // The redraw happens before UpdatedModel is raised, so listeners run after the view
            // shows the changes.
            UpdateDraw();
            if (UpdatedModel != null)
                UpdatedModel(this, e);
        }

        #region 描画実行関連
        /// <summary>
        /// 描画処理を実行する
        /// </summary>
        public void UpdateDraw(int target)
        {
            // With one camera the scene renders once. With multiple cameras, each pass below
            // points the manager at one camera first.
            if (!IsMultiCamera)
            {
                m_manager.Render();
            }
            else
            {
                // The current render target and camera number are saved so they can be restored
                // after the passes below change them.
                int renderTarget = m_manager.MultiRenderTarget;
                int cameraNum = m_manager.CurrentCameraNum;
                // A negative target renders every enabled camera in array order. Otherwise only
                // that camera renders, and only if it is enabled.
                if (target < 0)
                {
                    for (int i = 0; i < CameraPara.Length; i++)
                    {
                        if (CameraPara[i].Enable)
                        {
                            SetMultiCameraTarget(i);
                            m_manager.Render();
                        }
                    }
                }
                else
                {
                    if (CameraPara[target].Enable)
                    {
                        this.SetMultiCameraTarget(target);
                        m_manager.Render();
                    }
                }
                // -1 switches to no camera-specific target, so ResetRenderTarget works on the
                // default target.
                m_manager.MultiRenderTarget = -1;
                m_manager.ResetRenderTarget();  //レンダーターゲットのクリアと深度テスト有効

                m_manager.MultiRenderTarget = renderTarget;
                m_manager.CurrentCameraNum = cameraNum;
                // Restoring the camera number changes which camera is active, so view and
                // projection are recomputed for it.
                m_manager.Camera.UpdateView();
                m_manager.Camera.UpdateProjection();
            }
        }
        /// <summary>
        /// 描画処理を実行する
        /// </summary>
        public void UpdateDraw()
        {
            this.UpdateDraw(-1);
        }

        /// <summary>
        /// カメラ位置を最初の値に戻す
        /// </summary>
        public void ResetCamera()
        {
            CC.Reset();
        }

        /// <summary>
        /// 描画イベント。Controlの描画が要求された場合に呼び出される
        /// </summary>
        private void ViewEvent_Paint(object sender, PaintEventArgs e)
        {
            #region
            try
            {
                // The control that raised Paint is mapped to its camera index, so only that view
                // redraws. Exceptions are swallowed so a failed frame does not escape the paint
                // handler.
                UpdateDraw(GetTargetCameraIndex(sender as Control));
            }
            catch (System.Exception ex)
            {
                //ignore
            }
            #endregion
        }

        /// <summary>
        /// 自分が使うフォームに対して、クローズ時でもCancel処理を行うための設定
        /// </summary>
        private void FormEvent_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (FormShowMode)
            {
                // Only the user's own close is canceled, and the form is hidden instead. Closes
                // for other reasons, such as application exit, go ahead.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    ControlForm.Visible = false;
                }
            }
        }

        /// <summary>
        /// モデルを実際に描画する
        /// </summary>
        private void DrawModel(object sender, D3DManager.RenderEventArgs e)
        {
            if (PmxModel == null)
                return;

            // m_ef records whether effect drawing is used for this frame. PostDrawModel reads it,
            // so the post pass runs only if the effect pass ran.
            m_ef = EnableEffectDraw;
            ShadeMode shadeMode = ShadeMode.Gouraud;
            FillMode fillMode = FillMode.Solid;
            bool useLine = false;
            Cull cullmode = Cull.Counterclockwise;
            // Edge and floor shadow are saved because some display modes below turn them off. The
            // end of this method restores them.
            bool edge = PmxModel.EnableEdge;
            bool floor = PmxModel.ShowFloorShadow;
            switch (ShowState)
            {
                case ShowStateType.Solid:
                    shadeMode = ShadeMode.Gouraud;
                    fillMode = FillMode.Solid;
                    break;
                case ShowStateType.SolidWire:
                    shadeMode = ShadeMode.Gouraud;
                    fillMode = FillMode.Solid;
                    break;
                case ShowStateType.Flat:
                    shadeMode = ShadeMode.Flat;
                    fillMode = FillMode.Solid;
                    break;
                case ShowStateType.WireFrame:
                    shadeMode = ShadeMode.Gouraud;
                    fillMode = FillMode.Wireframe;
                    PmxModel.ShowFloorShadow = false;
                    break;
                case ShowStateType.EdgeWire:
                    shadeMode = ShadeMode.Flat;
                    fillMode = FillMode.Wireframe;
                    // Edge-wire mode draws without materials and with culling off, so back-facing
                    // lines are also drawn.
                    useLine = true;
                    cullmode = Cull.None;
                    PmxModel.EnableEdge = false;
                    PmxModel.ShowFloorShadow = false;
                    m_ef = false;
                    break;
            }
            Manager.Direct3DDevice.SetRenderState(RenderState.ShadeMode, shadeMode);
            Manager.Direct3DDevice.SetRenderState(RenderState.FillMode, fillMode);
            PmxModel.IsNonMaterialDraw = useLine;
            PmxModel.Culling = cullmode;
            PmxModel.DrawMode = PmxModelEf.DrawModeType.Drawing;

            // Weight, weight-type and UV views set a special draw mode and always skip the effect
            // path, even when effect drawing is on.
            if (ShowState == ShowStateType.Weight)
            {
                PmxModel.DrawMode = PmxModelEf.DrawModeType.Weight;
                PmxModel.ShowFloorShadow = false;
                if (m_weightBoneIndices != null)
                    PmxModel.SetWeightBone(m_weightBoneIndices[0], m_weightBoneIndices[1], m_weightBoneIndices[2]);
                m_ef = false;
            }
            else if (ShowState == ShowStateType.WeightType)
            {
                PmxModel.DrawMode = PmxModelEf.DrawModeType.WeightType;
                PmxModel.ShowFloorShadow = false;
                m_ef = false;
            }
            else if (ShowState == ShowStateType.UV)
            {
                PmxModel.DrawMode = PmxModelEf.DrawModeType.UV;
                PmxModel.ShowFloorShadow = false;
                m_ef = false;
            }
            else if (ShowState == ShowStateType.UVA)
            {
                PmxModel.DrawMode = PmxModelEf.DrawModeType.UVA;
                PmxModel.ShowFloorShadow = false;
                m_ef = false;
            }

            if (m_ef)
            {
                // The effect frame advances only when the render event's Target is negative.
                if (e.Target < 0)
                    ProgressEffectFrame();
                UpdateMouseState(e.Target);
                EffectDraw();
            }
            else
            {
                PmxModel.Draw(this, e);
            }
            PmxModel.DrawMode = PmxModelEf.DrawModeType.Drawing;
            // A wireframe overlay is drawn over the solid result in SolidWire, Weight, WeightType
            // and UV modes, but not in UVA mode.
            if (ShowState == ShowStateType.SolidWire || ShowState == ShowStateType.Weight || ShowState == ShowStateType.WeightType || ShowState == ShowStateType.UV)
            {
                shadeMode = ShadeMode.Gouraud;
                fillMode = FillMode.Wireframe;

                Matrix orgMat = Manager.Direct3DDevice.GetTransform(TransformState.Projection);
                Matrix mat2 = orgMat;
                // M43 is the depth translation term of the projection matrix. Lowering it moves
                // the overlay's depth so the lines are not hidden by the solid mesh. Orthographic
                // views use a hundredth of the offset: an offset of 2 subtracts 2 in perspective
                // and 0.02 in ortho.
                if(CC.Camera.OrthoProjection)
                    mat2.M43 -= SolidWireOffsetZ * 0.01f;
                else
                    mat2.M43 -= SolidWireOffsetZ;
                try
                {
                    Manager.Direct3DDevice.SetTransform(TransformState.Projection, mat2);
                }
                catch (Exception)
                {
                    // If the shifted matrix is rejected, the original projection is set so the
                    // overlay still draws.
                    Manager.Direct3DDevice.SetTransform(TransformState.Projection, orgMat);
                }
                Manager.Direct3DDevice.SetRenderState(RenderState.ShadeMode, shadeMode);
                Manager.Direct3DDevice.SetRenderState(RenderState.FillMode, fillMode);
                PmxModel.IsNonMaterialDraw = true;
                PmxModel.EnableEdge = false;
                PmxModel.ShowFloorShadow = false;
                // The shadow-map setting is turned off only for the overlay and put back
                // afterwards, so the wire pass adds no shadows.
                bool shadow = PmxModel.DrawShadowMap;
                PmxModel.DrawShadowMap = false;
                PmxModel.DrawEffect(true, false);
                Manager.Direct3DDevice.SetTransform(TransformState.Projection, orgMat);
                PmxModel.DrawShadowMap = shadow;
            }
            // Render states and model flags go back to the defaults the next frame expects,
            // including the saved edge and floor values.
            Manager.Direct3DDevice.SetRenderState(RenderState.ShadeMode, ShadeMode.Gouraud);
            Manager.Direct3DDevice.SetRenderState(RenderState.FillMode, FillMode.Solid);
            PmxModel.IsNonMaterialDraw = false;
            PmxModel.Culling = Cull.Counterclockwise;
            PmxModel.EnableEdge = edge;
            PmxModel.ShowFloorShadow = floor;
        }

        private void PostDrawModel(object sender, D3DManager.RenderEventArgs e)
        {
            if (PmxModel == null)
                return;

            // Runs only if DrawModel used the effect path during this frame.
            if (m_ef)
            {
                PostEffectDraw();
            }
        }


        /// <summary>
        /// ウェイトなどの色を設定するタイプを変更する
        /// </summary>
        public void ChangeColorType(PmxModel.MaterialColorType type)
        {
            if (m_pmx == null || PmxModel == null)
                return;

            // The type is kept in ColorType, so SetPMX applies it again when a model is loaded
            // later.
            ColorType = type;
            PmxModel.ChangeMaterialColorType(ColorType);
        }

        /// <summary>
        /// 画面テクスチャを描画する
        /// </summary>
        private void DrawScreenTexture(object sender, D3DManager.RenderEventArgs e)
        {
            if (PmxModel.ScreenTexture.Enable)
            {
                // The screen texture is drawn onto whichever render buffer is current, which is
                // the active camera's target during multi-camera passes.
                PmxModel.ScreenTexture.DrawScreen(Manager.GetCurrentRenderBuffer().Target);
            }
        }
        #endregion

        /// <summary>
        /// Xファイル(.x)からPMXデータを生成する。
        /// </summary>
        public PmxS FromXFile(string path)
        {
            SkinXModel xmodel = new SkinXModel(Manager.Direct3DDevice);
            PmxS outpmx = null;
            // If loading fails, the method returns null. The X model is disposed whether or not
            // loading worked.
            if (xmodel.LoadXFile(path))
            {
                outpmx = DXPmxConvert.FromSkinX(xmodel);
                // Material names are cleared on the converted model.
                outpmx.ClearMaterialNames();
            }
            xmodel.Dispose();
            xmodel = null;
            return outpmx;
        }


        /// <summary>
        /// 頂点表示サイズを変更する
        /// </summary>
        public void SetVertexPointSize(float size, bool update)
        {
            Option_VertexEf.PointSize = size;
            // The update flag lets callers change several settings and redraw only once.
            if (update)
                UpdateDraw();
        }

        /// <summary>
        /// 法線長さを変更する
        /// </summary>
        public void SetNormalLength(float len, bool update)
        {
            Option_VertexEf.NormalLength = len;
            if (update)
                UpdateDraw();
        }

        /// <summary>
        /// 特定の頂点だけ表示する設定を行う。
        /// マスクした後面表示などで編集を行うような場合は再度マスクしなおす必要あり。
        /// </summary>
        public void SetMaskingVertexIndex(int[] vertexIndex)
        {
            if (vertexIndex == null)
            {
                // null means every vertex is visible, as indices 0 to VertexList.Count-1.
                vertexIndex = Enumerable.Range(0, m_pmx.VertexList.Count).ToArray();
            }
            // A copy is stored so later changes to the caller's array do not change the mask.
            m_vertexIndexBackup = (int[])vertexIndex.Clone();
            MaskingWeightVertexIndex();
        }
        /// <summary>
        /// 現在マスクしている頂点に追加でマスクする
        /// </summary>
        private void AddMaskingVertex(int[] vertexIndex)
        {
            List<int> indexList = new List<int>(m_vertexIndexBackup);
            // The table gives membership checks on the current mask. Dictionary.Add throws if the
            // backup contains the same index twice.
            Dictionary<int, int> indexTable = new Dictionary<int,int>( m_vertexIndexBackup.Length);
            for (int i = 0; i < m_vertexIndexBackup.Length; i++)
            {
                indexTable.Add(m_vertexIndexBackup[i], 0);
            }

            for (int i = 0; i < vertexIndex.Length; i++)
            {
                if (indexTable.ContainsKey(vertexIndex[i]) == false)
                {
                    indexList.Add(vertexIndex[i]);
                }
            }
            // The result is sorted. For example, a backup of {4,1} with {2,4} added becomes
            // {1,2,4}, because 4 is skipped as already present.
            indexList.Sort();

            m_vertexIndexBackup = indexList.ToArray();
        }
        /// <summary>
        /// ウェイトの選択状態に応じて表示頂点を設定する
        /// m_vertexIndexBackupを見て判定するのでこれ以外でMaskしないように
        /// </summary>
        protected void MaskingWeightVertexIndex()
        {
            if (m_vertexIndexBackup == null)
                return;

            //EnableWeightOnlyが切れていた場合はここでバックアップのデータに戻す。
            int[] indices = m_vertexIndexBackup;
            // With weight-only display, the backup is narrowed to vertices affected by the
            // selected bone. Otherwise the full backup is used. The backup itself is never changed
            // here.
            if (EnableWeightOnly)
            {
                indices = DrawVertex.BoneWeightData.GetEffectedVertexIndices(m_pmx, m_vertexIndexBackup, GetSelectedIndex(SelectObjectType.Bone));
            }
            Option_VertexEf.SetMasked(indices, false);

            // VertexIndexTable holds the distinct visible vertices, and CurrentFaces the faces the
            // face helper finds for them. Other code reads both as the current visible set.
            VertexIndexTable.Clear();
            for(int i=0;i<indices.Length;i++)
            {
                if (VertexIndexTable.ContainsKey(indices[i]) == false)
                {
                    VertexIndexTable.Add(indices[i], 0);
                }
            }
            CurrentFaces = PmxEditor.CE.GetFaceIndex_Vertex(m_pmx, indices);
        }
        /// <summary>
        /// 現在マスクしている頂点からvxの頂点を抜き出す
        /// </summary>
        /// <param name="vx">抜き出す頂点の位置</param>
        /// <param name="clearSelected">選択している頂点をリセットするかどうか</param>
        /// <returns></returns>
        public bool ExtractMaskingVertex(int[] vx, bool clearSelected = true)
        {
            if (vx.Length <= 0)
                return false;

            // The starting set is the vertices visible now, so under weight-only display it is
            // already narrowed by the selected bone.
            Dictionary<int, int> indexTable = CP.ArrayToTable( VertexIndexTable.Keys.ToArray());

            for (int i=0;i<vx.Length;i++)
            {
                // Indices that are not visible are ignored. For example, visible {0,1,2,3} with vx
                // {1,7} leaves {0,2,3}.
                if(indexTable.ContainsKey(vx[i]))
                    indexTable.Remove(vx[i]);
            }

            List<int> list = new List<int>( indexTable.Keys.ToArray());
            list.Sort();
            // The remainder becomes the new full mask, so an extraction made under weight-only
            // display keeps that narrowing after weight-only is turned off.
            SetMaskingVertexIndex(list.ToArray());

            if (clearSelected)
                SetSelectedIndex(SelectObjectType.Vertex, -1);

            return true;
        }

        /// <summary>
        /// カメラの注視点を選択している物体(一つ目)に設定する
        /// </summary>
        public void SetCameraOrigin(CameraOriginType type)
        {
            if (Pmx == null)
                return;

            Vector3 org = new Vector3(0, 0, 0);
            int[] index = null;
            int size = 1;
            switch (type)
            {
                case CameraOriginType.Init:
                    // Init puts the rotation origin back at the world origin and skips the
                    // averaging below.
                    CC.RotateOrg = new Vector3(0, 0, 0);
                    return;
                case CameraOriginType.Vertex:
                    index = GetSelectedIndices(SelectObjectType.Vertex);
                    size = index.Length;
                    // An empty selection returns without moving the origin, which also avoids
                    // dividing by zero below.
                    if (size <= 0)
                        return;
                    for (int i = 0; i < size; i++)
                    {
                        Vector3 v = Pmx.VertexList[index[i]].Position;
                        org.X += v.X;
                        org.Y += v.Y;
                        org.Z += v.Z;
                    }
                    break;
                case CameraOriginType.Face:
                    index = GetSelectedIndices(SelectObjectType.Face);
                    size = index.Length;
                    if (size <= 0)
                        return;
                    for (int i = 0; i < size; i++)
                    {
                        // Selected face indices point into the flat FaceList of vertex indices.
                        // Each selected entry adds one corner position to the average.
                        int v = Pmx.FaceList[index[i]];
                        org += Pmx.VertexList[v].Position;
                    }
                    break;
                case CameraOriginType.Bone:
                    index = GetSelectedIndices(SelectObjectType.Bone);
                    size = index.Length;
                    if (size <= 0)
                        return;
                    for (int i = 0; i < size; i++)
                    {
                        Vector3 v = Pmx.BoneList[index[i]].Position;
                        org.X += v.X;
                        org.Y += v.Y;
                        org.Z += v.Z;
                    }
                    break;
            }

            // The origin is the plain mean of the collected positions. For example, (0,0,0) and
            // (2,4,0) give (1,2,0).
            float div = 1.0f / size;
            org.X *= div;
            org.Y *= div;
            org.Z *= div;

            CC.RotateOrg = org;
        }
        /// <summary>
        /// 選択した面の男腺方向から見てカメラを調整する
        /// </summary>
        public void FitCamera_SelectedFace()
        {
            if (GetSelectedCount(SelectObjectType.Face) <= 0)
                return;

            int[] index = GetSelectedIndices(SelectObjectType.Face);
            // Face selections come in groups of three corner indices, so the integer division
            // gives the number of triangles.
            int size = index.Length / 3;

            Vector3 center = new Vector3(0, 0, 0);  //選択した面の中心
            Vector3 normal = new Vector3(0, 0, 0);  //選択した面の法線の和
            for (int i = 0; i < size; i++)
            {
                int s = i * 3;
                Vector3 v0 = Pmx.VertexList[Pmx.FaceList[index[s + 0]]].Position;
                Vector3 v1 = Pmx.VertexList[Pmx.FaceList[index[s + 1]]].Position;
                Vector3 v2 = Pmx.VertexList[Pmx.FaceList[index[s + 2]]].Position;

                // Each triangle adds its centroid to the sum. The final center is the mean of
                // centroids, not of distinct vertices.
                Vector3 cv = (v0 + v1 + v2) / 3.0f;
                center += cv;

                Vector3 saN = CMath.GetFaceNormal(v0, v1, v2);
                normal += saN;
            }
            Vector3 cameraLook = center / size;
            Vector3 cameraArrow;
            cameraArrow = normal / size;
            cameraArrow.Normalize();

            // The camera sits 10 units out along the averaged, normalized face normal, looking at
            // the center. For example, center (1,1,0) with normal (0,0,1) puts it at (1,1,10).
            Vector3 cameraLoc = cameraLook + (cameraArrow * 10);

            // Camera 0 is made the target before SetView, so the new view goes to the first
            // camera.
            this.MultiCameraTarget = 0;
            Manager.Camera.SetView(cameraLoc, cameraLook, new Vector3(0, 1, 0));
            this.UpdateDraw();
        }
        #endregion

        public void Dispose()
        {
            // The device is released first. Then the context menu is disposed and set to null, so
            // a second call skips it.
            this.ReleaseDevice();
            if (HandleContextMenu != null)
            {
                HandleContextMenu.Dispose();
                HandleContextMenu = null;
            }
        }


        private void Event_Mapping_EnableChanged(object sender, EventArgs e)
        {
            try
            {
                if (Mapping.Enable)
                {
                    // Every mode except Blend works on a single bone, so a multi-bone selection is
                    // cut down to its first bone.
                    if (Mapping.MappingMode != WeightMapping.MappingModeType.Blend && Option_Bone.SelectedIndices.Length > 1)
                    {
                        this.SetSelectedIndex(SelectObjectType.Bone, Option_Bone.SelectedIndices[0], true);
                    }
                    this.SetSelectedIndex(SelectObjectType.Vertex, -1, true);
                    this.SetSelectedIndex(SelectObjectType.Face, -1, true);
                    this.SetSelectedIndex(SelectObjectType.Body, -1, true);
                    this.SetSelectedIndex(SelectObjectType.Joint, -1, true);

                    // Handles are turned off and the mask rebuilt, so weight-only display follows
                    // the bone selection left above.
                    HandleObject.Enable = false;
                    MaskingWeightVertexIndex();

                    // Each view setting is stored in m_preVisible before mapping changes it. The
                    // disable branch reads these values to decide what to restore.
                    m_preVisible[(int)VisibleType.MappingVertex] = Option_VertexEf.EnableVertex;
                    Option_VertexEf.EnableVertex = true;
                    m_preVisible[(int)VisibleType.MappingSelect] = this.SelectMode == SelectModeType.Arc;
                    m_preVisible[(int)VisibleType.MappingWeight] = Option_VertexEf.EnableBoneWeight;
                    // UV mapping mode leaves bone-weight display as it was. Every other mode turns
                    // it on.
                    if (Mapping.MappingMode != WeightMapping.MappingModeType.UV)
                        Option_VertexEf.EnableBoneWeight = true;
                    int boneIndex = GetSelectedIndex(SelectObjectType.Bone);
                    if (boneIndex == -1 && Pmx.BoneList.Count >= 0)
                        SetSelectedIndex(SelectObjectType.Bone, 0, true);
                    // The frame color is saved in m_lineCol and replaced by the direction-gradient
                    // color. It is restored when mapping ends.
                    m_lineCol = BoxFrame.LineColor;
                    BoxFrame.LineColor = this.WeightMapping_DirGradLineColor;
                    this.SelectMode = SelectModeType.Arc;
                    m_preVisible[(int)VisibleType.MappingHandle] = this.EnableHandleEdit;
                    this.EnableHandleEdit = false;
                    m_preVisible[(int)VisibleType.MappingWindow] = this.CancelNonBoneSelect;
                    this.CancelNonBoneSelect = true;

                    // Assigns the current mode to itself after SelectMode was forced to Arc above.
                    // If the setter raises the mode-changed event, the handler below applies the
                    // per-mode selection shape again.
                    Mapping.MappingMode = Mapping.MappingMode;
                }
                else
                {
                    // Vertex and weight display are turned off only if they were off before
                    // mapping started. If they were on, they are left as they are.
                    if (!m_preVisible[(int)VisibleType.MappingVertex])
                        Option_VertexEf.EnableVertex = false;
                    if (!m_preVisible[(int)VisibleType.MappingWeight])
                        Option_VertexEf.EnableBoneWeight = false;
                    BoxFrame.LineColor = m_lineCol;
                    BoxFrame.LineMode = false;
                    // Box selection is restored only if Arc was not the select mode before
                    // mapping.
                    if (!m_preVisible[(int)VisibleType.MappingSelect])
                        this.SelectMode = SelectModeType.Box;
                    this.EnableHandleEdit = m_preVisible[(int)VisibleType.MappingHandle];
                    this.CancelNonBoneSelect = m_preVisible[(int)VisibleType.MappingWindow];
                }
                UpdateDraw();
            }
            catch (Exception ex)
            {

            }
        }
        private void Event_Mapping_MappingModeChanged(object sender, EventArgs e)
        {
            try
            {
                // Mode changes are ignored while mapping is off, so they cannot change the
                // selection shape in normal editing.
                if (!Mapping.Enable)
                    return;
                // Direction-gradient and blend modes use a box selection drawn as a line, in the
                // color set when mapping was enabled. The other modes use arc selection.
                if (Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad || Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
                {
                    this.SelectMode = SelectModeType.Box;
                    BoxFrame.LineMode = true;
                }
                else
                {
                    this.SelectMode = SelectModeType.Arc;
                    BoxFrame.LineMode = false;
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 一括ウェイト変更時に反映させる
        /// </summary>
        private void Event_Mapping_SprayProc(object sender, EventArgs e)
        {
            try
            {
                // Only the Weight branch of the group update runs, which rebuilds the vertex
                // buffer and weight display and masks the vertices again.
                this.UpdateModel_Group(new UpdatedEventArgs() { Weight = true });
                UpdateDraw();
            }
            catch (Exception ex)
            {
            }
        }
    }
}
