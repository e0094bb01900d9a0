/*
 * Routes mouse input for the weight and UV mapping tools and switches the extension-edit modes.
 * GetAppendState decides what a press does: in the Add state it picks a bone, in the Remove state
 * it samples values from the nearest vertex under the cursor, and otherwise it starts a stroke.
 * Strokes span MouseDown, MouseMove and MouseUp, which share m_weightMapStart, m_dirStartPos,
 * m_mappingUndoBuf and WeightMappingBone. MouseUp turns a finished stroke into one undo entry. The
 * file also projects a virtual cursor onto a plane through a chosen origin, and saves and restores
 * selection and visibility flags when extension editing is turned on or off.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;

namespace PmxViewForm
{
    /// <summary>
    /// PMX描画用クラス
    /// </summary>
    internal partial class PMXDraw : IDisposable
    {
        /// <summary>
        /// マウス操作処理(押下時)
        /// 全体表示モードの時に処理されます
        /// </summary>
        private void MappingProc_MouseDown(MouseEventArgs e)
        {
            // Refreshed on every press from the current bone selection; a negative value means no
            // bone is selected, and the Remove and painting branches stop early on it outside UV
            // mode.
            WeightMappingBone = GetSelectedIndex(SelectObjectType.Bone);

            // Add picks a bone (or does nothing in UV mode), Remove samples the nearest vertex in
            // range, and any other state paints or starts a drag.
            var action = GetAppendState();
            if (action == AppendObject.Add)
            {
                //マッピングマップ
                if (Mapping.MappingMode == WeightMapping.MappingModeType.UV)
                {
                    // UV編集(なにもしない)
                    return;
                }
                else
                {
                    // AppendObject.New makes the bone hit by the arc replace the current bone
                    // selection rather than being added to it.
                    ArcSelect_Bone(e.Location, SelectArcSize, AppendObject.New, true);
                    if (Mapping.MappingMode == WeightMapping.MappingModeType.BDEF4)
                    {
                        // Reads back the selection that ArcSelect_Bone just made; if the arc hit
                        // no bone the index is negative and the BDEF4 parameter is left unchanged.
                        int index = GetSelectedIndex(PMXDraw.SelectObjectType.Bone);
                        if (index >= 0)
                        {
                            // In BDEF4 mode the picked bone becomes the bone of the first weight
                            // slot, and OnMappingParameterChanged is raised so listeners see the
                            // new value.
                            Mapping.Parameter.B4.Weight0.Bone = index;
                            Mapping.OnMappingParameterChanged();
                        }
                    }
                }
            }
            else if (action == AppendObject.Remove)
            {
                // Candidates are filtered by bone only in modes other than BDEF4 and UV; those two
                // take the closest vertex whatever its bones are, because they copy the whole
                // weight set or a UV value.
                bool is_bone = (Mapping.MappingMode != WeightMapping.MappingModeType.BDEF4);
                if (Mapping.MappingMode == WeightMapping.MappingModeType.UV)
                {
                    // UV編集(UV検索)
                    is_bone = false;
                }
                else if (is_bone && ((WeightMappingBone < 0)))
                {
                    // Without a selected bone there is nothing to filter by, so the press is
                    // ignored and the UpdateDraw at the end is skipped as well.
                    return;
                }

                // 位置計算
                m_pPosManager.CreateVertexPosition();
                // Vertex screen positions are rebuilt first so that RangeVertexList reflects the
                // current camera; the range is centred on the cursor with the arc frame size.
                Mapping.SetMappingRange(e.Location, ArcFrame.Size, m_pPosManager.VertexPosition);

                // weight, d, nv and find track the best candidate so far; d starts at
                // float.MaxValue, so without bone filtering the first vertex in range is always
                // taken.
                float weight = 0;
                bool find = false;
                float d = float.MaxValue;
                PmxLib.PmxVertex nv = null;
                for (int i = 0, imax = Mapping.RangeVertexList.Count; i < imax; i++)
                {
                    var rv = Mapping.RangeVertexList[i];
                    var index = rv.Index;
                    var vertex =m_pmx.VertexList[index];
                    if (is_bone)
                    {
                        // All four weight slots are checked. Example: two vertices with D2 4 and 9
                        // both use the bone in slot 1, so the vertex with D2 4 supplies its slot 1
                        // weight. If the bone sits in two slots of one vertex, the first slot
                        // wins, because the later check compares an equal D2 with a strict <.
                        for (int j = 0; j < 4; j++)
                        {
                            if (vertex.Weight[j].Bone == WeightMappingBone && rv.D2 < d)
                            {
                                d = rv.D2;
                                weight = vertex.Weight[j].Value;
                                nv = vertex;
                                find = true;
                            }
                        }
                    }
                    else
                    {
                        // Without bone filtering only distance counts, and the weight taken is
                        // always the value of slot 0.
                        if (rv.D2 < d)
                        {
                            d = rv.D2;
                            weight = vertex.Weight[0].Value;
                            nv = vertex;
                            find = true;
                        }
                    }
                }
                // find stays false when the range is empty or no vertex in it uses the bone; then
                // no parameter changes, but the view is still redrawn.
                if (find)
                {
                    // In UV mode, Parameter.UV selects the channel: 0 means the base UV, widened
                    // to a Vector4 with z 0 and w 1, and values accepted by InRange(1, 4) read the
                    // additional UV entry at UV - 1, so UV 2 reads UVA[1].
                    if (Mapping.MappingMode == WeightMapping.MappingModeType.UV)
                    {
                        // UV編集(UV値設定)
                        if (Mapping.Parameter.UV == 0)
                        {
                            Mapping.Parameter.UVValue = new Vector4(nv.UV.X, nv.UV.Y, 0.0f, 1.0f);
                            Mapping.OnMappingParameterChanged();
                        }
                        else if (PmxLib.CP.InRange(1, 4, Mapping.Parameter.UV))
                        {
                            Mapping.Parameter.UVValue = nv.UVA[Mapping.Parameter.UV - 1];
                            Mapping.OnMappingParameterChanged();
                        }

                    }
                    else
                    {
                        // Copies the sampled weight for the bone together with all four weight
                        // slots, so the next painting with these parameters reproduces that
                        // vertex's weights.
                        Mapping.Parameter.WeightValue = weight;
                        Mapping.Parameter.B4.Weight0 = nv.Weight[0];
                        Mapping.Parameter.B4.Weight1 = nv.Weight[1];
                        Mapping.Parameter.B4.Weight2 = nv.Weight[2];
                        Mapping.Parameter.B4.Weight3 = nv.Weight[3];
                        // OnlyBDEF2 is true when the sampled vertex deforms as BDEF2 or SDEF.
                        Mapping.Parameter.B4.OnlyBDEF2
                             = (nv.Deform == PmxLib.PmxVertex.DeformType.BDEF2)
                        || (nv.Deform == PmxLib.PmxVertex.DeformType.SDEF);

                        Mapping.OnMappingParameterChanged();
                    }
                }

            }
            else
            {
                // ウエイトマッピング
                if (Mapping.MappingMode != WeightMapping.MappingModeType.UV
                    && WeightMappingBone < 0)
                {
                    // Weight painting needs a target bone; UV painting does not.
                    return;
                }

                if (Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad
                    || Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
                {
                    // DirGrad and Blend are drag modes: the press only records the start point for
                    // the left button, and the mapping itself is applied on release.
                    if (e.Button == MouseButtons.Left)
                    {
                        m_dirStartPos = e.Location;
                        m_weightMapStart = true;
                    }
                }
                else
                {
                    // 位置計算
                    m_pPosManager.CreateVertexPosition();
                    // The vertex-weight snapshot is taken before any painting, so that MouseUp can
                    // pair it with the changed vertices as one undo step.
                    m_mappingUndoBuf
                        = m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.VertexWeight, -1);

                    // Counters and the vertex table are reset so that MappingCount and
                    // GetDrawVertexIndices describe only this stroke.
                    Mapping.ResetMappingCount();
                    Mapping.ResetVertexTable();
                    Mapping.SetMappingRange(e.Location, ArcFrame.Size, m_pPosManager.VertexPosition);

                    // 対象とする頂点リストをマッピング(高速化)
                    if (Mapping.Parameter.OnlySelected)
                    {
                        // With OnlySelected set, painting is limited to the currently selected
                        // vertices.
                        Mapping.SetSelectedVertex(GetSelectedIndices(SelectObjectType.Vertex, true));
                    }

                    if (Mapping.MappingMode == WeightMapping.MappingModeType.BDEF4)
                    {
                        // After each dab only the weights of the model are refreshed, a lighter
                        // update than a full rebuild.
                        Mapping.DrawMapping_B4();
                        // 処理時間短縮のためウエイトのみ更新
                        UpdateModel_Group(new UpdatedEventArgs() { Weight = true });
                    }
                    else if (Mapping.MappingMode == WeightMapping.MappingModeType.UV)
                    {
                        // Subscribers to ExtensionEdit_ClearFace are notified before UV painting
                        // starts, and only if any are attached.
                        if (this.ExtensionEdit_ClearFace != null)
                        {
                            this.ExtensionEdit_ClearFace(this, EventArgs.Empty);
                        }
                        Mapping.DrawMapping_UV();
                        // 処理時間短縮のため頂点のみ更新
                        UpdateModel_Group(new UpdatedEventArgs() { Vertex = true, PosManagerReset = false });
                    }
                    else
                    {
                        Mapping.DrawMapping(WeightMappingBone);
                        // With spray enabled, the first dab is still drawn here but the model
                        // refresh is left out; MouseMove then skips DrawMapping while spraying and
                        // only pumps messages.
                        if (!Mapping.Spray.Enable)
                        {
                            // 処理時間短縮のためウエイトのみ更新
                            UpdateModel_Group(new UpdatedEventArgs() { Weight = true });
                        }
                    }
                    // Marks the stroke as running, so MouseMove keeps painting and MouseUp
                    // finishes it.
                    m_weightMapStart = true;
                }
            }
            // Reached by every path through MouseDown except the early returns.
            UpdateDraw();
        }

        /// <summary>
        /// マウス操作処理(押下時)キャンセル
        /// </summary>
        /// <param name="e"></param>
        private void MappingProc_MouseDown_Cancel(MouseEventArgs e)
        {
            // キャンセル処理
            if (Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad
                    || Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
            {
                // A right-click during a DirGrad or Blend drag abandons it: the preview line is
                // cleared and the flag reset, so MouseUp applies nothing.
                if ((m_weightMapStart == true) && (e.Button == MouseButtons.Right))
                {
                    BoxFrame.P0 = new Point();
                    BoxFrame.P1 = new Point();
                    m_weightMapStart = false;
                }
            }
        }

        /// <summary>
        /// マウス操作処理(移動時)
        /// 全体表示モードの時に処理されます
        /// </summary>
        private bool MappingProc_MouseMove(MouseEventArgs e)
        {
            // false is returned only while UV painting or while a spray is executing; every other
            // case returns true.
            bool ret = true;
            if (m_weightMapStart)
            {
                if (Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad
                    || Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
                {
                    Point p0 = m_dirStartPos;
                    Point p1 = e.Location;
                    // 方向固定
                    if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        // Holding Shift snaps the end point relative to the start with
                        // GetFixDictionalPoint; MouseUp applies the same snapping, so the preview
                        // matches the result.
                        p1 = PmxEditor.CE.GetFixDictionalPoint(p0, p1);
                    }
                    // BoxFrame holds the preview line of the drag while a gradient or blend is
                    // dragged.
                    BoxFrame.P0 = p0;
                    BoxFrame.P1 = p1;
                    UpdateDraw();
                }
                else
                {
                    // Outside the drag modes, each move re-centres the range on the cursor,
                    // reusing the vertex positions that were computed at press time.
                    Mapping.SetMappingRange(e.Location, ArcFrame.Size, m_pPosManager.VertexPosition);

                    if (Mapping.MappingMode == WeightMapping.MappingModeType.BDEF4)
                    {
                        Mapping.DrawMapping_B4();
                        // 処理時間短縮のためウエイトのみ更新
                        UpdateModel_Group(new UpdatedEventArgs() { Weight = true });
                    }
                    else if (Mapping.MappingMode == WeightMapping.MappingModeType.UV)
                    {
                        Mapping.DrawMapping_UV();
                        // 処理時間短縮のため頂点のみ更新
                        UpdateModel_Group(new UpdatedEventArgs() { Vertex = true, PosManagerReset = false });
                        ret = false;
                    }
                    else
                    {
                        if (!Mapping.Spray.Enable)
                        {
                            Mapping.DrawMapping(WeightMappingBone);
                            // 処理時間短縮のためウエイトのみ更新
                            UpdateModel_Group(new UpdatedEventArgs() { Weight = true });
                        }
                        else
                        {
                            // While spraying, mouse movement only pumps the Windows message queue;
                            // no painting is done here.
                            System.Windows.Forms.Application.DoEvents();
                        }
                        // スプレー中
                        ret = !(Mapping.Spray.Enable && Mapping.Spray.Exec);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// マウス操作処理(開放時)
        /// 全体表示モードの時に処理されます
        /// </summary>
        private void MappingProc_MouseUp(MouseEventArgs e)
        {
            // Only a stroke started by MouseDown is finished here; a release after Add, Remove or
            // a right-click cancel does nothing.
            if (m_weightMapStart)
            {
                // ウエイトマッピング終了
                m_weightMapStart = false;

                if (Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad
                    || Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
                {
                    // 範囲描画
                    Point p0 = m_dirStartPos;
                    Point p1 = e.Location;
                    List<int> botList = null;
                    // A click without movement (p0 equal to p1) applies no mapping, but the
                    // preview is still cleared below.
                    if (p0 != p1)
                    {
                        // 方向固定
                        if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                        {
                            p1 = PmxEditor.CE.GetFixDictionalPoint(p0, p1);
                        }

                        // マッピング
                        PmxEditor.LegacyUndoBuffer undo
                            = m_undoManager.ConvertUndoBuffer(PmxEditor.LegacyUndoType.VertexWeight, -1);

                        // The undo snapshot just above is taken before positions are rebuilt and
                        // the mapping runs, so it holds the weights as they were before the drag.
                        m_pPosManager.CreateVertexPosition();

                        // 対象とする頂点リストをマッピング(高速化)
                        if (Mapping.Parameter.OnlySelected)
                        {
                            Mapping.SetSelectedVertex(GetSelectedIndices(SelectObjectType.Vertex, true));
                        }

                        // マッピング実施
                        int[] target = null;
                        if (Mapping.MappingMode == WeightMapping.MappingModeType.DirGrad)
                        {
                            // Both calls return the indices of the changed vertices; Blend also
                            // outputs a bone list that later replaces the bone selection.
                            target = Mapping.SetMapping_DirGrad(WeightMappingBone, p0, p1, m_pPosManager.VertexPosition);
                        }
                        else if (Mapping.MappingMode == WeightMapping.MappingModeType.Blend)
                        {
                            target = Mapping.SetMapping_Blend(p0, p1, m_pPosManager.VertexPosition, out botList);
                        }
                        // 対象個数があった場合はアンドゥ登録
                        if ((target != null) && (target.Length > 0))
                        {
                            // An undo entry is registered only when at least one vertex changed,
                            // pairing the earlier snapshot with those indices.
                            PmxEditor.LegacyUndoBuffer redo = m_undoManager.CreateVertexsBuffer((List<PmxLib.PmxVertex>)undo.Data, target, true);
                            m_undoManager.SetUndo(redo);
                            // 処理時間短縮のためウエイトのみ更新
                            UpdateModel_Group(new UpdatedEventArgs() { Weight = true });
                        }
                    }

                    BoxFrame.P0 = new Point();
                    BoxFrame.P1 = new Point();
                    if (botList != null)
                    {
                        // The Blend bone list replaces the bone selection even when no vertex
                        // changed.
                        SetSelectedIndices(SelectObjectType.Bone, botList.ToArray(), true);
                    }
                    UpdateDraw();
                    // Drag modes return here, skipping the stroke undo handling below, which
                    // belongs to painting.
                    return;
                }
                else if (Mapping.MappingMode != WeightMapping.MappingModeType.BDEF4)
                {
                    // EndDrawMapping runs for weight and UV painting, but not for BDEF4.
                    Mapping.EndDrawMapping();
                }

                // No undo entry is made when the stroke painted nothing or no snapshot was taken
                // at press time.
                if ((Mapping.MappingCount > 0) && (m_mappingUndoBuf != null))
                {
                    // アンドゥ登録
                    int[] apindex = Mapping.GetDrawVertexIndices(true);

                    // 正規化(UV編集以外)
                    if (Mapping.MappingMode != WeightMapping.MappingModeType.UV)
                    {
                        // Each painted vertex is normalized before the redo data is built, so undo
                        // and redo both capture the normalized weights; UV painting changes no
                        // weights and skips this.
                        for (int i = 0; i < apindex.Length; i++)
                        {
                            m_pmx.VertexList[apindex[i]].NormalizeWeight(false);
                        }
                    }

                    // The last argument is true for weight modes and false for UV painting.
                    PmxEditor.LegacyUndoBuffer redo
                        = m_undoManager.CreateVertexsBuffer((List<PmxLib.PmxVertex>)m_mappingUndoBuf.Data, apindex,
                            Mapping.MappingMode != WeightMapping.MappingModeType.UV);
                    m_undoManager.SetUndo(redo);
                }
            }
        }


        #region VertexCursor

        /// <summary>
        /// 選択したオブジェクトの描画
        /// </summary>
        public bool EnableVCursor { get; set; }
        /// <summary>
        /// 選択したオブジェクトの描画
        /// </summary>
        public Vector3 VCursorOrigin { get; set; }

        /// <summary>
        /// 仮想カーソルの位置
        /// </summary>
        public Vector3 VCursorLocation { get; private set; }

        /// <summary>
        /// 仮想カーソルの座標を求める
        /// </summary>
        /// <returns></returns>
        protected Vector3 CalcVCursorLocation(Point p, Vector3 org)
        {
            // In multi-render mode the camera of the edit target is used, and that target is also
            // made the camera target.
            SDXLib.CameraControler cc = null;
            if (m_manager.IsMultiRender)
            {
                this.MultiCameraTarget = this.MultiEditTarget;
                cc = this.CameraPara[this.MultiEditTarget].CC;
            }
            else
            {
                cc = this.CC;
            }

            // 仮想平面
            Plane test = PmxEditor.CE.GetImageScreenPlane(cc, org);

            // マウス位置→スクリーン位置
            Vector3 v0, v1;
            // The mouse point is turned into two points, v0 and v1, along the screen ray and
            // intersected with a plane built from the camera and org.
            PmxEditor.CE.GetScreenZRayPosition(this.Manager.Direct3DDevice, p, out v0, out v1);

            Vector3 ret;
            if (PmxEditor.CE.GetOnImagScreenPoint(v0, v1, test, out ret) == false)
            {
                // If the ray has no intersection with the plane, the world origin is returned.
                ret = new Vector3(0.0f, 0.0f, 0.0f);
            }

            return ret;
        }

        /// <summary>
        /// 仮想カーソルの位置を座標で指定(原点座標)
        /// </summary>
        /// <param name="p"></param>
        private void SetVCursorLocation(Point p, bool force = false)
        {
            // force lets a caller place the cursor even while the virtual cursor is disabled.
            if (!force && !this.EnableVCursor)
            {
                return;
            }

            // VCursorLocationChanged is raised after every update, even when the location did not
            // change.
            this.VCursorLocation = CalcVCursorLocation(p, this.VCursorOrigin);
            if (VCursorLocationChanged != null)
            {
                this.VCursorLocationChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 仮想カーソルの位置変更
        /// </summary>
        public event EventHandler VCursorLocationChanged;
        #endregion

        #region ExtensionEdit

        /// <summary>
        /// 拡張編集機能
        /// </summary>
        public bool EnableExtensionEdit
        {
            get { return m_enableExtension; }
            private set
            {
                // Begin or End and the change event run only on a real change, so setting the same
                // value twice does not store the saved state a second time.
                var f = (m_enableExtension != value);
                m_enableExtension = value;
                if (f)
                {
                    // 拡張編集設定変更時
                    if (m_enableExtension)
                    {
                        BeginExtensionEdit();
                    }
                    else
                    {
                        EndExtensionEdit();
                    }
                    UpdateDraw();
                    if (this.EnableExtensionEditChanged != null)
                    {
                        this.EnableExtensionEditChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// 拡張編集設定変更イベント
        /// </summary>
        private event EventHandler EnableExtensionEditChanged;

        /// <summary>
        /// 前回モードの保存
        /// </summary>
        private void StorePreSelectEnable()
        {
            // Slots 0 to 4 hold the five per-type selection flags in this order;
            // RestorePreSelectEnable reads them back in the same order.
            m_preSelectEnable[0] = EnableSelect_Vertex;
            m_preSelectEnable[1] = EnableSelect_Face;
            m_preSelectEnable[2] = EnableSelect_Bone;
            m_preSelectEnable[3] = EnableSelect_Body;
            m_preSelectEnable[4] = EnableSelect_Joint;
        }
        /// <summary>
        /// 前回モードの復帰
        /// </summary>
        private void RestorePreSelectEnable()
        {
            EnableSelect_Vertex = m_preSelectEnable[0];
            EnableSelect_Face = m_preSelectEnable[1];
            EnableSelect_Bone = m_preSelectEnable[2];
            EnableSelect_Body = m_preSelectEnable[3];
            EnableSelect_Joint = m_preSelectEnable[4];
        }

        /// <summary>
        /// 拡張編集開始
        /// </summary>
        public void BeginExtensionEdit()
        {
            // 状態保存・支障要素の無効化
            m_preMode = this.SelectMode;
            // After the current select mode is saved, it is forced to Point, and object selection
            // and the handle are turned off.
            this.SelectMode = PMXDraw.SelectModeType.Point;
            EnableSelectObject = false;
            this.HandleObject.Enable = false;

            // Slots 5 to 8 of m_preVisible hold the vertex display, body display, solid body
            // display and handle edit flags; EndExtensionEdit restores the same slots.
            m_preVisible[5] = Option_VertexEf.EnableVertex;
            m_preVisible[6] = Option_Body.Enable;
            m_preVisible[7] = Option_Body.EnableSolid;
            StorePreSelectEnable();

            // Selection is cleared only after the selection flags have been stored.
            ClearSelected();

            m_preVisible[8] = EnableHandleEdit;
            // The self-assignment that follows goes through ChangeExtensionMode; the mode is
            // unchanged, so no clearing happens, and when called from the EnableExtensionEdit
            // setter the flag is already true, so the per-mode flags are applied.
            EnableHandleEdit = false;
            // 拡張モード初期値設定
            ExtensionMode = this.ExtensionMode;
        }

        /// <summary>
        /// 拡張編集終了
        /// </summary>
        public void EndExtensionEdit()
        {
            // 状態復帰
            ClearExtensionEdit(m_extensionMode);
            // The state is restored from the slots filled by BeginExtensionEdit, after the current
            // mode's edit state has been cleared.
            EnableSelectObject = true;
            this.SelectMode = m_preMode;

            Option_VertexEf.EnableVertex = m_preVisible[5];
            Option_Body.Enable = m_preVisible[6];
            Option_Body.EnableSolid = m_preVisible[7];
            RestorePreSelectEnable();

            EnableHandleEdit = m_preVisible[8];
        }

        /// <summary>
        /// 拡張モードタイプ
        /// </summary>
        public ExtensionModeType ExtensionMode
        {
            get { return m_extensionMode; }
            // Setting the property goes through ChangeExtensionMode, so the per-mode flags and the
            // change event always follow.
            set { ChangeExtensionMode(value); }
        }

        /// <summary>
        /// 拡張モードタイプ
        /// </summary>
        /// <param name="mode"></param>
        public void ChangeExtensionMode(ExtensionModeType mode)
        {
            // モード変更時の初期化処理
            if (m_extensionMode != mode)
            {
                // The state of the mode being left is cleared only when the mode really changes.
                ClearExtensionEdit(m_extensionMode);
            }

            m_extensionMode = mode;
            // The mode is stored even while extension editing is off, and is applied by the next
            // BeginExtensionEdit.
            if (!EnableExtensionEdit)
            {
                return;
            }

            // 拡張モード変更
            // 選択の可否・編集機能の有効状態の設定
            bool vertex = false;
            // face is never set to true in any case below, so face selection stays off in every
            // extension mode.
            bool face = false;
            bool bone = false;
            bool body = false;
            bool joint = false;
            bool vef = false;
            bool body_v = false;
            bool joint_v = false;

            // Vertex and face modes enable vertex selection and vertex display, bone modes enable
            // bone selection, and body and joint modes enable their own selection and, for some,
            // body display.
            switch (m_extensionMode)
            {
                case ExtensionModeType.VertexFace:
                    vertex = true;
                    vef = true;
                    break;
                case ExtensionModeType.Vertex:
                    vertex = true;
                    vef = true;
                    break;
                case ExtensionModeType.Face:
                    vertex = true;
                    vef = true;
                    break;
                case ExtensionModeType.BoneSeries:
                    bone = true;
                    break;
                case ExtensionModeType.Bone:
                    bone = true;
                    break;
                case ExtensionModeType.BoneRelation:
                    bone = true;
                    break;
                case ExtensionModeType.BoneType:
                    bone = true;
                    break;
                case ExtensionModeType.BodyJoint:
                    joint = true;
                    body = true;
                    body_v = true;
                    break;
                case ExtensionModeType.Body:
                    body = true;
                    body_v = true;
                    break;
                case ExtensionModeType.BodyToBone:
                    body = true;
                    bone = true;
                    break;
                case ExtensionModeType.BodyMode:
                    body = true;
                    body_v = true;
                    break;
                case ExtensionModeType.BodyKind:
                    body = true;
                    break;
                case ExtensionModeType.BodyGroup:
                    body = true;
                    break;
                case ExtensionModeType.Joint:
                    joint = true;
                    joint_v = true;
                    break;
                case ExtensionModeType.JointToBody:
                    body = true;
                    joint = true;
                    // JointToBody also clears its own edit state on entry, even when the mode did
                    // not change.
                    ClearExtensionEdit(m_extensionMode);
                    break;
                default:
                    break;
            }

            EnableSelect_Vertex = vertex;
            EnableSelect_Face = face;
            EnableSelect_Bone = bone;
            EnableSelect_Body = body;
            EnableSelect_Joint = joint;

            Option_VertexEf.EnableVertex = vef;
            Option_Body.Enable = body_v;
            // Solid bodies are drawn whenever bodies are selectable; otherwise this follows the
            // joint display flag.
            Option_Body.EnableSolid = (body) ? true : joint_v;

            UpdateDraw();
            if (this.ExtensionModeChanged != null)
            {
                this.ExtensionModeChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 拡張編集モード変更イベント
        /// </summary>
        public event EventHandler ExtensionModeChanged;
        #region ExtensionEdit_用パラメータ
        // 面の編集を行う場合、それぞれの値
        /// <summary>
        /// 拡張編集対象材質
        /// </summary>
        public int ExtensionEdit_MaterialIndex { get; set; }
        /// <summary>ボーンタイプ設定</summary>
        public int ExtensionEdit_BoneType { get; set; }
        /// <summary>剛体モード設定</summary>
        public int ExtensionEdit_BodyMode { get; set; }
        /// <summary>剛体種類設定</summary>
        public int ExtensionEdit_BodyKind { get; set; }
        /// <summary>剛体グループ設定</summary>
        public int ExtensionEdit_BodyGroup { get; set; }
        /// <summary>剛体サイズ</summary>
        public Vector3 ExtensionEdit_BodySize { get; set; }
        /// <summary>面追加時の三角形作成動作判定</summary>
        public bool ExtensionEdit_RunCreateFace { get; set; }

        #endregion

        /// <summary>
        /// 選択されたボーン
        /// </summary>
        public int ExtensionEdit_SelectedBone { get; private set; }

        /// <summary>
        /// 拡張編集用選択ボーン変更通知
        /// </summary>
        public event EventHandler ExtensionEdit_SelectBoneChanged;
        /// <summary>
        /// 拡張編集用頂点面設定クリア指示通知
        /// </summary>
        public event EventHandler<ExtensionEditEventArgs> ExtensionEdit_EditFaceVertexChanged;

        /// <summary>
        /// 拡張編集用ボーン系列クリア指示通知
        /// </summary>
        public event EventHandler<ExtensionEditEventArgs> ExtensionEdit_EditBoneSeriesChanged;

        /// <summary>
        /// 拡張編集の状態クリア処理
        /// </summary>
        private void ClearExtensionEdit(ExtensionModeType mode)
        {
            // Clears only the scratch state of the given mode; modes with empty cases rely on the
            // ClearSelected call at the end.
            switch (mode)
            {
                case ExtensionModeType.VertexFace:
                    // 頂点・面→頂点・面編集時の仮の頂点の選択を解除
                    ExtensionEdit_ClearFaceVertex();
                    break;
                case ExtensionModeType.Vertex:
                    break;
                case ExtensionModeType.Face:
                    // 頂点・面→頂点・面編集時の仮の頂点の選択を解除
                    ExtensionEdit_ClearFaceVertex();
                    break;
                case ExtensionModeType.BoneSeries:
                    ExtensionEdit_SetBoneSeries();
                    break;
                case ExtensionModeType.Bone:
                    break;
                case ExtensionModeType.BoneRelation:
                    // ボーン系列時の選択解除
                    ExtensionEdit_SetBoneSeries();
                    break;
                case ExtensionModeType.BoneType:
                    break;
                case ExtensionModeType.BodyJoint:
                    // 剛体・ジョイント登録→剛体・ジョイント編集時の選択キャッシュを削除
                    m_exPara.EditIndex = -1;
                    m_exPara.BodyList.Clear();
                    break;
                case ExtensionModeType.Body:
                    break;
                case ExtensionModeType.BodyToBone:
                    // 剛体→ボーン編集時の追加時ボーン設定
                    m_exPara.EditIndex = -1;
                    m_exPara.BodyList.Clear();
                    break;
                case ExtensionModeType.BodyMode:
                    break;
                case ExtensionModeType.BodyKind:
                    break;
                case ExtensionModeType.BodyGroup:
                    break;
                case ExtensionModeType.Joint:
                    break;
                case ExtensionModeType.JointToBody:
                    // ジョイント→剛体編集時の追加時剛体設定
                    m_exPara.EditIndex = -1;
                    m_exPara.BodyList.Clear();
                    break;
                default:
                    break;
            }

            // Selection is cleared for every mode, including those that have no case work.
            ClearSelected();
        }
        #endregion
    }
}
