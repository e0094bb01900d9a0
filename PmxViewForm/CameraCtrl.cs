/*
 * Turns drags on four icon labels into synthetic mouse input for a camera controller, and offers a
 * right-click menu for camera locks, a saved camera state and the reset position. Every handler
 * reaches the controller through CC, which picks the indexed camera of the PMXDraw in multi-camera
 * mode and its single controller otherwise. Labels 1 and 4 send right-button sequences (label 4
 * with forced Z rotation), label 2 sends middle-button sequences, and label 3 sends wheel steps.
 * SetPmxDraw must be called before anything acts: label handlers and the menu's appearance check
 * m_pmxDraw first, and all handlers swallow exceptions.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DragEventArgs = PmxEditor.DragEventManager.DragEventArgs;

namespace PmxViewForm {
    /// <summary>
    /// 相机控制用的组件
    /// </summary>
    internal partial class CameraCtrl : UserControl {
        // 标签的颜色
        readonly Color m_dlCol = Color.LightCyan;
        // 标签的颜色 : 禁用
        readonly Color m_dlCol_unable = Color.DarkGray;

        /// <summary>
        /// Copies of the resource icons, made so MakeTransparent alters only these copies; this
        /// control owns them and Dispose releases each one.
        /// </summary>
        Bitmap m_bmp1;
        Bitmap m_bmp2;
        Bitmap m_bmp3;
        Bitmap m_bmp4;
        /// <summary>
        /// Stays null until SetPmxDraw; while null, label handlers do nothing and right-clicks open
        /// no menu.
        /// </summary>
        PMXDraw m_pmxDraw;
        /// <summary>
        /// The labels' enabled background color, read from label 1 before any graying so SetDLColor
        /// can put it back.
        /// </summary>
        Color m_dlBackCol;

        public DragLabel DLCamera1 { get { return dlCmIcon1; } }
        public DragLabel DLCamera2 { get { return dlCmIcon2; } }
        public DragLabel DLCamera3 { get { return dlCmIcon3; } }
        public DragLabel DLCamera4 { get { return dlCmIcon4; } }

        /// <summary>
        /// Each flag gates only the handlers of its matching label; the menu handlers never read or
        /// change these flags.
        /// </summary>
        public bool EnableOp1 { get; set; }
        public bool EnableOp2 { get; set; }
        public bool EnableOp3 { get; set; }
        public bool EnableOp4 { get; set; }

        /// <summary>
        /// 右键菜单
        /// </summary>
        public ContextMenuStrip ContextCameraMenu { get { return ctxMenu; } }
        /// <summary>
        /// 要操作的相机控制对象 : 附加相机等
        /// 初始化值为0( 默认相机)
        /// </summary>
        public int TargetCameraControler { get; set; }
        /// <summary>
        /// 该组件要进行操作的相机控制参数
        /// </summary>
        public SDXLib.CameraControler CC {
            // Reading CC while m_pmxDraw is null throws a NullReferenceException, which every
            // calling handler catches.
            get {
                SDXLib.CameraControler cc = null;
                if(m_pmxDraw.IsMultiCamera) {
                    // TargetCameraControler is used unchecked as the index into CameraPara.
                    cc = m_pmxDraw.CameraPara[TargetCameraControler].CC;
                }
                else {
                    cc = m_pmxDraw.CC;
                }
                return cc;
            }
        }

        public CameraCtrl() {
            // Must come first, because the label fields used below are created here.
            InitializeComponent();
            TargetCameraControler = 0;

            EnableOp1 = true;
            EnableOp2 = true;
            EnableOp3 = true;
            EnableOp4 = true;

            // Icons must be set before events so m_dlBackCol is captured from the designer's
            // color.
            InitializeCameraIcon();
            InitializeEvent();
        }

        private void InitializeCameraIcon() {
            // 相机控制的显示图标
            m_bmp1 = new Bitmap(global::PmxEditorLib.Properties
                .Resources.cic1_rot);
            m_bmp1.MakeTransparent(Color.White);
            dlCmIcon1.Image = m_bmp1;
            dlCmIcon1.SelectBackColor = m_dlCol;
            // Captured only from label 1; the designer gives all four labels the same back color.
            m_dlBackCol = dlCmIcon1.BackColor;

            m_bmp2 = new Bitmap(global::PmxEditorLib.Properties
                .Resources.cic2_mov);
            m_bmp2.MakeTransparent(Color.White);
            dlCmIcon2.Image = m_bmp2;
            dlCmIcon2.SelectBackColor = m_dlCol;

            m_bmp3 = new Bitmap(global::PmxEditorLib.Properties
                .Resources.cic3_z);
            m_bmp3.MakeTransparent(Color.White);
            dlCmIcon3.Image = m_bmp3;
            dlCmIcon3.SelectBackColor = m_dlCol;

            m_bmp4 = new Bitmap(global::PmxEditorLib.Properties
                .Resources.cic4_rz);
            m_bmp4.MakeTransparent(Color.White);
            dlCmIcon4.Image = m_bmp4;
            dlCmIcon4.SelectBackColor = m_dlCol;
        }

        public void SetPmxDraw(PMXDraw pmxDraw) {
            // Defaults to target 0, the default camera.
            SetPmxDraw(pmxDraw, 0);
        }
        public void SetPmxDraw(PMXDraw pmxDraw, int target) {
            m_pmxDraw = pmxDraw;
            // The target is stored as given; it is only used when CC is read later.
            TargetCameraControler = target;
        }

        private void InitializeEvent() {
            dlCmIcon1.EventManager.Event_Down += dlCmIcon1_LabelDown;
            dlCmIcon1.EventManager.Event_Up += dlCmIcon1_LabelUp;
            dlCmIcon1.EventManager.Event_Drag += dlCmIcon1_LabelDrag;

            dlCmIcon2.EventManager.Event_Down += dlCmIcon2_LabelDown;
            dlCmIcon2.EventManager.Event_Up += dlCmIcon2_LabelUp;
            dlCmIcon2.EventManager.Event_Drag += dlCmIcon2_LabelDrag;

            // Label 3 takes no press or release, because each drag step is sent as a separate
            // wheel event that needs no pairing.
            dlCmIcon3.EventManager.Event_Drag += dlCmIcon3_LabelDrag;

            dlCmIcon4.EventManager.Event_Down += dlCmIcon4_LabelDown;
            dlCmIcon4.EventManager.Event_Up += dlCmIcon4_LabelUp;
            dlCmIcon4.EventManager.Event_Drag += dlCmIcon4_LabelDrag;

            // Right-button presses on any label open the menu; drags go through each label's
            // EventManager instead.
            DLCamera1.MouseDown += Event_MouseDown_Menu;
            DLCamera2.MouseDown += Event_MouseDown_Menu;
            DLCamera3.MouseDown += Event_MouseDown_Menu;
            DLCamera4.MouseDown += Event_MouseDown_Menu;
        }

        private void Event_MouseDown_Menu(object sender, MouseEventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }
                if(e.Button == MouseButtons.Right) {
                    // ContextMenuStrip.Show(Point) expects screen coordinates, so the label-local
                    // click point is converted first.
                    Point p = (sender as Control).PointToScreen(e.Location);
                    ctxMenu.Show(p);
                }
            }
            catch(Exception) { }
        }

        // 旋转操作
        private void dlCmIcon1_LabelDown(object sender, DragEventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }
                if(!EnableOp1) { return; }

                // The press is reported at the drag's start point with the right button, so the
                // controller begins the same right-drag it would from the view.
                MouseEventArgs me = new MouseEventArgs(
                    MouseButtons.Right, e.EventArgs.Clicks, e.Start.X, e.Start.Y, e.EventArgs.Delta);
                CC.OnMouseDown(sender, me);
            }
            catch(Exception) { }
        }
        private void dlCmIcon1_LabelUp(object sender, DragEventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }
                if(!EnableOp1) { return; }

                // The release uses the current mouse position rather than the start point.
                MouseEventArgs me = new MouseEventArgs(
                    MouseButtons.Right, e.EventArgs.Clicks, e.EventArgs.X, e.EventArgs.Y, e.EventArgs.Delta);
                CC.OnMouseUp(sender, me);
            }
            catch(Exception) { }
        }
        private void dlCmIcon1_LabelDrag(object sender, DragEventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }
                if(!EnableOp1) { return; }

                // The position is start plus gap; for a start of (10,5) and a gap of (3,-2) the
                // controller sees a move to (13,3).
                MouseEventArgs me = new MouseEventArgs(
                    MouseButtons.Right, e.EventArgs.Clicks,
                    e.Start.X + e.Gap.X, e.Start.Y + e.Gap.Y, e.EventArgs.Delta);
                CC.OnMouseMove(sender, me);
            }
            catch(Exception) { }
        }

        // 移动操作
        private void dlCmIcon2_LabelDown(object sender, DragEventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }
                if(!EnableOp2) { return; }

                // Same press, move and release pattern as label 1, but with the middle button.
                MouseEventArgs me = new MouseEventArgs(
                    MouseButtons.Middle, e.EventArgs.Clicks, e.Start.X, e.Start.Y, e.EventArgs.Delta);
                CC.OnMouseDown(sender, me);
            }
            catch(Exception) { }
        }
        private void dlCmIcon2_LabelUp(object sender, DragEventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }
                if(!EnableOp2) { return; }

                MouseEventArgs me = new MouseEventArgs(
                    MouseButtons.Middle, e.EventArgs.Clicks, e.EventArgs.X, e.EventArgs.Y, e.EventArgs.Delta);
                CC.OnMouseUp(sender, me);
            }
            catch(Exception) { }
        }
        private void dlCmIcon2_LabelDrag(object sender, DragEventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }
                if(!EnableOp2) { return; }

                MouseEventArgs me = new MouseEventArgs(
                    MouseButtons.Middle, e.EventArgs.Clicks,
                    e.Start.X + e.Gap.X, e.Start.Y + e.Gap.Y, e.EventArgs.Delta);
                CC.OnMouseMove(sender, me);
            }
            catch(Exception) { }
        }

        // 距离操作
        private void dlCmIcon3_LabelDrag(object sender, DragEventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }
                if(!EnableOp3) { return; }

                // Only this step's vertical movement counts, scaled by 30 and negated; a 2-pixel
                // drag upward (GapOnce.Y = -2) gives a wheel delta of +60, and downward gives
                // negative deltas.
                int delta = -e.GapOnce.Y * 30;
                bool f = m_pmxDraw.CC.WheelAreaFlag;
                // WheelAreaFlag is cleared only for this synthetic wheel call and then set back to
                // the value read just before.
                CC.WheelAreaFlag = false;
                MouseEventArgs me = new MouseEventArgs(
                    MouseButtons.Middle, e.EventArgs.Clicks, 0, 0, delta);
                CC.OnMouseWheel(sender, me);
                CC.WheelAreaFlag = f;
            }
            catch(Exception) { }
        }

        // 转动操作
        private void dlCmIcon4_LabelDown(object sender, DragEventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }
                if(!EnableOp4) { return; }

                // Label 4 starts and ends a right-button drag exactly like label 1; only its moves
                // differ.
                MouseEventArgs me = new MouseEventArgs(
                    MouseButtons.Right, e.EventArgs.Clicks, e.Start.X, e.Start.Y, e.EventArgs.Delta);
                CC.OnMouseDown(sender, me);
            }
            catch(Exception) { }
        }
        private void dlCmIcon4_LabelUp(object sender, DragEventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }
                if(!EnableOp4) { return; }

                MouseEventArgs me = new MouseEventArgs(
                    MouseButtons.Right, e.EventArgs.Clicks, e.EventArgs.X, e.EventArgs.Y, e.EventArgs.Delta);
                CC.OnMouseUp(sender, me);
            }
            catch(Exception) { }
        }
        private void dlCmIcon4_LabelDrag(object sender, DragEventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }
                if(!EnableOp4) { return; }

                bool fl = m_pmxDraw.CC.ForceRotateZ;
                // ForceRotateZ is switched on for this one move so the right-drag rotates about Z,
                // then reset to the value read before.
                CC.ForceRotateZ = true;
                MouseEventArgs me = new MouseEventArgs(
                    MouseButtons.Right, e.EventArgs.Clicks,
                    e.Start.X + e.Gap.X, e.Start.Y + e.Gap.Y, e.EventArgs.Delta);
                CC.OnMouseMove(sender, me);
                CC.ForceRotateZ = fl;
            }
            catch(Exception) { }
        }

        private void MenuItem_InitCamera_Click(object sender, EventArgs e) {
            try {
                if(m_pmxDraw == null) { return; }

                // A right-button double-click at (0,0) is sent, so the reset takes the
                // controller's own double-click path.
                MouseEventArgs me = new MouseEventArgs(
                    MouseButtons.Right, 1, 0, 0, 0);
                CC.OnMouseDoubleClick(sender, me);
            }
            catch(Exception) { }
        }
        private void MenuItem_CameraOp_DropDownOpening(object sender, EventArgs e) {
            try {
                // Check marks are refreshed from the controller each time the submenu opens, so
                // they follow state changed elsewhere.
                MenuItem_CameraOp_Lock.Checked = CC.Lock;
                MenuItem_CameraOp_LockRotate.Checked = CC.LockRotate;
            }
            catch(Exception) { }
        }
        private void MenuItem_CameraInitOp_DropDownOpening(object sender, EventArgs e) {
            try {
                MenuItem_CameraInit_Lock.Checked = CC.LockInitialize;
                MenuItem_CameraInit_SetCurrent.Checked = CC.UserReset;
            }
            catch(Exception) { }
        }

        /// <summary>
        /// Enabled puts back the captured background and the cyan selection color; disabled grays
        /// both, so a gray label stays gray even while selected.
        /// </summary>
        private void SetDLColor(DragLabel dl, bool enable) {
            if(enable) {
                dl.SelectBackColor = m_dlCol;
                dl.BackColor = m_dlBackCol;
            }
            else {
                dl.SelectBackColor = m_dlCol_unable;
                dl.BackColor = m_dlCol_unable;
            }
        }
        private void MenuItem_CameraOp_Lock_Click(object sender, EventArgs e) {
            try {
                // Lock and LockRotate are kept mutually exclusive: turning Lock on clears
                // LockRotate.
                CC.Lock = !CC.Lock;
                if(CC.Lock && CC.LockRotate) {
                    CC.LockRotate = false;
                }
                // Only the label colors change here; the EnableOp flags stay as they are.
                bool unlocked = !CC.Lock;
                SetDLColor(DLCamera1, unlocked);
                SetDLColor(DLCamera2, unlocked);
                SetDLColor(DLCamera3, unlocked);
                SetDLColor(DLCamera4, unlocked);
            }
            catch(Exception) { }
        }
        private void MenuItem_CameraOp_LockRotate_Click(object sender, EventArgs e) {
            try {
                CC.LockRotate = !CC.LockRotate;
                // Turning LockRotate on clears Lock, keeping the two exclusive.
                if(CC.Lock && CC.LockRotate) {
                    CC.Lock = false;
                }

                // All labels are reset to the enabled look first, so turning rotation lock off
                // also undoes any grays left by Lock.
                SetDLColor(DLCamera1, true);
                SetDLColor(DLCamera2, true);
                SetDLColor(DLCamera3, true);
                SetDLColor(DLCamera4, true);
                if(CC.LockRotate) {
                    // Labels 1 and 4 are the two rotation labels, so only they are grayed.
                    SetDLColor(DLCamera1, false);
                    SetDLColor(DLCamera4, false);
                }
            }
            catch(Exception) { }
        }

        /// <summary>
        /// One stored slot, created the first time Store is used; each Store overwrites it.
        /// </summary>
        SDXLib.CameraParameter m_storePara;
        private void MenuItem_CameraOp_Store_Click(object sender, EventArgs e) {
            try {
                if(m_storePara == null) { m_storePara = new SDXLib.CameraParameter(); }
                SDXLib.CameraParameter.CopyParameter(CC.Camera, m_storePara);
            }
            catch(Exception) { }
        }
        private void MenuItem_CameraOp_Restore_Click(object sender, EventArgs e) {
            try {
                // Restore does nothing until Store has run once.
                if(m_storePara == null) { return; }
                // A state saved under the other projection mode is refused with a message, and the
                // camera is left unchanged.
                if(m_storePara.OrthoProjection != CC.Camera.OrthoProjection) {
                    MessageBox.Show("无法复原异常的投影模式.", "错误",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                SDXLib.CameraParameter.CopyParameter(m_storePara, CC.Camera);
                // After the copy, the camera is updated and then the view redrawn so the restored
                // state shows at once.
                CC.Camera.Update();
                m_pmxDraw.UpdateDraw();
            }
            catch(Exception) { }
        }
        private void MenuItem_CameraInit_Lock_Click(object sender, EventArgs e) {
            try {
                CC.LockInitialize = !CC.LockInitialize;
            }
            catch(Exception) { }
        }
        private void MenuItem_CameraInit_SetCurrent_Click(object sender, EventArgs e) {
            try {
                // Records the current camera as the reset position; UserReset marks it active, and
                // the submenu's check mark reflects that.
                CC.SetUserInitializeCameraAtCurrent();
                CC.UserReset = true;
            }
            catch(Exception) { }
        }
        private void MenuItem_CameraInit_Reset_Click(object sender, EventArgs e) {
            try {
                // Only asks when a user reset position is active; answering No leaves it active.
                if(!CC.UserReset) { return; }
                if(MessageBox.Show("复位位置将回到初始状态.可以吗？", "确认",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    CC.UserReset = false;
                }
            }
            catch(Exception) { }
        }
    }
}
