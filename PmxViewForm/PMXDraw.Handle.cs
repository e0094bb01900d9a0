/*
 * Adds 3D handle editing to the PMX draw view: a gizmo that moves, rotates or scales the selected
 * model elements by mouse drag, plus a context menu for picking the handle mode. On mouse down
 * over a handle part, HandleEditEvent_MouseDown records the handle position and grab point and
 * freezes the device matrices. It then opens an edit sequence and snapshots undo state before
 * handing the drag to a DragEventManager. Each drag event maps the cursor back to world space and,
 * by mode and selected part, calls the Seq* translate, rotate, scale or UbMove helpers, then
 * repositions the handle. Mouse up commits the undo buffer if the mouse moved during the drag.
 * ProjectedPosManager caches the screen-projected vertex positions and rebuilds them only when the
 * matrices, the viewport or the visible count change.
 */
using System;
using System.Windows.Forms;
using PmxLib;
using SDXLib;
using SlimDX;
using SlimDX.Direct3D9;
using PmxEditor;

namespace PmxViewForm
{
    // PMXファイルの新規作成、開く、保存機能を持ち、3次元描画機能を行使可能なフォームの基礎
    internal partial class PMXDraw : IDisposable
    {
        #region RPMXファイル編集内容を親ビューに反映する
        /// <summary>
        /// Event data carrying two flags, Reset and FirstOpen, both false unless the raiser sets
        /// them.
        /// </summary>
        internal class PmxEventArgs : System.EventArgs
        {
            public bool Reset;
            public bool FirstOpen;
        }


        // ファイル編集内容を反映したい要素をセットする
        internal class UpdatedEventArgs : System.EventArgs
        {
            public bool Vertex;
            public bool Face;
            public bool Bone;
            public bool Weight;
            public bool Body;
            public bool Joint;
            public bool Anchor;
            public bool Realtime;

            /// <summary>
            /// True only when none of the seven element flags Vertex through Anchor is set;
            /// Realtime and PosManagerReset are not considered, so an args object with only
            /// Realtime set still counts as false.
            /// </summary>
            public bool IsFalse
            {
                get
                {
                    return (
                        Vertex == false &&
                        Face == false &&
                        Bone == false &&
                        Weight == false &&
                        Body == false &&
                        Joint == false &&
                        Anchor == false
                        );
                }
            }

            /// <summary>
            /// Defaults to true, so Event_ResetPosManager empties the cached projected positions on
            /// every update unless the sender clears this flag.
            /// </summary>
            public bool PosManagerReset = true;

        }
        #endregion

        #region 編集ハンドル

        //--------------------------------
        // 
        // 編集ハンドル
        // 
        //--------------------------------

        public event EventHandler EnableHandleEditChanged
        {
            // The public event only forwards subscriptions to the m_enableHandleEditChanged
            // delegate field.
            add { m_enableHandleEditChanged += value; }
            remove { m_enableHandleEditChanged -= value; }
        }

        /// <summary>
        /// Created in InitializeHandleEdit, so it is null until that runs; mouse handlers below
        /// forward to it.
        /// </summary>
        public DragEventManager HandleEditDragManager { get; private set; }
        /// <summary>
        /// When true, the handle is disabled for the length of a drag: HandleEditEvent_MouseDown
        /// turns it off and HandleEditEvent_MouseUp turns it back on.
        /// </summary>
        public bool HideHandle_OnEdit { get; set; }

        public HandleModeType HandleMode
        {
            get
            {
                return this.m_handleMode;
            }
            set
            {
                // The setter stores the mode, then works out which handle parts are editable and
                // what the centre object does. For example, Rotate_Org enables the move and rotate
                // parts with a Rotate centre, while plain Rotate enables only the rotate parts.
                m_handleMode = value;
                bool move = false;
                bool rotate = false;
                bool scale = false;
                DrawHandleObject.CenterObjectType centerType = DrawHandleObject.CenterObjectType.Null;
                switch (m_handleMode)
                {
                    case HandleModeType.MRS_Move: 
                        move = true;
                        rotate = true;
                        scale = true;
                        centerType = DrawHandleObject.CenterObjectType.Move;
                        break;
                    case HandleModeType.MRS_Rotate:
                        move = true;
                        rotate = true;
                        scale = true;
                        centerType = DrawHandleObject.CenterObjectType.Rotate;
                        break;
                    case HandleModeType.MRS_Scale:
                        move = true;
                        rotate = true;
                        scale = true;
                        centerType = DrawHandleObject.CenterObjectType.Scale;
                        break;
                    case HandleModeType.Move:
                        move = true;
                        centerType = DrawHandleObject.CenterObjectType.Move;
                        break;
                    case HandleModeType.Rotate:
                        rotate = true;
                        centerType = DrawHandleObject.CenterObjectType.Rotate;
                        break;
                    case HandleModeType.Rotate_Org:
                        move = true;
                        rotate = true;
                        centerType = DrawHandleObject.CenterObjectType.Rotate;
                        break;
                    case HandleModeType.Scale:
                        scale = true;
                        centerType = DrawHandleObject.CenterObjectType.Scale;
                        break;
                    case HandleModeType.Scale_Org:
                        move = true;
                        scale = true;
                        centerType = DrawHandleObject.CenterObjectType.Scale;
                        break;
                    case HandleModeType.UbMove:
                    case HandleModeType.UbMoveA:
                    case HandleModeType.UbMoveB:
                        move = true;
                        scale = true;
                        centerType = DrawHandleObject.CenterObjectType.Move;
                        break;
                    // None leaves every part disabled and the centre type Null, which is also the
                    // result for any value not listed.
                    case HandleModeType.None: break;
                }
                // The parts and the centre type are applied together after the switch, so each
                // mode change fully replaces the previous configuration.
                HandleObject.SetEditEnable(move, rotate, scale);
                HandleObject.CenterType = centerType;
            }
        }

