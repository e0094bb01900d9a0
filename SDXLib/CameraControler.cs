/*
 * Moves a Direct3D9 camera in response to direct calls and to mouse events. Right-drag orbits
 * position and target about RotateOrg, middle-drag pans both, the wheel steps along the line of
 * sight, and a plain right double-click restores a stored starting pose. Most movement writes the
 * Camera's position, target and up-vector fields and then calls Update, which rebuilds view and
 * projection unless BeginCameraSetting has suspended it until EndCameraSetting. After a
 * mouse-driven change the handlers call Render, which in multi-view mode temporarily makes this
 * controller's camera number and render target current, and then raise MouseControled so other
 * views can follow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;
namespace SDXLib
{
    class CameraControler
    {
        /// <summary>
        /// The camera that every move, rotation and reset writes to; fixed at construction.
        /// </summary>
        private Camera m_camera;
        /// <summary>
        /// Set only by RegisterBaseControlEvent; while null, Render does nothing.
        /// </summary>
        private D3DManager m_manager;

        /// <summary>
        /// True from a right-button press (when LockRotate is off) until its release; while set,
        /// MouseMove orbits the camera.
        /// </summary>
        private bool m_flagDragR;
        /// <summary>
        /// True between middle-button press and release; while set, MouseMove pans the camera.
        /// </summary>
        private bool m_flagDragM;
        /// <summary>
        /// Cursor position at the previous processed move, so each MouseMove applies only the delta
        /// since then.
        /// </summary>
        private Point m_posDragR;
        private Point m_posDragM;
        /// <summary>
        /// Pivot for right-drag orbiting; stays the zero vector until RotateOrg is set.
        /// </summary>
        private Vector3 m_rotateOrg;

        public Camera Camera
        {
            get { return m_camera; }
        }

        /// <summary>
        /// Pose that Reset restores when UserReset is false; captured from the camera at
        /// construction and changed by SetInitializeCameraAtCurrent and ReverseCamera.
        /// </summary>
        public Vector3 InitialPosition
        {
            get;
            private set;
        }
        public Vector3 InitialTarget
        {
            get;
            private set;
        }
        public Vector3 InitialUpVector
        {
            get;
            private set;
        }

        /// <summary>
        /// オルソ視点リセット時にY座標を元から維持するフラグ
        /// </summary>
        public bool SetYLevelAtOrthoReset
        {
            get;
            set;
        }

        /// <summary>
        /// Pose that Reset restores when UserReset is true; the orthographic Y adjustment is not
        /// applied to it.
        /// </summary>
        public Vector3 UserInitialPosition
        {
            get;
            set;
        }
        public Vector3 UserInitialTarget
        {
            get;
            set;
        }
        public Vector3 UserInitialUpVector
        {
            get;
            set;
        }

        public bool UserReset
        {
            get;
            set;
        }
        /// <summary>
        /// False between BeginCameraSetting and EndCameraSetting, when Update leaves the view and
        /// projection matrices stale while the camera fields still change.
        /// </summary>
        private bool m_updateFlag = true;

        /// <summary>
        /// Takes the camera's current pose as both the built-in and the user starting view and
        /// enables all mouse handling; RenderTarget -1 selects the manager's main form, while
        /// TargetCamera, ForceRotateZ and CancelWheelAsAlt keep their defaults of 0 and false.
        /// </summary>
        public CameraControler(Camera camera)
        {
            m_camera = camera;
            InitialPosition = m_camera.CameraPosition;
            InitialTarget = m_camera.CameraTarget;
            InitialUpVector = m_camera.CameraUpVector;
            UserInitialPosition = InitialPosition;
            UserInitialTarget = InitialTarget;
            UserInitialUpVector = InitialUpVector;
            UserReset = false;
            SetYLevelAtOrthoReset = false;
            Lock = false;
            LockRotate = false;
            LockInitialize = false;
            WheelAreaFlag = true;
            RenderTarget = -1;
            EnableMouseControl = true;
            EnableMouseRotate = true;
            EnableMouseMove = true;
            EnableMouseWheel = true;
            EnableRender = true;
        }
        /// <summary>
        /// The wheel handler goes on its own control, apart from the handlers on the manager's
        /// form; when regEvent is false nothing is attached and m_manager stays null, so Render
        /// does nothing until RegisterBaseControlEvent is called.
        /// </summary>
        public CameraControler(D3DManager manager, bool regEvent, Control wheel)
            : this(manager.Camera)
        {
            if (regEvent)
            {
                this.RegisterBaseControlEvent(manager);
                wheel.MouseWheel += this.MouseWheel;
            }
        }

        /// <summary>
        /// Copies pose, projection type and projection parameters; dst's view is not refreshed here
        /// with UpdateView.
        /// </summary>
        public static void CopyCamera(Camera src, Camera dst)
        {
            dst.CameraPosition = src.CameraPosition;
            dst.CameraTarget = src.CameraTarget;
            dst.CameraUpVector = src.CameraUpVector;
            dst.OrthoProjection = src.OrthoProjection;
            dst.SetProjection(src.FOV, src.ZNearPlane, src.ZFarPlane);
        }

        /// <summary>
        /// カメラ操作をビューに反映
        /// </summary>
        public void Update()
        {
            // Recomputes both matrices from the current camera fields; the mutators below end with
            // this call.
            if (m_updateFlag)
            {
                m_camera.UpdateView();
                m_camera.UpdateProjection();
            }
        }
        /// <summary>
        /// 複数の状態を変更してからUpdateしたいときにビューの反映を止める
        /// </summary>
        public void BeginCameraSetting()
        {
            m_updateFlag = false;
        }
        /// <summary>
        /// BeginCameraSettingの後で呼ぶ
        /// </summary>
        public void EndCameraSetting()
        {
            // Re-enables updates and applies every change made while suspended in one step.
            m_updateFlag = true;
            this.Update();
        }

        /// <summary>
        /// 初期位置を変更する
        /// </summary>
        public void SetInitializeCameraAtCurrent()
        {
            InitialPosition = this.Camera.CameraPosition;
            InitialTarget = this.Camera.CameraTarget;
            InitialUpVector = this.Camera.CameraUpVector;
        }
        /// <summary>
        /// ユーザー指定の初期位置を変更する
        /// </summary>
        public void SetUserInitializeCameraAtCurrent()
        {
            UserInitialPosition = this.Camera.CameraPosition;
            UserInitialTarget = this.Camera.CameraTarget;
            UserInitialUpVector = this.Camera.CameraUpVector;
        }

        /// <summary>
        /// カメラの初期位置に視点を戻す
        /// </summary>
        public void Reset()
        {
            if (UserReset)
            {
                m_camera.CameraPosition = UserInitialPosition;
                m_camera.CameraTarget = UserInitialTarget;
                m_camera.CameraUpVector = UserInitialUpVector;
            }
            else
            {
                m_camera.CameraPosition = InitialPosition;
                m_camera.CameraTarget = InitialTarget;
                m_camera.CameraUpVector = InitialUpVector;
                // In orthographic mode with SetYLevelAtOrthoReset, the position drops to the
                // target's height, e.g. position (0, 20, -50) and target (0, 10, 0) give position
                // (0, 10, -50), a level view.
                if (m_camera.OrthoProjection && this.SetYLevelAtOrthoReset)
                {
                    // CameraPosition is a field of Camera (it is also passed by ref below), so
                    // this changes its Y in place.
                    m_camera.CameraPosition.Y = m_camera.CameraTarget.Y;
                }
            }
            Update();
        }
        public void ViewTarget(Vector3 target)
        {
            // Only the target moves, so the direction changes while position and up vector stay.
            m_camera.CameraTarget = target;
            Update();
        }
        public void GetImaginaryAxis(out Vector3 axisX, out Vector3 axisY, out Vector3 axisZ)
        {
            // Z points from position to target, Y is the normalized up vector without being made
            // perpendicular to Z, and X = Y × Z points right; e.g. up (0,1,0) and forward (0,0,1)
            // give X (1,0,0).
            axisZ = m_camera.CameraTarget - m_camera.CameraPosition;
            axisZ.Normalize();
            axisY = m_camera.CameraUpVector;
            axisY.Normalize();
            axisX = Vector3.Cross(axisY, axisZ);
            axisX.Normalize();
        }
        /// <summary>
        /// カメラの位置は変えずに方向だけカメラからみて動かす
        /// </summary>
        public Vector3 ImaginaryMoveVector(Vector3 dv)
        {
            Vector3 axisX, axisY, axisZ;
            GetImaginaryAxis(out axisX, out axisY, out axisZ);

            // Maps a camera-relative offset to world space: X right, Y up, Z forward, so (0,0,2)
            // moves two units along the line of sight.
            return axisX * dv.X + axisY * dv.Y + axisZ * dv.Z;
        }
        /// <summary>
        /// Moving only the position turns the view toward the fixed target and changes the distance
        /// to it; Translation moves both and keeps the direction.
        /// </summary>
        public void MovePosition(Vector3 dv, bool forScreen)
        {
            Vector3 moveVector;
            // forScreen treats dv as camera-relative through ImaginaryMoveVector; otherwise dv is
            // a world offset.
            if (forScreen)
            {
                moveVector = ImaginaryMoveVector(dv);
            }
            else
            {
                moveVector = dv;
            }
            m_camera.CameraPosition += moveVector;
            Update();
        }
        public void MoveTarget(Vector3 dv, bool forScreen)
        {
            Vector3 moveVector;
            if (forScreen)
            {
                moveVector = ImaginaryMoveVector(dv);
            }
            else
            {
                moveVector = dv;
            }
            m_camera.CameraTarget += moveVector;
            Update();
        }
        public void Translation(Vector3 dv, bool forScreen)
        {
            Vector3 moveVector;
            if (forScreen)
            {
                moveVector = ImaginaryMoveVector(dv);
            }
            else
            {
                moveVector = dv;
            }
            m_camera.CameraPosition += moveVector;
            m_camera.CameraTarget += moveVector;
            Update();
        }

        public void MoveUp(float d, bool translation)
        {
            // With translation the whole view slides along the camera's Y axis; without it only
            // the position moves, changing the angle at which the target is seen.
            if (translation)
            {
                Translation(new Vector3(0, d, 0), true);
            }
            else
            {
                MovePosition(new Vector3(0, d, 0), true);
            }
        }
        public void MoveDown(float d, bool translation)
        {
            MoveUp(-d, translation);
        }
        public void MoveRight(float d, bool translation)
        {
            if (translation)
            {
                Translation(new Vector3(d, 0, 0), true);
            }
            else
            {
                MovePosition(new Vector3(d, 0, 0), true);
            }
        }
        public void MoveLeft(float d, bool translation)
        {
            MoveRight(-d, translation);
        }
        public void MoveForward(float d, bool translation)
        {
            // Without translation the position approaches the target, and unlike MouseWheel no
            // check keeps it from passing the target.
            if (translation)
            {
                Translation(new Vector3(0, 0, d), true);
            }
            else
            {
                MovePosition(new Vector3(0, 0, d), true);
            }
        }
        public void MoveBack(float d, bool translation)
        {
            MoveForward(-d, translation);
        }
        public Matrix ImaginaryRotationMatrix(Vector3 org, Vector3 rotationDegree)
        {
            // SlimDX multiplies row vectors, so the product applies left to right: move org to the
            // origin, rotate, move back, which rotates about org.
            return Matrix.Translation(-org) * ImaginaryRotationMatrix(rotationDegree) * Matrix.Translation(org);
        }
        public Matrix ImaginaryRotationMatrix(Vector3 rotationDegree)
        {
            Vector3 axisX, axisY, axisZ;
            GetImaginaryAxis(out axisX, out axisY, out axisZ);

            // Degrees become radians, and rotations about the camera's X, Y and Z axes are applied
            // in that order.
            Matrix m = Matrix.RotationAxis(axisX, Geometry.DegreeToRadian(rotationDegree.X)) *
                Matrix.RotationAxis(axisY, Geometry.DegreeToRadian(rotationDegree.Y)) *
                Matrix.RotationAxis(axisZ, Geometry.DegreeToRadian(rotationDegree.Z));
            return m;
        }
        /// <summary>
        /// Rotates pos about org and the up vector by the same rotation without the translation,
        /// since the up vector is a direction; forScreen uses the camera axes, otherwise world yaw
        /// from Y, pitch from X and roll from Z.
        /// </summary>
        private void rotateView(Vector3 org, ref Vector3 pos, ref Vector3 upVector, Vector3 rotationDegree, bool forScreen)
        {
            Matrix matrix;
            Matrix upMat;
            if (forScreen)
            {
                upMat = ImaginaryRotationMatrix(rotationDegree);
                matrix = Matrix.Translation(-org) * upMat * Matrix.Translation(org);
            }
            else
            {
                upMat = Matrix.RotationYawPitchRoll(
                    Geometry.DegreeToRadian(rotationDegree.Y),
                    Geometry.DegreeToRadian(rotationDegree.X),
                    Geometry.DegreeToRadian(rotationDegree.Z));
                matrix = Matrix.Translation(-org) * upMat * Matrix.Translation(org);
            }
            pos = Vector3.TransformCoordinate(pos, matrix);
            upVector = Vector3.TransformCoordinate(upVector, upMat);
            this.Update();
        }
        public void RotateViewDirection(Vector3 rotationDegree, bool forScreen)
        {
            // Pivots the target about the camera position, turning the view in place.
            rotateView(m_camera.CameraPosition, ref m_camera.CameraTarget, ref m_camera.CameraUpVector, rotationDegree, forScreen);
        }
        public void RotateViewPosition(Vector3 rotationDegree, bool forScreen)
        {
            // Orbits the position about the target, keeping the target in view.
            rotateView(m_camera.CameraTarget, ref m_camera.CameraPosition, ref m_camera.CameraUpVector, rotationDegree, forScreen);
        }

        public void LookUp(float degree)
        {
            // Look and Inline methods turn the view in place and Turn methods orbit the target,
            // all about the camera's own axes; the sign flips choose which way counts as positive.
            RotateViewDirection(new Vector3(-degree, 0, 0), true);
        }
        public void LookDown(float degree)
        {
            LookUp(-degree);
        }
        public void LookRight(float degree)
        {
            RotateViewDirection(new Vector3(0, degree, 0), true);
        }
        public void LookLeft(float degree)
        {
            LookRight(-degree);
        }
        public void InlineRight(float degree)
        {
            RotateViewDirection(new Vector3(0, 0, -degree), true);
        }
        public void InlineLeft(float degree)
        {
            InlineRight(-degree);
        }

        public void TurnUp(float degree)
        {
            RotateViewPosition(new Vector3(degree, 0, 0), true);
        }
        public void TurnDown(float degree)
        {
            TurnUp(-degree);
        }
        public void TurnRight(float degree)
        {
            RotateViewPosition(new Vector3(0, -degree, 0), true);
        }
        public void TurnLeft(float degree)
        {
            TurnRight(-degree);
        }

        public Vector3 RotateOrg
        {
            get { return m_rotateOrg; }
            set { m_rotateOrg = value; }
        }

        /// <summary>
        /// Lock blocks press, release, wheel and double-click handling; MouseMove has no Lock check
        /// and relies on no drag starting while locked.
        /// </summary>
        public bool Lock { get; set; }//マウスコントロールをするか
        public bool LockRotate { get; set; }//マウス右ドラッグで回転させるか
        public bool LockInitialize { get; set; }//リセットするか
        public bool WheelAreaFlag { get; set; }//ズーム範囲を内部に限定するか

        /// <summary>
        /// -1 means the manager's main form; otherwise an index into the manager's SwapChains, used
        /// for the wheel hit area and as MultiRenderTarget during Render.
        /// </summary>
        public int RenderTarget { get; set; }//一致しなければレンダーターゲットの切り替えが不要
        /// <summary>
        /// Camera number made current in the manager while Render draws in multi-view mode.
        /// </summary>
        public int TargetCamera { get; set; }//マルチビューにおける

        public bool EnableMouseControl { get; set; }
        public bool EnableMouseRotate { get; set; }
        public bool EnableMouseMove { get; set; }
        public bool EnableMouseWheel { get; set; }
        public bool EnableRender { get; set; }

        /// <summary>
        /// Makes right-drag roll about the view axis as if Alt were held; RegisterBaseControlEvent
        /// resets it to false.
        /// </summary>
        public bool ForceRotateZ { get; set; }
        /// <summary>
        /// When set, wheel events are ignored while Alt is held.
        /// </summary>
        public bool CancelWheelAsAlt { get; set; }

        //カメラの座標が変化した時、マルチビューなどみたい箇所に座標を連動させたいときに
        //呼ばれるイベントを登録する
        private EventHandler m_mouseControled;
        /// <summary>
        /// Raised after each mouse-driven change has been rendered, so other views can copy this
        /// camera.
        /// </summary>
        public event EventHandler MouseControled
        {
            add { m_mouseControled += value; }
            remove { m_mouseControled -= value; }
        }

        public void RegisterBaseControlEvent(D3DManager manager)
        {
            this.RegisterBaseControlEvent(manager, manager.Form);
        }
        /// <summary>
        /// A null manager keeps the previous one and a null control only stores the manager; each
        /// call adds another subscription, so registering one control twice runs every event twice.
        /// </summary>
        public void RegisterBaseControlEvent(D3DManager manager, Control ctrl)
        {
            if (manager != null)
            {
                m_manager = manager;
            }
            if (ctrl == null)
            {
                return;
            }
            try
            {
                ForceRotateZ = false;
                ctrl.MouseDown += this.MouseDown;
                ctrl.MouseUp += this.MouseUp;
                ctrl.MouseMove += this.MouseMove;
                ctrl.MouseDoubleClick += this.MouseDoubleClick;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes the handlers from the manager's form; the wheel handler attached in the
        /// constructor is not removed here.
        /// </summary>
        public void UnregisterBaseControlEvent()
        {
            if (m_manager == null)
            {
                return;
            }
            this.UnregisterBaseControlEvent(m_manager.Form);
        }
        public void UnregisterBaseControlEvent(Control ctrl)
        {
            if (ctrl == null)
            {
                return;
            }
            try
            {
                ctrl.MouseDown -= this.MouseDown;
                ctrl.MouseUp -= this.MouseUp;
                ctrl.MouseMove -= this.MouseMove;
                ctrl.MouseDoubleClick -= this.MouseDoubleClick;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shift multiplies both offsets by 10, Ctrl by 0.1, and Shift wins when both are held;
        /// e.g. dx 4 becomes 40 or 0.4.
        /// </summary>
        private void UpdateOffset_ShiftCtrl(ref float dx, ref float dy)
        {
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
            {
                dx = dx * 10.0f;
                dy = dy * 10.0f;
            }
            else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                dx = dx * 0.1f;
                dy = dy * 0.1f;
            }
        }

        private void Render()
        {
            if (m_manager == null || !EnableRender)
            {
                return;
            }
            // In multi-view mode the manager's current camera and render target are switched to
            // this controller's for the draw and restored afterwards.
            if (m_manager.IsMultiRender)
            {
                int camBackup = m_manager.CurrentCameraNum;
                m_manager.CurrentCameraNum = TargetCamera;
                int targetBackup = m_manager.MultiRenderTarget;
                m_manager.MultiRenderTarget = RenderTarget;

                PresentParameters presentParams = m_manager.RenderTargetParameters;
                // Projection is rebuilt for the target's back buffer aspect, e.g. 800 by 600 gives
                // 1.333.
                float aspect = (float)presentParams.BackBufferWidth / presentParams.BackBufferHeight;
                m_manager.Camera.UpdateProjection(aspect);
                m_manager.Camera.UpdateView();

                m_manager.Render();

                m_manager.CurrentCameraNum = camBackup;
                m_manager.MultiRenderTarget = targetBackup;
            }
            else
            {
                m_manager.Render();
            }
        }

        private void MouseDoubleClick(Object sender, MouseEventArgs e)
        {
            try
            {
                if (!EnableMouseControl)
                {
                    return;
                }
                // Any lock, including LockRotate, blocks the reset.
                if (this.LockInitialize || this.Lock || this.LockRotate)
                {
                    return;
                }
                // Only a plain right double-click resets; with Shift or Ctrl held it does nothing.
                if (e.Button == MouseButtons.Right
                    && (Control.ModifierKeys & Keys.Shift) != Keys.Shift
                    && (Control.ModifierKeys & Keys.Control) != Keys.Control)
                {
                    this.Reset();
                    this.Render();

                    if (this.m_mouseControled != null)
                    {
                        this.m_mouseControled(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void MouseDown(Object sender, MouseEventArgs e)
        {
            try
            {
                if (!EnableMouseControl)
                {
                    return;
                }
                if (this.Lock)
                {
                    return;
                }
                // Right and middle drags are tracked independently, so both can be active at once.
                if (e.Button == MouseButtons.Right && !this.LockRotate)
                {
                    m_flagDragR = true;
                    m_posDragR = e.Location;
                }

                if (e.Button == MouseButtons.Middle)
                {
                    m_flagDragM = true;
                    m_posDragM = e.Location;
                }
            }
            catch (Exception)
            {
            }
        }

        private void MouseUp(Object sender, MouseEventArgs e)
        {
            try
            {
                if (!EnableMouseControl)
                {
                    return;
                }
                if (this.Lock)
                {
                    return;
                }
                // Release clears the flag without checking LockRotate.
                if (e.Button == MouseButtons.Right)
                {
                    m_flagDragR = false;
                }
                if (e.Button == MouseButtons.Middle)
                {
                    m_flagDragM = false;
                }
            }
            catch (Exception)
            {
            }
        }

        private void MouseMove(Object sender, MouseEventArgs e)
        {
            try
            {
                if (!EnableMouseControl)
                {
                    return;
                }
                float dx;
                float dy;

                if (m_flagDragR)
                {
                    if (!EnableMouseRotate)
                    {
                        return;
                    }
                    // One pixel of horizontal drag is one degree before modifier scaling.
                    dx = e.X - m_posDragR.X;
                    dy = e.Y - m_posDragR.Y;
                    UpdateOffset_ShiftCtrl(ref dx, ref dy);

                    Vector3 rotateDeg = new Vector3(0, dx, 0);

                    // The target is rotated with a throwaway copy of the up vector, so the real up
                    // vector is rotated only once, together with the position.
                    Vector3 upVector = m_camera.CameraUpVector;
                    // Alt or ForceRotateZ rolls about the camera's forward axis by dx and ignores
                    // dy.
                    if (ForceRotateZ || (Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                    {
                        Vector3 rotateDeg2 = new Vector3(0, 0, dx);

                        this.rotateView(m_rotateOrg, ref m_camera.CameraTarget, ref upVector, rotateDeg2, true);
                        this.rotateView(m_rotateOrg, ref m_camera.CameraPosition, ref m_camera.CameraUpVector, rotateDeg2, true);
                    }
                    else
                    {
                        // Otherwise dx yaws about the world Y axis, then dy pitches about the
                        // camera's right axis.
                        this.rotateView(m_rotateOrg, ref m_camera.CameraTarget, ref upVector, rotateDeg, false);
                        this.rotateView(m_rotateOrg, ref m_camera.CameraPosition, ref m_camera.CameraUpVector, rotateDeg, false);

                        Vector3 rotateDeg2 = new Vector3(dy, 0, 0);
                        this.rotateView(m_rotateOrg, ref m_camera.CameraTarget, ref upVector, rotateDeg2, true);
                        this.rotateView(m_rotateOrg, ref m_camera.CameraPosition, ref m_camera.CameraUpVector, rotateDeg2, true);
                    }

                    m_posDragR = e.Location;
                    this.Render();

                    if (this.m_mouseControled != null)
                    {
                        this.m_mouseControled(this, EventArgs.Empty);
                    }
                }
                if (m_flagDragM)
                {
                    if (!EnableMouseMove)
                    {
                        return;
                    }
                    // Panning moves 0.1 world units per pixel; negating dx makes the scene follow
                    // the cursor horizontally, and because screen Y grows downward dy does the
                    // same vertically.
                    dx = (e.X - m_posDragM.X) * 0.1f;
                    dy = (e.Y - m_posDragM.Y) * 0.1f;
                    UpdateOffset_ShiftCtrl(ref dx, ref dy);

                    Vector3 moveVector = this.ImaginaryMoveVector(new Vector3(-dx, dy, 0));

                    m_camera.CameraPosition += moveVector;
                    m_camera.CameraTarget += moveVector;
                    Update();
                    m_posDragM = e.Location;
                    this.Render();

                    if (this.m_mouseControled != null)
                    {
                        this.m_mouseControled(this, EventArgs.Empty);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void MouseWheel(Object sender, MouseEventArgs e)
        {
            try
            {
                if (!EnableMouseControl)
                {
                    return;
                }
                if (!EnableMouseWheel)
                {
                    return;
                }
                if (this.Lock)
                {
                    return;
                }
                if (this.CancelWheelAsAlt && (Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                {
                    return;
                }
                // RenderTarget picks whose visibility and bounds gate the wheel.
                Control renderArea = this.RenderTarget < 0 ? m_manager.Form : m_manager.SwapChains[this.RenderTarget].View;
                if (!renderArea.Visible)
                {
                    return;
                }
                // Only wheel events with the cursor inside the render area are handled.
                if (WheelAreaFlag)
                {
                    // The area origin is converted through its parent, and the cursor through the
                    // sending control, to screen coordinates, so they can be compared.
                    Control ctrl = sender as Control;
                    Point pos = renderArea.Parent != null ? renderArea.Parent.PointToScreen(renderArea.Location) : renderArea.Location;
                    var rect = new Rectangle(pos, renderArea.Size);
                    if (!rect.Contains(ctrl != null ? ctrl.PointToScreen(e.Location) : Control.MousePosition))
                    {
                        return;
                    }
                }
                // One wheel notch, Delta 120, gives one world unit forward along the line of sight
                // before modifier scaling; negative deltas move back.
                float dx = e.Delta / 120.0f;
                float dy = 0.0f;
                UpdateOffset_ShiftCtrl(ref dx, ref dy);
                Vector3 rotateDeg1 = ImaginaryMoveVector(new Vector3(0, 0, dx));
                Vector3 cameraVec = m_camera.CameraPosition - m_camera.CameraTarget;
                Vector3 moveVec = m_camera.CameraPosition + rotateDeg1 - m_camera.CameraTarget;
                // A positive dot product means the new position stays on the same side of the
                // target, so only the position moves; otherwise perspective mode moves position
                // and target together so the camera never crosses the target, and orthographic
                // mode moves nothing. E.g. position (0,0,-1), target at the origin and a 2-unit
                // step give dot -1, so both move.
                if (Vector3.Dot(cameraVec, moveVec) > 0.0f)
                {
                    MovePosition(rotateDeg1, false);
                }
                else if (!m_camera.OrthoProjection)
                {
                    m_camera.CameraPosition += rotateDeg1;
                    m_camera.CameraTarget += rotateDeg1;
                    Update();
                }
                // Render and MouseControled still run when nothing moved.
                this.Render();

                if (this.m_mouseControled != null)
                {
                    this.m_mouseControled(this, EventArgs.Empty);
                }
            }
            catch (Exception)
            {
            }
        }

        private bool IsModifierKeys(Keys key)
        {
            // True only when every bit of key is held, so a combined Keys value needs all its
            // modifiers.
            return (Control.ModifierKeys & key) == key;
        }

        /// <summary>
        /// Mirrors position and target through the origin along each chosen world axis, e.g. x
        /// turns (3, 5, -10) into (-3, 5, -10); init mirrors the built-in starting pose too, while
        /// the up vector and user starting pose stay unchanged.
        /// </summary>
        public void ReverseCamera(bool x, bool y, bool z, bool init)
        {
            var pos = Camera.CameraPosition;
            var target = Camera.CameraTarget;
            var iPos = InitialPosition;
            var iTarget = InitialTarget;

            if (x)
            {
                pos.X *= -1;
                target.X *= -1;
                if (init)
                {
                    iPos.X *= -1;
                    iTarget.X *= -1;
                }
            }
            if (y)
            {
                pos.Y *= -1;
                target.Y *= -1;
                if (init)
                {
                    iPos.Y *= -1;
                    iTarget.Y *= -1;
                }
            }
            if (z)
            {
                pos.Z *= -1;
                target.Z *= -1;
                if (init)
                {
                    iPos.Z *= -1;
                    iTarget.Z *= -1;
                }
            }

            Camera.CameraPosition = pos;
            Camera.CameraTarget = target;
            InitialPosition = iPos;
            InitialTarget = iTarget;
            // Calls UpdateView directly rather than Update, so the view refreshes even between
            // BeginCameraSetting and EndCameraSetting, and the projection is left as is.
            Camera.UpdateView();
            Render();
        }

        /// <summary>
        /// 他コントロールから俺につないでほしい作戦
        /// </summary>
        public void OnMouseDown(Object sender, MouseEventArgs e) { MouseDown(sender, e); }
        /// <summary>
        /// Like OnMouseDown, these let any control feed events into the private handlers, which
        /// apply the same enable flags and locks.
        /// </summary>
        public void OnMouseUp(Object sender, MouseEventArgs e) { MouseUp(sender, e); }
        public void OnMouseMove(Object sender, MouseEventArgs e) { MouseMove(sender, e); }
        public void OnMouseWheel(Object sender, MouseEventArgs e) { MouseWheel(sender, e); }
        public void OnMouseDoubleClick(Object sender, MouseEventArgs e) { MouseDoubleClick(sender, e); }
    }
}
