/*
 * Adds bone chains, rigid bodies and joints to the open PMX model, runs the mouse-driven knife
 * cut, manages one or more camera views, and switches effect drawing on and off. Added bones,
 * bodies and joints land at the end of the model lists, and the new or changed item becomes the
 * only selection through SetSelectedIndex. The knife handlers form a press, drag and release cycle
 * that shares m_knifeStart, m_kifeStartPos and BoxFrame. SetCameraParameter must run before
 * InitializeCameras, which wires each view to the shared mouse and paint handlers. With several
 * views, views 1 to 3 are orthographic cameras kept in step by delegates raised when the mouse
 * moves one of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PmxLib;
using PmxEditor;
using SlimDX;
using SlimDX.Direct3D9;

namespace PmxViewForm
{
    internal partial class PMXDraw : IDisposable
    {
        #region ノーマルボーン系関数
        /// <summary>
        /// ボーンを連続編集リストに加え、親子を連鎖させる
        /// </summary>
        /// <param name="bx">追加するボーンのインデックス</param>
        private void ExtensionEdit_AddBoneSeries(int bx)
        {
            // The backup is taken only when the chain is empty, so it holds every bone as it was
            // before the first bone of this chain was added, not after later links.
            if (m_exPara.BoneList.Count <= 0)
            {
                int len = Pmx.BoneList.Count;
                m_exPara.BoneBackup = new PmxBone[len];
                for (int ct = 0; ct < len; ct++)
                {
                    m_exPara.BoneBackup[ct] = new PmxBone(Pmx.BoneList[ct], false);
                }
            }
            // Duplicates are not filtered, so the same index can appear more than once in the
            // chain.
            m_exPara.BoneList.Add(bx);
            //子ボーンを連鎖リンクさせる
            if (m_exPara.BoneList.Count >= 2)
            {
                // The whole chain is relinked on every call, not just the new last pair. For a
                // chain [5, 8, 12] this sets bone 5's tail target to 8, bone 8's parent to 5 and
                // its tail target to 12, and bone 12's parent to 8.
                for (int ix = 1; ix < m_exPara.BoneList.Count; ix++)
                {
                    int parent = m_exPara.BoneList[ix - 1];
                    int current = m_exPara.BoneList[ix];
                    // The ToBone flag is set before To_Bone is written, so the tail points to a
                    // bone rather than to an offset.
                    Pmx.BoneList[parent].SetFlag(PmxBone.BoneFlags.ToBone, true);
                    Pmx.BoneList[parent].To_Bone = current;
                    Pmx.BoneList[current].Parent = parent;
                }
            }
            if (ExtensionEdit_EditBoneSeriesChanged != null)
            {
                // Listeners receive a copy of the current chain, so changing that array does not
                // alter m_exPara.BoneList.
                ExtensionEdit_EditBoneSeriesChanged(this, new ExtensionEditEventArgs() { Indeices = m_exPara.BoneList.ToArray() });
            }
        }
        #endregion
        #region Body系関数
        /// <summary>
        /// bodyをpmxに追加
        /// </summary>
        private void ExtensionEdit_AddBody(bool dynamic)
        {
            PmxBody body = new PmxBody();
            body.Name = CE.GetNewBodyName(Pmx.BodyList);
            // A bone index of -1 leaves the new body unattached to any bone.
            body.Bone = -1;
            // The body is placed at the 3D cursor, with size, mode, shape and group taken from the
            // current ExtensionEdit_Body* settings.
            body.Position = VCursorLocation;
            body.BoxSize = ExtensionEdit_BodySize;
            body.Mode = (PmxBody.ModeType)ExtensionEdit_BodyMode;
            // The dynamic argument only promotes a Static body to Dynamic. Any other mode chosen
            // in the settings is kept.
            if (dynamic && body.Mode == PmxBody.ModeType.Static)
                body.Mode = PmxBody.ModeType.Dynamic;
            body.BoxType = (PmxBody.BoxKind)ExtensionEdit_BodyKind;
            body.Group = ExtensionEdit_BodyGroup;
            Pmx.BodyList.Add(body);
            // The new body is always last in the list, so its index is Count - 1. This becomes the
            // edit target that later Set* calls and cancel logic refer to.
            m_exPara.EditIndex = Pmx.BodyList.Count - 1;
            SetSelectedIndex(SelectObjectType.Body, m_exPara.EditIndex, true);
        }

        /// <summary>
        /// bodyのモードを変更
        /// </summary>
        private void ExtensionEdit_SetBodyMode(int bx)
        {
            // The index is not range-checked here, so bx must be a valid body index or the list
            // indexer throws.
            Pmx.BodyList[bx].Mode = (PmxBody.ModeType)ExtensionEdit_BodyMode;
            m_exPara.EditIndex = bx;
            SetSelectedIndex(SelectObjectType.Body, m_exPara.EditIndex, true);
        }

        /// <summary>
        /// bodyの剛体の種類を変更
        /// </summary>
        private void ExtensionEdit_SetBodyKind(int bx)
        {
            // The integer setting is cast straight to the shape enum, so its numeric values must
            // match PmxBody.BoxKind.
            Pmx.BodyList[bx].BoxType = (PmxBody.BoxKind)ExtensionEdit_BodyKind;
            m_exPara.EditIndex = bx;
            SetSelectedIndex(SelectObjectType.Body, m_exPara.EditIndex, true);
        }

        /// <summary>
        /// bodyのグループを変更
        /// </summary>
        private void ExtensionEdit_SetBodyGroup(int bx)
        {
            // Only the group field is changed. Mode, shape and position stay as they were.
            Pmx.BodyList[bx].Group = ExtensionEdit_BodyGroup;
            m_exPara.EditIndex = bx;
            SetSelectedIndex(SelectObjectType.Body, m_exPara.EditIndex, true);
        }
        #endregion
        #region Joint系関数
        /// <summary>
        /// 逆頭カーソルの位置にジョイントを追加する
        /// </summary>
        private void ExtensionEdit_AddJoint()
        {
            // Only the name and position are set here, so every other joint field keeps the
            // PmxJoint constructor default.
            PmxJoint joint = new PmxJoint();
            joint.Name = CE.GetNewJointName(Pmx.JointList);
            joint.Position = VCursorLocation;
            Pmx.JointList.Add(joint);
            // The new joint is appended, so its index is Count - 1. Selecting it makes it the
            // active item.
            m_exPara.EditIndex = Pmx.JointList.Count - 1;
            SetSelectedIndex(SelectObjectType.Joint, m_exPara.EditIndex, true);
        }
        #endregion

        /// <summary>
        /// 剛体追加モードを中止した時の処理
        /// </summary>
        public void ExtensionEdit_CancelBodyEdit()
        {
            switch (m_extensionMode)
            { 
                case ExtensionModeType.BodyToBone:
                    // In BodyToBone mode the selection is cleared only when bodies were actually
                    // pending, so cancelling with nothing pending leaves the current selection
                    // alone.
                    if (m_exPara.BodyList.Count > 0)
                    {
                        m_exPara.BodyList.Clear();
                        ClearSelected();
                    }
                    break;
                case ExtensionModeType.BodyJoint:
                case ExtensionModeType.JointToBody:
                    // In these two modes the edit index is also reset to -1, and the list and
                    // selection are cleared even when the list is already empty.
                    m_exPara.EditIndex = -1;
                    m_exPara.BodyList.Clear();
                    ClearSelected();
                    break;
                case ExtensionModeType.Body:
                    //何もしない
                    break;
                default:
                    break;
            }
        }

        #region ナイフエディット
        /// <summary>
        /// ナイフエディットモードかどうか。
        /// </summary>
        public bool EnableKnifeEdit
        {
            get { return m_enableKnife; }
            private set 
            {
                // Begin or End runs, and the event fires, only on a real change, so setting the
                // same value again has no side effects.
                bool changed = (m_enableKnife != value);
                m_enableKnife = value;
                if(changed)
                {
                    if (m_enableKnife)
                    {
                        // BeginKnifeEdit also writes m_enableKnife, which repeats the assignment
                        // just made and does not trigger this setter again.
                        BeginKnifeEdit();
                    }
                    else
                    {
                        EndKnifeEdit();
                    }
                    // The event is raised after the mode switch has finished, so handlers see the
                    // new SelectMode and handle state.
                    if(m_enableKnifeEditChanged != null)
                    {
                        m_enableKnifeEditChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// EnableKnifeEditが変わったイベント
        /// </summary>
        private event EventHandler EnableKnifeEditChanged
        {
            // The event is private, so only code inside PMXDraw can subscribe through these
            // accessors.
            add { m_enableKnifeEditChanged += value; }
            remove { m_enableKnifeEditChanged -= value; }
        }
        /// <summary>
        /// 可視面への切断
        /// </summary>
        public bool KnifeEdit_OnlyFaced { get; set; }
        /// <summary>
        /// 切断モード開始
        /// </summary>
        public void BeginKnifeEdit()
        {
            // The current select mode is saved so EndKnifeEdit can restore it. Calling Begin twice
            // without End overwrites the saved mode with Box.
            m_preMode = SelectMode;
            SelectMode = SelectModeType.Box; 
            // Line mode makes BoxFrame draw the cut as a line between P0 and P1 instead of a
            // rectangle.
            BoxFrame.LineMode = true; 
            HandleObject.Enable = false;
            // The handle-edit flag is stored in slot 8 of m_preVisible and read back from the same
            // slot in EndKnifeEdit.
            m_preVisible[8] = this.EnableHandleEdit;
            this.EnableHandleEdit = false;
            m_enableKnife = true;
        }
        /// <summary>
        /// 切断モード終了
        /// </summary>
        public void EndKnifeEdit()
        {
            // Called directly, Begin and End skip the change check and the EnableKnifeEditChanged
            // event. Only the EnableKnifeEdit setter raises it.
            BoxFrame.LineMode = false;
            m_enableKnife = false;
            SelectMode = m_preMode;
            this.EnableHandleEdit = m_preVisible[8];
        }
        /// <summary>
        /// マウスが押し下げられた
        /// </summary>
        private void Event_KnifeEdit_MouseDown(object sender, MouseEventArgs e)
        {
            if (!EnableKnifeEdit) return;
            // A left press starts a cut only if none is in progress. A right press during a cut
            // cancels it instead.
            if (!m_knifeStart && e.Button == MouseButtons.Left)
            {
                m_kifeStartPos = e.Location;
                m_knifeStart = true;
            }
            else if (m_knifeStart && e.Button == MouseButtons.Right)
            {
                // Zeroing both frame points hides the line before the redraw, and clearing
                // m_knifeStart makes the move and up handlers ignore the rest of the drag.
                BoxFrame.P0 = new Point(0, 0);
                BoxFrame.P1 = new Point(0, 0);
                UpdateDraw();
                m_knifeStart = false;
            }
        }
        /// <summary>
        /// マウスが移動した
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Event_KnifeEdit_MouseMove(object sender, MouseEventArgs e)
        {
            if (!EnableKnifeEdit || !m_knifeStart) return;
            // Moves without the left button held are ignored, so the preview line follows only an
            // active left-button drag.
            if (e.Button != MouseButtons.Left) return;
            Point p0, p1;
            // The out points are not needed here. The call is made to update BoxFrame for the
            // preview.
            DrawKnifeLine(e, out p0, out p1);
            UpdateDraw();
        }
        /// <summary>
        /// マウスが押し上げられた
        /// </summary>
        private void Event_KnifeEdit_MouseUp(object sender, MouseEventArgs e)
        {
            if (!EnableKnifeEdit || !m_knifeStart) return;
            if (e.Button != MouseButtons.Left) return;
            Point p0, p1;
            // The final endpoints are worked out the same way as the preview, including the Shift
            // adjustment, so the cut matches what was last drawn.
            DrawKnifeLine(e, out p0, out p1);
            BoxFrame.P0 = new Point(0, 0);
            BoxFrame.P1 = new Point(0, 0);
            // The undo buffer is taken before cutting but is registered only if the cut adds
            // vertices, so a cut that changes nothing leaves no undo step.
            LegacyUndoBuffer undo = m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexEdit, -1);
            // The old vertex count marks where new vertices begin. The knife appends vertices, so
            // indices from this value up are new.
            int vertexCount = Pmx.VertexList.Count;
            // This refreshes the vertex positions that CutFaces receives, so the cut uses
            // positions matching the current model.
            m_pPosManager.CreateVertexPosition();
            int[] sele = null;
            List<int> insIndices = null;
            bool CreateFaceSelected = false;
            // When faces are selected, only those faces are passed to CutFaces, and their vertex
            // indices are kept so the selection can be rebuilt after the cut.
            if (EnableSelect_Face && GetSelectedCount(SelectObjectType.Face) > 0)
            {
                sele = GetSelectedIndices(SelectObjectType.Face, true);
                insIndices = CE.GetVertexIndex_Face(Pmx.FaceList, new List<int>(sele));
                CreateFaceSelected = true;
            }

            // When no faces are selected, sele stays null and CutFaces gets null for that
            // argument.
            PmxKnife.CutFaces(m_pmx, m_pPosManager.VertexPosition, new Vector2(p0.X, p0.Y), new Vector2(p1.X, p1.Y), sele, KnifeEdit_OnlyFaced);
            if (Pmx.VertexList.Count > vertexCount)
            {
                m_undoManager.SetUndo(undo);
                UpdateModel();
                if (CreateFaceSelected)
                {
                    //顔の選択状態再構築
                    Dictionary<int, int> tbl = new Dictionary<int, int>(insIndices.Count);
                    // The dictionary serves as a set of vertex indices already in insIndices, so
                    // adding the new vertices creates no duplicates.
                    for (int t = 0; t < insIndices.Count; t++)
                    {
                        tbl.Add(insIndices[t], 0);
                    }
                    // New vertices occupy indices vertexCount through Count - 1. For example, 100
                    // vertices before the cut and 103 after appends indices 100, 101 and 102.
                    for (int no = 0; no < Pmx.VertexList.Count - vertexCount; no++)
                    {
                        int si = vertexCount + no;
                        if (!tbl.ContainsKey(si))
                        {
                            insIndices.Add(si);
                        }
                    }
                    // The faces built from the old and new vertices become the new face selection,
                    // so the pieces of cut faces stay selected.
                    int[] newSele = CE.GetFaceIndex_Vertex(Pmx, insIndices.ToArray());
                    SetSelectedIndices(SelectObjectType.Face, newSele, true);
                }
                // Vertex, face and material data are all flagged for update because a cut adds
                // vertices and faces that can belong to any material.
                SetUpdateTypeFlag(UpdateType.Vertex, true);
                SetUpdateTypeFlag(UpdateType.Face, true);
                SetUpdateTypeFlag(UpdateType.Matetial, true);
            }
            UpdateDraw();
            // The drag is ended whether or not anything was cut, so the next left press starts a
            // new line.
            m_knifeStart = false;
        }

        /// <summary>
        /// ナイフエディットの切断線を描く
        /// </summary>
        private void DrawKnifeLine(MouseEventArgs e, out Point p0, out Point p1)
        {
            // The start point comes from MouseDown, and the end point is the cursor in this event.
            p0 = m_kifeStartPos;
            p1 = e.Location;
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                // With Shift held, the end point is replaced by the result of
                // CE.GetFixDictionalPoint(p0, p1) before the line is stored and returned.
                p1 = CE.GetFixDictionalPoint(p0, p1);
            }
            BoxFrame.P0 = p0;
            BoxFrame.P1 = p1;
        }

        #endregion

        #region マルチカメラ関数
        /// <summary>
        /// マルチカメラかどうかの取得。
        /// </summary>
        public bool IsMultiCamera { get; private set; }

        /// <summary>
        /// 平行投影のカメラを同期する。
        /// </summary>
        public bool EnableOrthoSync { get; set; }

        /// <summary>
        /// 初期カメラ位置
        /// </summary>
        public Vector3 DefaultCameraPosition { get; private set; }
        /// <summary>
        /// 初期カメラ注視点
        /// </summary>
        public Vector3 DefaultCameraTarget { get; private set; }
        /// <summary>
        /// 初期カメラ上向きベクトル
        /// </summary>
        public Vector3 DefaultCameraUp { get; private set; }

        /// <summary>
        /// マルチカメラの場合はどのカメラを現在のものとするか指定する。
        /// </summary>
        public int MultiCameraTarget
        {
            // Reading returns the stored index. Writing goes through SetMultiCameraTarget, which
            // ignores the value in single-camera mode or without a manager, so a read can differ
            // from the last write.
            get { return m_multiCameraTarget; }
            set { SetMultiCameraTarget(value); }
        }
        /// <summary>
        /// マルチカメラの場合はどのカメラを編集するか指定する。
        /// </summary>
        public int MultiEditTarget { get; private set; }
        /// <summary>
        /// 各カメラのパラメータ
        /// </summary>
        public PmxDrawCameraParameter[] CameraPara { get; private set; }
        /// <summary>
        /// カメラ用のキーイベント
        /// 0～4の数字キー
        /// </summary>
        public bool EnableCameraKeyEvent { get; set; }
        /// <summary>
        /// 現在のカメラに対応するコントロールを返す。
        /// </summary>
        public Control CurrentTargetView
        {
            get
            {
                if (!IsMultiCamera)
                {
                    return ControlView;
                }
                else
                {
                    // In multi-camera mode the control belongs to the camera currently targeted,
                    // which the sync delegates and key handler can change for a short time.
                    return CameraPara[MultiCameraTarget].TargetControl;        
                }
            }
        }
        /// <summary>
        /// 編集対象のカメラに対応するコントロールを返す。
        /// </summary>
        public Control CurrentEditTargetView
        {
            get
            {

                if (!IsMultiCamera)
                {
                    return ControlView;
                }
                else
                {
                    // Unlike CurrentTargetView, this follows MultiEditTarget. That value is set
                    // only by SetCameraParameter in this code, so it stays 0 here.
                    return CameraPara[MultiEditTarget].TargetControl;
                }
            }
        }
        /// <summary>
        ///  カメラのパラメータを設定する。
        /// </summary>
        /// <param name="view">マルチカメラの場合は多重レンダリングのターゲットとなる描画コントロールを指定する。</param>
        private void SetCameraParameter(Control[] view)
        {
            // IsMultiCamera is cleared first, so the MultiCameraTarget assignment below returns
            // early in SetMultiCameraTarget and does not touch the manager or m_multiCameraTarget.
            IsMultiCamera = false;
            EnableOrthoSync = true;
            MultiCameraTarget = 0;
            MultiEditTarget = 0;
            // The view table is replaced here and filled by InitializeCameras, so
            // GetTargetCameraIndex returns 0 for every view until that runs.
            m_viewTable = new Dictionary<Control, int>();
            int len = view.Length;
            CameraPara = new PmxDrawCameraParameter[len];
            for (int i = 0; i < len; i++)
            {
                CameraPara[i] = new PmxDrawCameraParameter(view[i]);
            }
            // Multi-camera mode is turned on only for two or more views. The sync code below
            // indexes CameraPara up to 3, so that mode needs at least four views.
            if (view.Length > 1)
            {
                IsMultiCamera = true;
            }
        }
        /// <summary>
        /// カメラを初期化。
        /// </summary>
        public void InitializeCameras()
        {
            EventHandler ortho_ChangedV = null;
            EventHandler ortho_ChangedH = null;
            EventHandler ortho_ChangedSide = null;
            // These defaults are what ResetMultiAngle restores and uses to derive the orthographic
            // distances.
            DefaultCameraPosition = new Vector3(0, 18, -52);
            DefaultCameraTarget = new Vector3(0, 10, 0);
            DefaultCameraUp = new Vector3(0, 1, 0);
            int len = CameraPara.Length; 
            for (int i = 0; i < len; i++)
            {
                var view = CameraPara[i].TargetControl;
                // Every view shares the same paint and mouse handlers, which can use
                // GetTargetCameraIndex to tell which view raised an event.
                view.Paint += ViewEvent_Paint;
                view.MouseDown += Event_MouseDown;
                view.MouseUp += Event_MouseUp;
                view.MouseMove += Event_MouseMove;
                view.MouseDoubleClick += Event_MouseDoubleClick;
            }
            if (IsMultiCamera)
            {
                // Camera 0 draws to the main control. Views 1 onward go to the manager as extra
                // render targets, in order, so view i is clone target i - 1.
                Control[] cloneView = new Control[len - 1];
                for (int i = 0; i < cloneView.Length; i++)
                {
                    cloneView[i] = CameraPara[i + 1].TargetControl;
                }
                m_manager.SetMultiRender(cloneView);
            }
            m_manager.CameraCount = len;
            m_viewTable.Clear();
            for (int i = 0; i < len; i++)
            {
                var p = CameraPara[i];
                CameraPara[i].SetCamera(m_manager, m_manager.GetCamera(i), true);
                // The render target is i - 1, so camera 0 gets -1 and each other camera gets its
                // clone target index. SetMultiCameraTarget uses the same offset.
                p.CC.RenderTarget = -1 + i;
                p.CC.TargetCamera = i;
                m_viewTable.Add(p.TargetControl, i);
            }
            if (IsMultiCamera)
            {
                // Three sync delegates follow. Moving camera 1, 2 or 3 with the mouse copies the
                // shared coordinates to the others, matches their viewing distance, and redraws
                // the other two.
                SDXLib.CameraControler cc = CameraPara[1].CC;
                if (ortho_ChangedV == null)
                {
                    ortho_ChangedV = delegate
                    {
                        if (!EnableOrthoSync)
                            return;
                        var c1 = CameraPara[1].CC.Camera;
                        var c3 = CameraPara[3].CC.Camera;
                        // Cameras 1 and 3 share the X axis. When exactly one of them is reversed,
                        // X is mirrored. For example, camera 1 at X = 4 puts camera 3 at X = -4.
                        if (CameraPara[1].Reverse ^ CameraPara[3].Reverse)
                        {
                            c3.CameraPosition.X = -c1.CameraPosition.X;
                            c3.CameraTarget.X = -c1.CameraTarget.X;
                        }
                        else
                        {
                            c3.CameraPosition.X = c1.CameraPosition.X;
                            c3.CameraTarget.X = c1.CameraTarget.X;
                        }

                        // For camera 1, vy is target Y minus position Y. Flipping its sign by
                        // camera 1's reverse state turns it into the d for which
                        // FitOrthoCameraScale leaves camera 1 where it is and gives cameras 2 and
                        // 3 the same distance.
                        float vy = c1.CameraTarget.Y - c1.CameraPosition.Y;
                        FitOrthoCameraScale(CameraPara[1].Reverse ? vy : -vy);

                        //2と3を再描画する。
                        MultiCameraTarget = 2;
                        Manager.Render();
                        MultiCameraTarget = 3;
                        Manager.Render();
                    };
                }
                cc.MouseControled += ortho_ChangedV;
                SDXLib.CameraControler ccH = CameraPara[2].CC;
                if (ortho_ChangedH == null)
                {
                    ortho_ChangedH = delegate
                    {
                        if (!EnableOrthoSync)
                            return;
                        var c2 = CameraPara[2].CC.Camera;
                        var c3 = CameraPara[3].CC.Camera;
                        // Cameras 2 and 3 share the Y axis, so height is copied without a reverse
                        // check.
                        c3.CameraPosition.Y = c2.CameraPosition.Y;
                        c3.CameraTarget.Y = c2.CameraTarget.Y;

                        // Along camera 2's X axis, the sign is chosen so FitOrthoCameraScale
                        // leaves camera 2 in place. Its reverse rule is the opposite of camera
                        // 1's.
                        float vy = c2.CameraTarget.X - c2.CameraPosition.X;
                        FitOrthoCameraScale(CameraPara[2].Reverse ? -vy : vy);

                        //1と3を再描画する。
                        MultiCameraTarget = 1;
                        Manager.Render();
                        MultiCameraTarget = 3;
                        Manager.Render();
                    };
                }
                ccH.MouseControled += ortho_ChangedH;
                SDXLib.CameraControler ccS = CameraPara[3].CC;
                if (ortho_ChangedSide == null)
                {
                    ortho_ChangedSide = delegate
                    {
                        if (!EnableOrthoSync)
                            return;
                        var c1 = CameraPara[1].CC.Camera;
                        var c2 = CameraPara[2].CC.Camera;
                        var c3 = CameraPara[3].CC.Camera;
                        // Camera 3 drives the other two: X goes to camera 1 with the same mirror
                        // rule as above, and Y goes to camera 2.
                        if (CameraPara[1].Reverse ^ CameraPara[3].Reverse)
                        {
                            c1.CameraPosition.X = -c3.CameraPosition.X;
                            c1.CameraTarget.X = -c3.CameraTarget.X;
                        }
                        else
                        {
                            c1.CameraPosition.X = c3.CameraPosition.X;
                            c1.CameraTarget.X = c3.CameraTarget.X;
                        }
                        c2.CameraPosition.Y = c3.CameraPosition.Y;
                        c2.CameraTarget.Y = c3.CameraTarget.Y;

                        float vy = c3.CameraTarget.Z - c3.CameraPosition.Z;
                        FitOrthoCameraScale(CameraPara[3].Reverse ? -vy : vy);

                        //1と2を再描画する。
                        MultiCameraTarget = 1;
                        Manager.Render();
                        MultiCameraTarget = 2;
                        Manager.Render();
                    };
                }
                ccS.MouseControled += ortho_ChangedSide;
            }
        }
        /// <summary>
        /// 正射影のカメラをズームイン・ズームアウトする。
        /// </summary>
        /// <param name="d">注視点までの距離</param>
        private void FitOrthoCameraScale(float d)
        {
            // Each orthographic camera is placed d away from its own target along its viewing
            // axis, with the side set by its Reverse flag. For d = 42 and no reversal, camera 1
            // sits 42 above its target, while cameras 2 and 3 sit 42 on the negative side.
            CameraPara[1].CC.Camera.CameraPosition.Y = CameraPara[1].CC.Camera.CameraTarget.Y + (CameraPara[1].Reverse ? -d : d);
            CameraPara[2].CC.Camera.CameraPosition.X = CameraPara[2].CC.Camera.CameraTarget.X + (CameraPara[2].Reverse ? d : -d);
            CameraPara[3].CC.Camera.CameraPosition.Z = CameraPara[3].CC.Camera.CameraTarget.Z + (CameraPara[3].Reverse ? d : -d);
            // Each controller is updated after the positions are written, so all three views take
            // the new distances.
            CameraPara[1].CC.Update();
            CameraPara[2].CC.Update();
            CameraPara[3].CC.Update();
        }
        /// <summary>
        /// 平行射影カメラの軸からのカメラ所在平面のインデックスを返す。
        /// </summary>
        /// <param name="plane"></param>
        /// <returns></returns>
        private int GetOrthoRevIndex(PmxDrawOrthoCameraPlaneType plane)
        {
            // Camera indices 1 to 3 hold the orthographic views. Any other plane gives -1, which
            // callers treat as having no such camera.
            int rev = -1;
            switch (plane)
            { 
                case PmxDrawOrthoCameraPlaneType.XZ:
                    rev = 1;
                    break;
                case PmxDrawOrthoCameraPlaneType.YZ:
                    rev = 2;
                    break;
                case PmxDrawOrthoCameraPlaneType.XY:
                    rev = 3;
                    break;
                default:
                    break;
            }
            return rev;
        }
        /// <summary>
        /// 平行射影カメラが反転しているかどうか。
        /// </summary>
        /// <param name="plane"></param>
        /// <returns></returns>
        public bool GetOrthoCameraReverse(PmxDrawOrthoCameraPlaneType plane)
        {
            int rev = GetOrthoRevIndex(plane);
            if (rev < 0)
            {
                return false;
            }
            // This indexes CameraPara directly, so it works only after SetCameraParameter has
            // created at least four entries.
            return CameraPara[rev].Reverse; 
        }
        /// <summary>
        /// 平行射影カメラを反転する。
        /// </summary>
        /// <param name="plane"></param>
        public void ReverseOrthoCamera(PmxDrawOrthoCameraPlaneType plane)
        {
            int rev = GetOrthoRevIndex(plane);
            if (rev < 0)
            {
                return;
            }
            SetOrthoCameraReverse(plane, !CameraPara[rev].Reverse);
        }
        /// <summary>
        /// 平行射影カメラの反転状態を設定する。
        /// </summary>
        /// <param name="plane"></param>
        /// <param name="rev"></param>
        public void SetOrthoCameraReverse(PmxDrawOrthoCameraPlaneType plane, bool rev)
        {
            int revIdx = GetOrthoRevIndex(plane);
            if (revIdx < 0)
            {
                return;
            }
            // A call that asks for the current state returns early, so the camera is never flipped
            // twice.
            if (CameraPara[revIdx].Reverse == rev)
            {
                return;
            }
            // The axis flags passed to ReverseCamera depend on the camera. Camera 1 gets X and Y,
            // while cameras 2 and 3 get X and Z.
            bool x = false, y = false, z = false;
            switch (revIdx)
            { 
                case 1:
                    x = true; y = true;
                    break;
                case 2:
                    x = true; z = true;
                    break;
                case 3:
                    x = true; z = true;
                    break;
                default:
                    return;
            }
            // The stored flag is flipped first and then the controller is reversed, so the sync
            // delegates read the new state on their next run.
            CameraPara[revIdx].Reverse = !CameraPara[revIdx].Reverse;
            CameraPara[revIdx].CC.ReverseCamera(x, y, z, true);
        }
        /// <summary>
        /// カメラを初期位置に戻す。
        /// </summary>
        public void ResetMultiAngle()
        {
            // Without a manager there are no cameras to reset, so the call does nothing.
            if (m_manager == null)
            {
                return;
            }
            var pos = DefaultCameraPosition;
            var target = DefaultCameraTarget;
            var up = DefaultCameraUp;
            if (!IsMultiCamera)
            {
                CC.Camera.CameraPosition = pos;
                CC.Camera.CameraTarget = target;
                CC.Camera.CameraUpVector = up;
                CC.SetInitializeCameraAtCurrent();
            }
            else
            {
                // The multi-camera branch indexes four controllers, so CameraPara must have at
                // least four entries.
                SDXLib.CameraControler[] cc = new SDXLib.CameraControler[4];
                for (int i = 0; i < 4; i++)
                {
                    cc[i] = CameraPara[i].CC;
                }
                cc[0].Camera.CameraPosition = pos;
                cc[0].Camera.CameraTarget = target;
                cc[0].Camera.CameraUpVector = up;
                // This sets SetYLevelAtOrthoReset on the perspective controller before its initial
                // state is recorded.
                cc[0].SetYLevelAtOrthoReset = true;
                cc[0].SetInitializeCameraAtCurrent();
                Vector3 loc = new Vector3(0, 10, 0);
                // With the defaults, zz = 0 - (-52) = 52. This puts camera 1 at (0, 62, 0), camera
                // 2 at (-52, 10, 0) and camera 3 at (0, 10, -52), each looking at (0, 10, 0).
                float zz = DefaultCameraTarget.Z - DefaultCameraPosition.Z;
                cc[1].Camera.CameraPosition = new Vector3(0, loc.Y + zz, 0);
                cc[1].Camera.CameraTarget = loc;
                // Camera 1 looks straight down the Y axis, so its up vector is Z, because a Y up
                // vector would be parallel to the view direction.
                cc[1].Camera.CameraUpVector = new Vector3(0, 0, 1);
                cc[1].SetInitializeCameraAtCurrent();
                cc[2].Camera.CameraPosition = new Vector3(loc.X - zz, loc.Y, 0);
                cc[2].Camera.CameraTarget = loc;
                cc[2].Camera.CameraUpVector = new Vector3(0, 1, 0);
                cc[2].SetInitializeCameraAtCurrent();
                cc[3].Camera.CameraPosition = new Vector3(0, loc.Y, loc.Z - zz);
                cc[3].Camera.CameraTarget = loc;
                cc[3].Camera.CameraUpVector = new Vector3(0, 1, 0);
                cc[3].SetInitializeCameraAtCurrent();
                // Cameras 1 to 3 are made orthographic with mouse rotation off, so they only pan
                // and zoom and stay aligned to their axes.
                for (int i = 1; i < cc.Length; i++)
                {
                    cc[i].Camera.OrthoProjection = true;
                    cc[i].EnableMouseRotate = false;
                }
            }
        }
        /// <summary>
        /// マルチカメラの操作対象とするカメラを変更する。ゲームの２Pのように相手に邪魔されたくない場合や他のビューに対して干渉させたくない場合に使用。
        /// </summary>
        public void SetMultiCameraTarget(int target)
        {
            if (!IsMultiCamera || m_manager == null)
            {
                return;
            }
            // Camera numbers are offset by one for render targets, so camera 0 maps to -1 and
            // camera i maps to clone view i - 1.
            m_manager.MultiRenderTarget = target - 1;
            m_manager.CurrentCameraNum = target;
            var parameter = m_manager.RenderTargetParameters;
            // The projection is rebuilt with the aspect ratio of the render target now selected,
            // so each view keeps its own proportions.
            float aspect = (float)parameter.BackBufferWidth / (float)parameter.BackBufferHeight;
            m_manager.Camera.UpdateProjection(aspect);
            m_manager.Camera.UpdateView();
            m_multiCameraTarget = target;
        }

        /// <summary>
        /// ビューが持つカメラに相当するインデックスを返す。未定義の場合は0を返す
        /// </summary>
        public int GetTargetCameraIndex(Control view)
        {
            int index = 0;
            // A control not in the table, such as any view before InitializeCameras, maps to
            // camera 0.
            if (m_viewTable.ContainsKey(view))
            {
                index = m_viewTable[view];
            }
            return index;
        }
        /// <summary>
        /// 視点変更用の数字キーイベント
        /// (テンキー)0：Y軸からの正射影
        /// 4：横からの射影
        /// 5：正射影で固定射影
        /// 6：横からの射影
        /// 8：反転
        /// </summary>
        private void Event_Camera_KeyDown(object sender, KeyEventArgs e)
        {
            if (Manager == null)
            {
                return;
            }
            if (!EnableCameraKeyEvent)
            {
                return;
            }
            try
            {
                int saveTarget = MultiCameraTarget;
                // The presets apply to camera 0. The previous target is saved so it can be
                // restored on every path that does not throw.
                MultiCameraTarget = 0;
                Vector3 pos, up;
                Matrix rot;
                bool offTargetHeight = true;
                switch (e.KeyCode)
                {
                    case Keys.NumPad0:
                        pos.X = 0;
                        pos.Y = -10;
                        pos.Z = 0;
                        up.X = 0;
                        up.Y = 0;
                        up.Z = -1;
                        Manager.Camera.CameraPosition = pos;
                        // NumPad0 places the camera 10 units below the origin, looking at the
                        // initial target with -Z as up.
                        Manager.Camera.CameraTarget = CC.InitialTarget;
                        Manager.Camera.CameraUpVector = up;
                        offTargetHeight = false;
                        break;
                    case Keys.NumPad2:
                        Manager.Camera.CameraPosition = CC.InitialPosition;
                        Manager.Camera.CameraTarget = CC.InitialTarget;
                        Manager.Camera.CameraUpVector = CC.InitialUpVector;
                        break;
                    case Keys.NumPad4:
                        pos = CC.InitialPosition;
                        // NumPad4, 6 and 8 rotate the initial position about the Y axis by 90, -90
                        // and 180 degrees, keeping the initial target and up vector.
                        pos = Vector3.TransformCoordinate(pos, Matrix.RotationY(SDXLib.Geometry.DegreeToRadian(90)));
                        Manager.Camera.CameraPosition = pos;
                        Manager.Camera.CameraTarget = CC.InitialTarget;
                        Manager.Camera.CameraUpVector = CC.InitialUpVector;
                        break;
                    case Keys.NumPad5:
                        rot = Matrix.RotationX(SDXLib.Geometry.DegreeToRadian(90));
                        pos = CC.InitialPosition;
                        // NumPad5 rotates both position and up vector 90 degrees about X, then
                        // zeroes X and Z, so the camera sits straight above or below the origin on
                        // the Y axis.
                        pos = Vector3.TransformCoordinate(pos, rot);
                        pos.X = 0;
                        pos.Z = 0;
                        up = CC.InitialUpVector;
                        up = Vector3.TransformNormal(up, rot);
                        Manager.Camera.CameraPosition = pos;
                        Manager.Camera.CameraTarget = CC.InitialTarget;
                        Manager.Camera.CameraUpVector = up;
                        offTargetHeight = false;
                        break;
                    case Keys.NumPad6:
                        pos = CC.InitialPosition;
                        pos = Vector3.TransformCoordinate(pos, Matrix.RotationY(SDXLib.Geometry.DegreeToRadian(-90)));
                        Manager.Camera.CameraPosition = pos;
                        Manager.Camera.CameraTarget = CC.InitialTarget;
                        Manager.Camera.CameraUpVector = CC.InitialUpVector;
                        break;
                    case Keys.NumPad8:
                        pos = CC.InitialPosition;
                        pos = Vector3.TransformCoordinate(pos, Matrix.RotationY(SDXLib.Geometry.DegreeToRadian(180)));
                        Manager.Camera.CameraPosition = pos;
                        Manager.Camera.CameraTarget = CC.InitialTarget;
                        Manager.Camera.CameraUpVector = CC.InitialUpVector;
                        break;
                    default:
                        // Other keys restore the saved target and return before any view update or
                        // redraw.
                        MultiCameraTarget = saveTarget;
                        return;
                }
                // After a side-view preset, an orthographic camera has its height set to its
                // target's height so it looks level. NumPad0 and NumPad5 skip this because they
                // look along Y.
                if (offTargetHeight && CC.Camera.OrthoProjection)
                {
                    CC.Camera.CameraPosition.Y = CC.Camera.CameraTarget.Y;
                }
                Manager.Camera.UpdateView();
                UpdateDraw();
                MultiCameraTarget = saveTarget;
            }
            catch (Exception) { }
        }
        #endregion
        #region MMEエフェクト表示関数
        /// <summary>
        /// MMEEffectDrawManager
        /// </summary>
        public MMEEffectClass.MMEEffectDrawManager EffectDrawManager { get; private set; }
        /// <summary>
        /// エフェクト描画するかどうか。
        /// </summary>
        public bool EnableEffectDraw
        {
            get
            {
                // Effect drawing counts as on only when a model exists and the flag is set.
                return
                    PmxModel != null &&
                    PmxModel.ExtEffectDraw;
            }
            set
            {
                // Without a model the setting cannot be stored, so the call does nothing and
                // raises no event.
                if (PmxModel == null)
                {
                    return;
                }
                if (PmxModel.ExtEffectDraw == value)
                {
                    return;
                }
                if (value)
                {
                    // If effect setup fails, the flag stays false and no event is raised.
                    if (!InitializeEffectDraw())
                    {
                        return;
                    }
                    // Toon colors are loaded before the flag is set, so drawing that checks the
                    // flag always finds them ready.
                    PmxModel.LoadToonColor();
                    PmxModel.ExtEffectDraw = value;
                }
                else
                {
                    // Effect resources are released before the flag is cleared.
                    ReleaseEffectDraw();
                    PmxModel.ExtEffectDraw = value;
                }
                // The event is raised only after the flag has really changed, not on a failed or
                // redundant set.
                if (m_enableEffectDrawChanged != null)
                {
                    m_enableEffectDrawChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler EnableEffectDrawChanged
        {
            add { m_enableEffectDrawChanged += value; }
            remove { m_enableEffectDrawChanged -= value; }
        }
        /// <summary>
        /// 読み込むエフェクトファイルのフルパスを格納する。検出を省略したい場合に指定する。
        /// </summary>
        public string EffectFilePath { get; set; }
        /// <summary>
        /// エラーログ。
        /// </summary>
        public string EffectErrLog { get; private set; }
        #endregion
    }
}