        public HandleContext HandleContextMenu { get; private set; }


        // 編集ハンドラの初期化
        private void InitializeHandleEdit(Control view)
        {
            // The drag manager is bound to the view control; its Drag event drives
            // Event_HandleEditEvent_Drag.
            HandleEditDragManager = new DragEventManager(view, false);

            // Converts a client point to screen coordinates for the drag manager, using
            // ControlView with a single camera and CurrentEditTargetView when several cameras
            // split the view.
            HandleEditDragManager.CalcCursorPosition += delegate(System.Drawing.Point p)
            {
                if (IsMultiCamera == false)
                    return ControlView.PointToScreen(p);
                else 
                    return CurrentEditTargetView.PointToScreen(p);
            };

            // These start out off; SetDragHide sets both again at the start of each drag according
            // to the part grabbed.
            HandleEditDragManager.FixPosition = false;
            HandleEditDragManager.HideCursor = false;

            HandleEditDragManager.Event_Drag += Event_HandleEditEvent_Drag;
            HandleEditDragManager.Event_Up += Event_HandleEditEvent_Up;
        }

        // ハンドルを見えなくする。
        // ここはメニューコマンドからも呼ばれる。
        public void HideHandle(bool force)
        {
            // With force set, the handle is always hidden. Otherwise it is hidden only when handle
            // editing is disabled or no handle part is selected. Hiding also clears the part
            // selection, so a later show starts with nothing selected.
            bool hideFlag = false;

            if (force == true)
            {
                hideFlag = true;
            }
            else
            {

                if (this.EnableHandleEdit == false) hideFlag = true;

                if (HandleObject.ExistSelected == false) hideFlag = true;
            }

            if (hideFlag)
            {
                HandleObject.SetAllSelected(false);
                HandleObject.Enable = false;
            }
        }

        // ハンドルを見えるようにする
        public bool ShowHandle(bool autoHide = false)
        {
            // The handle is shown only when the selection holds something editable. The sequence
            // is begun before the handle is placed at the selection centre taken from it.
            if (SelectedObjectBuffer.IsSelectedEmptyForEdit(this) == false)
            {
                HandleObject.Enable = true;

                this.BeginSeq();

                HandleObject.Position = this.GetSeqSelectedCenter();

                UpdateDraw();
                

                return true;
            }
            else
            {
                // With nothing to edit, autoHide force-hides the handle and redraws; either way
                // the caller gets false.
                if (autoHide)
                {
                    HideHandle(true);
                    UpdateDraw();
                }
                return false;
            }
        }


        // 二次元の座標軸をワールド座標系に変換する
        public Vector3 GetWorldPosition_OnDrag(System.Drawing.Point pos)
        {
            // Projects the mouse-down grab point through the frozen world-view-projection to read
            // its depth (Z).
            Vector3 posA = Vector3.TransformCoordinate(m_stCrossPos, m_stWVP);
            // Maps the cursor pixel through the inverse viewport matrix into projected space.
            Vector3 posV = Vector3.TransformCoordinate(new Vector3(pos.X, pos.Y, 0), m_stIVP);
            // Giving the cursor the grab point's depth keeps the unprojected point on the
            // view-parallel surface through the grab point, so a drag neither moves toward nor
            // away from the camera.
            posV.Z = posA.Z;
            // The inverse world-view-projection brings that point back to world space; it relies
            // on the matrices CreateDeviceStateMatrix stored, which stay fixed for the whole drag.
            return Vector3.TransformCoordinate(posV, m_stIWVP);

        }

        // ドラッグで使用する逆行列の計算をする
        protected void CreateDeviceStateMatrix()
        {
            // device
            Device device = m_manager.Direct3DDevice;
            
            // Reads the transforms currently set on the device, so this must run while the device
            // holds the camera of the view being edited; UpdateHandleState picks that view before
            // calling here.
            Matrix mtVIW = device.GetTransform(TransformState.View);
            Matrix mtPJT = device.GetTransform(TransformState.Projection);
            Matrix mtWld = device.GetTransform(TransformState.World);

            // Row-vector order as in Direct3D, world then view then projection; the inverse is
            // used by GetWorldPosition_OnDrag to go from projected space back to world space.
            m_stWVP = mtWld * mtVIW * mtPJT;
            m_stIWVP = Matrix.Invert(m_stWVP);

            Matrix mViewp;
            Viewport vp = device.Viewport;

            // The viewport matrix is built from the viewport width and height only, and its
            // inverse turns pixel coordinates into projected coordinates.
            mViewp = CMath.CreateViewportMatrix(vp.Width, device.Viewport.Height);
            m_stIVP = Matrix.Invert(mViewp);
        }

        public void UpdateHandleState(object sender)
        {
            // Only in multi-camera mode: selects the view the mouse event came from as the edit
            // target, rescales the handle for it and recomputes the drag matrices from that view's
            // transforms.
            if (IsMultiCamera)
            {
                SetCurrentEditTarget_AtMouseEvent(sender, false);
                HandleObject.SetNormalizeScale();
                CreateDeviceStateMatrix();
            }
        }

        // マウスダウンでヒットテストが始まり、UpするかFormが最小化されるまで、ハンドルドラッグは継続される。
        private bool HandleEditEvent_MouseDown(object sender, MouseEventArgs e)
        {
            // Returns false when editing or rendering is off, letting the caller treat the click
            // as something else.
            if (this.EnableHandleEdit == false) return false;
            if (Manager.EnableRender == false) return false;

            bool returnValue = false;

            if (HandleObject.Enable)
            {
                // The handle is visible but the click hit none of its parts, so the handle is
                // dismissed and the view goes back to selection mode; the method still returns
                // false.
                if (HandleObject.ExistSelected == false)
                {
                    OperateMode = OperateModeType.Select;
                    HandleObject.SetAllSelected(false);
                    HandleObject.Enable = false;
                }
                else
                {
                    // Locks the multi-camera target to the view being edited for the length of the
                    // drag.
                    MultiCameraTarget = MultiEditTarget;

                    // The handle position and the point where the click hit the handle are kept
                    // for the whole drag; every drag offset is measured from this grab point, not
                    // from the previous event.
                    m_stHandlePos = HandleObject.Position;
                    m_stCrossPos = HandleObject.CrossPoint;

                    // オフセットの計算はこれより先にやらないと狂う
                    m_stPosOffset = m_stHandlePos - m_stCrossPos;

                    // Freezes the current transforms into the stored matrix and its inverses, so
                    // the cursor-to-world mapping stays the same through the drag.
                    CreateDeviceStateMatrix();


                    BeginSeq();

                    // The UbMove variants open their own sequence at the handle position with
                    // factors 1.0, 0.5 and 2.0 respectively; other modes skip this.
                    switch (this.m_handleMode)
                    { 
                        case HandleModeType.UbMove:
                            BeginSeq_UbMove(HandleObject.Position, 1.0f);
                            break;
                        case HandleModeType.UbMoveA:
                            BeginSeq_UbMove(HandleObject.Position, 0.5f);
                            break;
                        case HandleModeType.UbMoveB:
                            BeginSeq_UbMove(HandleObject.Position, 2.0f);
                            break;
                    }
                    // Sets the sequence origin to the handle, which is where rotations and
                    // scalings made during this drag are applied.
                    SequenceOrigin.SetOrigin(HandleObject.Position);

                    // ドラッグ操作が始まる直前の状態を保存
                    CreatePreUndoBuffer();
                    // Cleared here and set by every mouse move in EditHandle mode, so a click with
                    // no movement leaves the undo history untouched at mouse up.
                    m_editChangeFlag = false;

                    SetDragHide();

                    // EditHandle mode is what lets HandleEditEvent_MouseMove forward moves to the
                    // drag manager.
                    OperateMode = OperateModeType.EditHandle;
                    HandleEditDragManager.OnMouseDown(sender, e);

                    // The handle is hidden only after the drag has been set up from its position
                    // and selected part.
                    if (this.HideHandle_OnEdit)
                    {
                        HandleObject.Enable = false;
                    }

                    // True tells the caller the click was consumed by the handle.
                    returnValue = true;
                }
            }

            return returnValue;

        }

        /// <summary>
        /// Decides whether the cursor is pinned and hidden during the drag. Rotate and scale parts
        /// use relative mouse gaps, so the cursor is fixed. Move parts need the real cursor
        /// position to map into world space, so it stays free.
        /// </summary>
        private void SetDragHide()
        {
          
            // Defaults to fixed; Rotate, Scale and None, and any part not matched below, keep the
            // cursor pinned and hidden.
            bool fix = true;
            DrawHandleObject.SelectType selected = HandleObject.GetSelectType();
            switch (m_handleMode)
            {
                case HandleModeType.MRS_Move:
                case HandleModeType.MRS_Rotate: 
                case HandleModeType.MRS_Scale:
                    if (selected == DrawHandleObject.SelectType.MoveX)
                    {
                        fix = false;
                    }
                    else if (selected == DrawHandleObject.SelectType.MoveY)
                    {
                        fix = false;
                    }
                    else if (selected == DrawHandleObject.SelectType.MoveZ)
                    {
                        fix = false;
                    }
                    else if (selected == DrawHandleObject.SelectType.Center && m_handleMode == HandleModeType.MRS_Move)
                    {
                        fix = false;
                    }
                    break;
                // Move mode never pins the cursor, whatever part is grabbed.
                case HandleModeType.Move:
                    fix = false;
                    break;
                // In the _Org modes only the move arrows, which relocate the handle, free the
                // cursor; the rotate or scale parts keep it pinned.
                case HandleModeType.Rotate_Org:
                    if (selected == DrawHandleObject.SelectType.MoveX)
                    {
                        fix = false;
                    }
                    else if (selected == DrawHandleObject.SelectType.MoveY)
                    {
                        fix = false;
                    }
                    else if (selected == DrawHandleObject.SelectType.MoveZ)
                    {
                        fix = false;
                    }
                    break;
                case HandleModeType.Scale_Org:
                    if (selected == DrawHandleObject.SelectType.MoveX)
                    {
                        fix = false;
                    }
                    else if (selected == DrawHandleObject.SelectType.MoveY)
                    {
                        fix = false;
                    }
                    else if (selected == DrawHandleObject.SelectType.MoveZ)
                    {
                        fix = false;
                    }
                    break;
                // All UbMove variants map the absolute cursor to world offsets, so the cursor
                // stays free.
                case HandleModeType.UbMove:
                case HandleModeType.UbMoveA:
                case HandleModeType.UbMoveB:
                    fix = false;
                    break;
            }

            // One flag drives both settings, so a pinned cursor is always also hidden.
            HandleEditDragManager.FixPosition = fix;
            HandleEditDragManager.HideCursor = fix;
        }

        private bool HandleEditEvent_MouseUp(object sender, MouseEventArgs e)
        {
            // The drag manager is told first so the drag ends before the mode returns to Select.
            HandleEditDragManager.OnMouseUp(sender, e);
            OperateMode = OperateModeType.Select;

            // The undo entry prepared at mouse down is stored only if at least one mouse move
            // happened during the drag.
            if (m_editChangeFlag)
            {
                this.SetPreUndoBuffer();
            }

            if (this.HideHandle_OnEdit)
            {
                HandleObject.Enable = true;
            }

            // Always reports the event as handled, even when no drag was in progress.
            return true;

        }

        private bool HandleEditEvent_MouseMove(object sender, MouseEventArgs e)
        {

            if (this.EnableHandleEdit == false) return false;
            // Moves are ignored unless a handle drag was started by HandleEditEvent_MouseDown.
            if (OperateMode != OperateModeType.EditHandle) return false;

            HandleEditDragManager.OnMouseMove(sender, e);
            m_editChangeFlag = true;

            // The return value reflects whether the drag manager considers a drag active.
            return HandleEditDragManager.IsDrag;
        }


        private void Event_HandleEditEvent_Up(object sender, DragEventManager.DragEventArgs e)
        {
        }

        private void Event_HandleEditEvent_Drag(object sender, DragEventManager.DragEventArgs e)
        {
            try
            {
                if (this.EnableHandleEdit == false) return;
                if (Manager.EnableRender == false) return;

                // The default offset is the unconstrained one from the grab point; it stays in use
                // when no branch below replaces it.
                Vector3 posNow = GetWorldPosition_OnDrag(e.EventArgs.Location);
                Vector3 posMove = posNow - m_stCrossPos;

                DrawHandleObject.SelectType selected = HandleObject.GetSelectType();

                bool changeObjectFlag = false;

                // The cast is done once for the rotate and scale helpers that need the
                // floating-point gap; if it fails, the catch below drops the event.
                DragEventManager.DragEventArgsF ex = (DragEventManager.DragEventArgsF)e;

                // Dispatches on mode and on the handle part grabbed. Move-type calls change the
                // objects and also report the offset, so the handle follows. Rotate and scale
                // calls change only the objects and leave the handle where it is.
                switch (m_handleMode)
                {
                    case HandleModeType.MRS_Move:
                    case HandleModeType.MRS_Rotate:
                    case HandleModeType.MRS_Scale:
                        if (selected == DrawHandleObject.SelectType.MoveX)
                        {
                            posMove = HandleEdit_Move(HandleAxisType.X, e);
                            changeObjectFlag = true;
                        }
                        else if (selected == DrawHandleObject.SelectType.MoveY)
                        {
                            posMove = HandleEdit_Move(HandleAxisType.Y, e);
                            changeObjectFlag = true;
                        }
                        else if (selected == DrawHandleObject.SelectType.MoveZ)
                        {
                            posMove = HandleEdit_Move(HandleAxisType.Z, e);
                            changeObjectFlag = true;
                        }
                        else if (selected == DrawHandleObject.SelectType.RotateX)
                        {
                            HandleEdit_Rotate(HandleAxisType.X, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.RotateY)
                        {
                            HandleEdit_Rotate(HandleAxisType.Y, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.RotateZ)
                        {
                            HandleEdit_Rotate(HandleAxisType.Z, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.ScaleX)
                        {
                            HandleEdit_Scaling(HandleAxisType.X, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.ScaleY)
                        {
                            HandleEdit_Scaling(HandleAxisType.Y, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.ScaleZ)
                        {
                            HandleEdit_Scaling(HandleAxisType.Z, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.Center)
                        {
                            // The MRS centre part does whatever the mode's name says: a free move
                            // in the view plane, a camera-relative rotation, or a uniform scale.
                            if (m_handleMode == HandleModeType.MRS_Move) { posMove = HandleEdit_Move(HandleAxisType.C, e); changeObjectFlag = true; };
                            if (m_handleMode == HandleModeType.MRS_Rotate) { HandleEdit_Rotate(HandleAxisType.C, ex); };
                            if (m_handleMode == HandleModeType.MRS_Scale) { HandleEdit_Scaling(HandleAxisType.C, ex); };
                        }
                        break;
                    case HandleModeType.Move:
                        if (selected == DrawHandleObject.SelectType.MoveX)
                        { 
                            posMove = HandleEdit_Move(HandleAxisType.X, e);
                        }
                        else if (selected == DrawHandleObject.SelectType.MoveY)
                        {
                            posMove = HandleEdit_Move(HandleAxisType.Y, e);
                        }
                        else if (selected == DrawHandleObject.SelectType.MoveZ)
                        {
                            posMove = HandleEdit_Move(HandleAxisType.Z, e);
                        }
                        else if (selected == DrawHandleObject.SelectType.Center)
                        {
                            posMove = HandleEdit_Move(HandleAxisType.C, e);
                        }
                        // Move mode always repositions the handle, even if no move part matched,
                        // in which case the unconstrained offset is used.
                        changeObjectFlag = true;
                        break;
                    case HandleModeType.Rotate:
                    case HandleModeType.Rotate_Org:
                        if (selected == DrawHandleObject.SelectType.RotateX)
                        {
                            HandleEdit_Rotate(HandleAxisType.X, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.RotateY)
                        {
                            HandleEdit_Rotate(HandleAxisType.Y, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.RotateZ)
                        {
                            HandleEdit_Rotate(HandleAxisType.Z, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.Center)
                        {
                            HandleEdit_Rotate(HandleAxisType.C, ex);
                        }

                        // In Rotate_Org the move arrows go through HandleEdit_MoveOffset, which
                        // changes no objects; they only move the handle and with it the pivot of
                        // later rotations.
                        if (m_handleMode == HandleModeType.Rotate_Org)
                        {
                            if (selected == DrawHandleObject.SelectType.MoveX)
                            {
                                posMove = HandleEdit_MoveOffset(HandleAxisType.X, e);
                                changeObjectFlag = true;
                            }
                            else if (selected == DrawHandleObject.SelectType.MoveY)
                            {
                                posMove = HandleEdit_MoveOffset(HandleAxisType.Y, e);
                                changeObjectFlag = true;
                            }
                            else if(selected == DrawHandleObject.SelectType.MoveZ)
                            {
                                posMove = HandleEdit_MoveOffset(HandleAxisType.Z, e);
                                changeObjectFlag = true;
                            }
                        }
                        break;
                    case HandleModeType.Scale:
                    case HandleModeType.Scale_Org:
                        if (selected == DrawHandleObject.SelectType.ScaleX)
                        {
                            HandleEdit_Scaling(HandleAxisType.X, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.ScaleY)
                        {
                            HandleEdit_Scaling(HandleAxisType.Y, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.ScaleZ)
                        {
                            HandleEdit_Scaling(HandleAxisType.Z, ex);
                        }
                        else if (selected == DrawHandleObject.SelectType.Center)
                        {
                            HandleEdit_Scaling(HandleAxisType.C, ex);
                        }
                        // Scale_Org works like Rotate_Org: the move arrows only relocate the
                        // handle, and with it the origin for later scaling.
                        if (m_handleMode == HandleModeType.Scale_Org)
                        {
                            if (selected == DrawHandleObject.SelectType.MoveX)
                            {
                                posMove = HandleEdit_MoveOffset(HandleAxisType.X, e);
                                changeObjectFlag = true;
                            }
                            else if (selected == DrawHandleObject.SelectType.MoveY)
                            {
                                posMove = HandleEdit_MoveOffset(HandleAxisType.Y, e);
                                changeObjectFlag = true;
                            }
                            else if (selected == DrawHandleObject.SelectType.MoveZ)
                            {
                                posMove = HandleEdit_MoveOffset(HandleAxisType.Z, e);
                                changeObjectFlag = true;
                            }
                        }
                        break;
                    case HandleModeType.UbMove:
                    case HandleModeType.UbMoveA:
                    case HandleModeType.UbMoveB:
                        if (selected == DrawHandleObject.SelectType.MoveX)
                        {
                            posMove = HandleEdit_UbMove(HandleAxisType.X, e);
                        }
                        else if (selected == DrawHandleObject.SelectType.MoveY)
                        {
                            posMove = HandleEdit_UbMove(HandleAxisType.Y, e);
                        }
                        else if (selected == DrawHandleObject.SelectType.MoveZ)
                        {
                            posMove = HandleEdit_UbMove(HandleAxisType.Z, e);
                        }
                        else if (selected == DrawHandleObject.SelectType.Center)
                        {
                            posMove = HandleEdit_UbMove(HandleAxisType.C, e);
                        }
                        else if (selected == DrawHandleObject.SelectType.ScaleX)
                        {
                            posMove = HandleEdit_MoveOffset(HandleAxisType.X, e);
                            changeObjectFlag = true;
                        }
                        else if (selected == DrawHandleObject.SelectType.ScaleY)
                        {
                            posMove = HandleEdit_MoveOffset(HandleAxisType.Y, e);
                            changeObjectFlag = true;
                        }
                        else if (selected == DrawHandleObject.SelectType.ScaleZ)
                        {
                            posMove = HandleEdit_MoveOffset(HandleAxisType.Z, e);
                            changeObjectFlag = true;
                        }
                        // Every UbMove drag repositions the handle, whichever part was grabbed.
                        changeObjectFlag = true;
                        break;
                    case HandleModeType.None:
                        break;
                }

                if (changeObjectFlag)
                {
                    // The handle keeps its original distance from the grab point. Example: handle
                    // (0,10,0), grab point (1,10,0), so the offset is (-1,0,0); dragging the X
                    // arrow gives posMove (3,0,0) and the handle lands on (3,10,0).
                    HandleObject.Position = posMove + m_stCrossPos + m_stPosOffset;
                    // Moving the origin with the handle keeps later rotations and scalings centred
                    // on where the handle now is.
                    SequenceOrigin.SetOrigin(HandleObject.Position);
                }

                // Swallowed exceptions mean a failing step skips this redraw and the rest of that
                // event, while later drag events still run.
                UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        private Vector3 HandleEdit_MoveOffset(HandleAxisType axis, DragEventManager.DragEventArgs e)
        {
            // The offset is the cursor's world point minus the mouse-down grab point, so it is
            // cumulative over the drag rather than per event.
            Vector3 posNow = GetWorldPosition_OnDrag(e.EventArgs.Location);
            Vector3 posMove = posNow - m_stCrossPos;

            // An axis keeps only its own component of the offset. Example: grab point (1,2,3) and
            // cursor point (4,6,3) give (3,0,0) for X and (0,4,0) for Y. C keeps all three, a move
            // within the view-parallel plane.
            switch (axis)
            {
                case HandleAxisType.C:
                    break;
                case HandleAxisType.X:
                    posMove = new Vector3(posMove.X, 0, 0);
                    break;
                case HandleAxisType.Y:
                    posMove = new Vector3(0, posMove.Y, 0);
                    break;
                case HandleAxisType.Z:
                    posMove = new Vector3(0, 0, posMove.Z);
                    break;
            }

            return posMove;
        }

        // XYZのみだったが、Centerを見ると実震度はカメラの方角（XY）へ移動することになる。
        private Vector3 HandleEdit_Move(HandleAxisType axis, DragEventManager.DragEventArgs e)
        {
            // The constrained offset is applied to the selection through SeqTranslatePosition and
            // also returned, so the drag handler can place the handle with the same value.
            Vector3 posMove = HandleEdit_MoveOffset(axis, e);  
            SeqTranslatePosition(posMove, true);

            return posMove;
        }

        // 2014/06/06 IDE警告を受けてargs左辺値渡しは止めた
        private void HandleEdit_Rotate(HandleAxisType axis, DragEventManager.DragEventArgsF e2)
        {
            // GapF.X is treated as degrees and turned into radians: a gap of 90 gives π/2.
            float magnif = (float)(System.Math.PI / 180.0);   // ラジアン化 
            Matrix mtRotate = Matrix.Identity;
            float rotation = e2.GapF.X * magnif;
            Vector3 xAxis, yAxis, zAxis;
            switch (axis)
            {
                case HandleAxisType.C:
                    // For the centre part, the rotation uses the edit-target camera's axes:
                    // vertical mouse gap rotates about the camera X axis, horizontal gap about its
                    // Y axis, both negated.
                    CameraPara[MultiEditTarget].CC.GetImaginaryAxis(out xAxis, out yAxis, out zAxis);

                    float angleX = e2.GapF.Y * magnif;
                    mtRotate = Matrix.RotationAxis(xAxis, -angleX) * Matrix.RotationAxis(yAxis, -rotation);
                    break;
                case HandleAxisType.X:
                    // X uses the positive angle while Y and Z below use the negated one, which
                    // sets the direction the model turns for a given horizontal drag on each axis.
                    mtRotate = Matrix.RotationX(rotation);
                    break;
                case HandleAxisType.Y:
                    mtRotate = Matrix.RotationY(-rotation);
                    break;
                case HandleAxisType.Z:
                    mtRotate = Matrix.RotationZ(-rotation);
                    break;
            }

            // The matrix goes to SeqRotatePosition, which works around the sequence origin set
            // from the handle.
            SeqRotatePosition(mtRotate, true);

        }
        private void HandleEdit_Scaling(HandleAxisType axis, DragEventManager.DragEventArgsF e2)
        {
            Vector3 posZoom = new Vector3();

            // Exponential mapping of the horizontal gap: 0 gives 1, +100 gives 10, -100 gives 0.1.
            // The factor is always positive, so a drag can shrink but never flip or reach zero.
            float scale = (float)System.Math.Pow(10, e2.GapF.X * 0.01f);

            // C scales uniformly; an axis scales only its own component and leaves the others at
            // 1.
            switch (axis)
            {
                case HandleAxisType.C:
                    posZoom = new Vector3(scale, scale, scale);
                    break;
                case HandleAxisType.X:
                    posZoom = new Vector3(scale, 1, 1);
                    break;
                case HandleAxisType.Y:
                    posZoom = new Vector3(1, scale, 1);
                    break;
                case HandleAxisType.Z:
                    posZoom = new Vector3(1, 1, scale);
                    break;
            }
            Matrix mtZoom = Matrix.Scaling(posZoom);
            SeqScalingPosition(mtZoom, true);
        }

        // 位置加算なんだが、UbMoveとするか場当たりの処理
        private Vector3 HandleEdit_UbMove(HandleAxisType axis, DragEventManager.DragEventArgs e)
        {
            // Same constrained offset as a move, but applied through SeqUbMovePosition, which
            // works on the sequence opened by BeginSeq_UbMove at mouse down.
            Vector3 posMove = HandleEdit_MoveOffset(axis, e);
            SeqUbMovePosition(posMove, true);

            return posMove;
        }
        #endregion

        #region 編集ハンドラの名前を馴染ませる
        //--------------------------------
        // 
        // 編集ハンドラの名前を馴染ませる
        // 
        //--------------------------------

        // コンテキストメニューの用意をする
        private void InitializeHandleContext()
        {
            // Builds the handle context menu and wires its events; the menu is shown by
            // OpenHandleContext.
            HandleContextMenu = new HandleContext();

            

            // On each opening, every item is unchecked and only the item for the current mode is
            // checked again; None leaves all items unchecked.
            HandleContextMenu.DropMenu.Opening += delegate
            {
                HandleContextMenu.SetAllChecked(false);

                switch (this.HandleMode)
                {
                    case HandleModeType.MRS_Move:
                        HandleContextMenu.MenuItem_MRS_Move.Checked = true;
                        break;
                    case HandleModeType.MRS_Rotate:
                        HandleContextMenu.MenuItem_MRS_Rotate.Checked = true;
                        break;
                    case HandleModeType.MRS_Scale:
                        HandleContextMenu.MenuItem_MRS_Scale.Checked = true;
                        break;
                    case HandleModeType.Move:
                        HandleContextMenu.MenuItem_Move.Checked = true;
                        break;
                    case HandleModeType.Rotate:
                        HandleContextMenu.MenuItem_Rotate.Checked = true;
                        break;
                    case HandleModeType.Rotate_Org:
                        HandleContextMenu.MenuItem_Rotate_Org.Checked = true;
                        break;
                    case HandleModeType.Scale:
                        HandleContextMenu.MenuItem_Scale.Checked = true;
                        break;
                    case HandleModeType.Scale_Org:
                        HandleContextMenu.MenuItem_Scale_Org.Checked = true;
                        break;
                    case HandleModeType.UbMove:
                        HandleContextMenu.MenuItem_UbMove.Checked = true;
                        break;
                    case HandleModeType.UbMoveA:
                        HandleContextMenu.MenuItem_UbMoveA.Checked = true;
                        break;
                    case HandleModeType.UbMoveB:
                        HandleContextMenu.MenuItem_UbMoveB.Checked = true;
                        break;
                }
            };

            // Invisibleをクリック
            HandleContextMenu.MenuItem_Invisible.Click += delegate
            {
                // Forces the handle hidden regardless of the edit state, then redraws.
                this.HideHandle(true);
                UpdateDraw();
            };


            // MRS_Moveをクリック
            HandleContextMenu.MenuItem_MRS_Move.Click += delegate
            {
                // Assigning through the property runs its setter, which reconfigures the handle
                // parts before the redraw; the same pattern repeats for each mode item below.
                HandleMode = HandleModeType.MRS_Move;
                HandleContextMenu.DropMenu.Close();
                UpdateDraw();
            };


            // MRS_Rotateをクリック
            HandleContextMenu.MenuItem_MRS_Rotate.Click += delegate
            {
                HandleMode = HandleModeType.MRS_Rotate;
                HandleContextMenu.DropMenu.Close();
                UpdateDraw();
            };

            // MRS_Scale
            HandleContextMenu.MenuItem_MRS_Scale.Click += delegate
            {
                HandleMode = HandleModeType.MRS_Scale;
                HandleContextMenu.DropMenu.Close();
                UpdateDraw();
            };

            // Move
            HandleContextMenu.MenuItem_Move.Click += delegate
            {
                HandleMode = HandleModeType.Move;
                HandleContextMenu.DropMenu.Close();
                UpdateDraw();
            };

            // Rotate
            HandleContextMenu.MenuItem_Rotate.Click += delegate
            {
                HandleMode = HandleModeType.Rotate;
                HandleContextMenu.DropMenu.Close();
                UpdateDraw();
            };

            // Rotate_Org
            HandleContextMenu.MenuItem_Rotate_Org.Click += delegate
            {
                HandleMode = HandleModeType.Rotate_Org;
                HandleContextMenu.DropMenu.Close();
                UpdateDraw();
            };

            // Scale
            HandleContextMenu.MenuItem_Scale.Click += delegate
            {
                HandleMode = HandleModeType.Scale;
                HandleContextMenu.DropMenu.Close();
                UpdateDraw();
            };

            // Scale_Org
            HandleContextMenu.MenuItem_Scale_Org.Click += delegate
            {
                HandleMode = HandleModeType.Scale_Org;
                HandleContextMenu.DropMenu.Close();
                UpdateDraw();
            };

            // UbMove
            HandleContextMenu.MenuItem_UbMove.Click += delegate
            {
                HandleMode = HandleModeType.UbMove;
                HandleContextMenu.DropMenu.Close();
                UpdateDraw();
            };

            // UbMoveA
            HandleContextMenu.MenuItem_UbMoveA.Click += delegate
            {
                HandleMode = HandleModeType.UbMoveA;
                HandleContextMenu.DropMenu.Close();
                UpdateDraw();
            };

            // UbMoveB
            HandleContextMenu.MenuItem_UbMoveB.Click += delegate
            {
                HandleMode = HandleModeType.UbMoveB;
                HandleContextMenu.DropMenu.Close();
                UpdateDraw();
            };

        }

        /// <summary>
        /// Shows the menu at p relative to CurrentTargetView, but only when ControlView exists; any
        /// exception is swallowed, so a failure simply shows no menu.
        /// </summary>
        private void OpenHandleContext(System.Drawing.Point p)
        {
            try
            {
                if (ControlView != null)
                {
                    HandleContextMenu.DropMenu.Show(CurrentTargetView, p);
                }
            }
            catch (Exception)
            {
            }

        }
        #endregion

        // 編集内容の反映時に投影座標をリセットする
        private void Event_ResetPosManager(object sender, UpdatedEventArgs e)
        {
            // Dropping the cached projections forces them to be rebuilt from the edited model on
            // the next request.
            if (e.PosManagerReset && m_pPosManager != null)
            {
                m_pPosManager.Reset();
            }
        }

        #region HPMXファイルに依存しない座標演算補助用のメソッド・変数達
        // マルチカメラ

        //--------------------------------
        // 
        // ハンドルビュー座標上の物
        // 
        //--------------------------------

        // 表示上の座標であるのでPmxに依存しない。
        public partial class ProjectedPosManager
        {
            /// <summary>
            /// The drawers provide the device and the element positions to project; only the vertex
            /// drawer is read here.
            /// </summary>
            DrawVertexEffect m_drawVertex;
            DrawBone m_drawBone;
            DrawBody m_drawBody;
            DrawJoint m_drawJoint;
            DrawAnchor m_drawAnchor;

            /// <summary>
            /// Four slots of last-used matrix and viewport; slot 0 belongs to the vertex cache.
            /// </summary>
            public Matrix[] PreMatrix { get; private set; }
            public Viewport[] PreViewport { get; private set; }

            public VertexIndexPosition[] VertexPosition { get; private set; }
            public int PreVertexPosCount { get; private set; }
            public Vector3[] BonePosition { get; private set; }
            public Vector3[] BodyPosition { get; private set; }
            public Vector3[] JointPosition { get; private set; }
            public VertexIndexPosition[] AnchorVertexPosition { get; private set; }
            public int PreAnchorVertexPosCount { get; private set; }
            /// <summary>
            /// Set false in the constructor.
            /// </summary>
            public bool ForceUpdate { get; set; }

            public ProjectedPosManager(DrawVertexEffect drawVertex, DrawBone drawBone, DrawBody drawBody, DrawJoint drawJoint, DrawAnchor drawAnchor)
            {
                m_drawVertex = drawVertex;
                m_drawBone = drawBone;
                m_drawBody = drawBody;
                m_drawJoint = drawJoint;
                m_drawAnchor = drawAnchor;
                PreMatrix = new Matrix[4];
                PreViewport = new Viewport[4];
                ForceUpdate = false;

                // Starts with empty caches, so the first CreateVertexPosition always rebuilds.
                Reset();
            }

            // 例外処理が面倒なのでPmxのnullチェック要素を配置してみる。
            public void Reset()
            {
                // Zero-length arrays rather than null let callers loop without null checks, and an
                // empty VertexPosition is itself one of the rebuild triggers in
                // CreateVertexPosition.
                VertexPosition = new VertexIndexPosition[0];
                BonePosition = new Vector3[0];
                BodyPosition = new Vector3[0];
                JointPosition = new Vector3[0];
                AnchorVertexPosition = new VertexIndexPosition[0];
            }
            
            public void GetDeviceParameter(out Matrix wvp, out Viewport vp)
            {
                // Reads the device through the vertex drawer's manager, so it reports whatever
                // transforms and viewport are set at the moment of the call.
                Device device = m_drawVertex.Manager.Direct3DDevice;

                vp = device.Viewport;

                Matrix mtVIW = device.GetTransform(TransformState.View);
                Matrix mtPJT = device.GetTransform(TransformState.Projection);
                Matrix mtWld = device.GetTransform(TransformState.World);

                // The same world-view-projection composition as CreateDeviceStateMatrix, without
                // the inversion.
                wvp = mtWld * mtVIW * mtPJT;

            }

            // 頂点位置の表示割合に変更があれば再計算する。
            public void CreateVertexPosition() 
            {
                
                Matrix wvp;
                Viewport vp;
                this.GetDeviceParameter(out wvp, out vp);
                int visibleCount = m_drawVertex.VisibleCount;


                // Rebuilds when TakeForceUpdate(4) reports true, when the cache is empty, when the
                // camera matrix or viewport differs from the last build, or when the visible
                // vertex count changed; otherwise the old projections are kept.
                if (TakeForceUpdate(4) || VertexPosition.Length <= 0 || wvp != PreMatrix[0] || vp != PreViewport[0] || PreVertexPosCount != visibleCount)
                {
                    VertexPosition = m_drawVertex.GetVertexPositions(true);
                    
                    PreMatrix[0] = wvp;
                    PreViewport[0] = vp;
                    // The count stored is the length of the rebuilt array, which the next call
                    // compares against the drawer's visible count.
                    PreVertexPosCount = VertexPosition.Length;
                }
            }

        }
        #endregion
    }
}
