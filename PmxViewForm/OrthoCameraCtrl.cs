/*
 * Provides a 70×24 strip of three icons that steers the camera of a PMXDraw set through
 * SetPMXDraw; every handler does nothing until that call has been made. Icon 1 flips the reversal
 * of the current orthographic plane and shows the resulting state. Dragging icon 2 is replayed to
 * the camera controller as a middle-button press, move and release. Vertical drags on icon 3
 * become wheel deltas. Right-clicking icon 2 or 3 opens a menu whose item sends a right-button
 * double-click to the controller. CC chooses which controller receives these calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PmxEditor;
using System.Windows.Forms.Integration;
using System.Drawing.Drawing2D;

namespace PmxViewForm
{
    class OrthoCameraCtrl : UserControl
    {
        #region 定数定義
        /// <summary>
        /// 表示アイコン1
        /// </summary>
        public Label DLCamera1 { get { return dlCmIcon1; } }
        /// <summary>
        /// 表示アイコン2
        /// </summary>
        public DragLabel DLCamera2 { get { return dlCmIcon2; } }
        /// <summary>
        /// 表示アイコン3
        /// </summary>
        public DragLabel DLCamera3 { get { return dlCmIcon3; } }
		/// <summary>
		/// Each EnableOp flag gates the drag or click handler of the icon with the same number; the
		/// right-click menu ignores them.
		/// </summary>
		public bool EnableOp1 { get; set; }
		public bool EnableOp2 { get; set; }
		public bool EnableOp3 { get; set; }
       /// <summary>
       /// カメラ操作用コンテキストメニュー
       /// </summary>
        public ContextMenuStrip ContextCameraMenu { get { return ctxMenu; } }
        /// <summary>
        /// 対応付いているカメラメニューを表すインデックス
        /// </summary>
        public int TargetCameraControler { get; set; }
        /// <summary>
        /// アイコン2操作対象カメラ制御
        /// </summary>
        public SDXLib.CameraControler CC { 
            get {
                SDXLib.CameraControler ret = null;
                // With several cameras, the indexed entry of CameraPara is used, so a target past
                // its end throws when CC is read; every caller here is inside a try/catch or
                // checks m_pmxDraw first.
                if (m_pmxDraw.IsMultiCamera)
                {
                    ret = m_pmxDraw.CameraPara[TargetCameraControler].CC;
                }
                else
                {
                    ret = m_pmxDraw.CC;
                }
                return ret;
            } 
        }
        /// <summary>
        /// 反転しているかのフラグ
        /// </summary>
        private bool m_planeIconSelected = false;
        /// <summary>
        /// 反転しているかのフラグ
        /// </summary>
        public bool PlaneIconSelected
        {
            get { return m_planeIconSelected; }
            // Setting the flag repaints the background, then re-renders text and colour for the
            // stored plane m_tp, so m_tp must already hold a plane.
            set
            {
                m_planeIconSelected = value;
                //	背景色
                if (m_planeIconSelected) dlCmIcon1.BackColor = PLANE_BACK_COLOR_SEL;
                else dlCmIcon1.BackColor = PLANE_BACK_COLOR;
                //	表示面を切り替える
                SetPlaneType(m_tp);
            }
        }
        /// <summary>
        /// 面の種類を切り替える
        /// </summary>
        public void SetPlaneType(PmxDrawOrthoCameraPlaneType tp)
        {
            // A value outside the three cases leaves the label unchanged but is still stored in
            // m_tp.
            switch (tp)
            {
                case PmxDrawOrthoCameraPlaneType.XY:
                    DLCamera1.Text = (PlaneIconSelected) ? "后" : PLANE_XY_NAME;
                    DLCamera1.ForeColor = (PlaneIconSelected) ? PLANE_XY_COLOR_SEL : PLANE_XY_COLOR;
                    break;
                case PmxDrawOrthoCameraPlaneType.YZ:
                    DLCamera1.Text = (PlaneIconSelected) ? PLANE_IYZ_NAME : PLANE_YZ_NAME;
                    DLCamera1.ForeColor = (PlaneIconSelected) ? PLANE_YZ_COLOR_SEL : PLANE_YZ_COLOR;
                    break;
                case PmxDrawOrthoCameraPlaneType.XZ:
                    DLCamera1.Text = (PlaneIconSelected) ? PLANE_IXZ_NAME : PLANE_XZ_NAME;
                    DLCamera1.ForeColor = (PlaneIconSelected) ? PLANE_XZ_COLOR_SEL : PLANE_XZ_COLOR;
                    break;
            }
            m_tp = tp;
        }
        private const string PLANE_XY_NAME = "前";
        private const string PLANE_YZ_NAME = "右";
        private const string PLANE_XZ_NAME = "上";
        private const string PLANE_IXY_NAME = "後";
        private const string PLANE_IYZ_NAME = "左";
        private const string PLANE_IXZ_NAME = "下";
        private readonly Color PLANE_XY_COLOR = Color.FromArgb(0, 0, 255);
        private readonly Color PLANE_XY_COLOR_SEL = Color.FromArgb(0, 0, 127);
        private readonly Color PLANE_YZ_COLOR = Color.FromArgb(255, 0, 0);
        private readonly Color PLANE_YZ_COLOR_SEL = Color.FromArgb(255, 0, 0);
        private readonly Color PLANE_XZ_COLOR = Color.FromArgb(0, 127, 0);
        private readonly Color PLANE_XZ_COLOR_SEL = Color.FromArgb(0, 63, 0);
        private readonly Color PLANE_BACK_COLOR = Color.FromArgb(235, 235, 235);
        private readonly Color PLANE_BACK_COLOR_SEL = Color.FromArgb(198, 198, 198);
        #endregion

        #region コンストラクタ
        public OrthoCameraCtrl()
        {
            // Designer controls must exist before the icon and event setup below touch them.
            InitializeComponent();
            TargetCameraControler = 0;
            EnableOp1 = true;
            EnableOp2 = true;
            EnableOp3 = true;

            InitializeCameraIcon();
            InitializeEvent();
        }
        /// <summary>
        /// カメラアイコンを初期化する
        /// </summary>
        private void InitializeCameraIcon()
        {
            // The plane is stored first so that the PlaneIconSelected setter on the next line
            // renders a known plane.
            SetPlaneType(PmxDrawOrthoCameraPlaneType.XY);
            PlaneIconSelected = false;

            m_bmp2 = new Bitmap(PmxEditorLib.Properties.Resources.cic2_mov);
            // White pixels of the icon bitmap become transparent so the label's background colour
            // shows through.
            m_bmp2.MakeTransparent(Color.White);
            dlCmIcon2.Image = m_bmp2;
            dlCmIcon2.SelectBackColor = Color.LightCyan;
            
            m_bmp3 = new Bitmap(PmxEditorLib.Properties.Resources.cic3_z);
            m_bmp3.MakeTransparent(Color.White);
            dlCmIcon3.Image = m_bmp3;
            dlCmIcon3.SelectBackColor = Color.LightCyan;
        }
        /// <summary>
        /// pmx表示情報を設定する
        /// </summary>
        /// <param name="pmxDraw">pmx表示情報</param>
        public void SetPMXDraw(PMXDraw pmxDraw)
        {
            SetPMXDraw(pmxDraw, 0);
        }
        /// <summary>
        /// pmx表示情報を設定する
        /// </summary>
        /// <param name="pmxDraw">pmx表示情報</param>
        /// <param name="target">マルチカメラになっているときのカメラの番号</param>
        public void SetPMXDraw(PMXDraw pmxDraw, int target)
        {
            m_pmxDraw = pmxDraw;
            // Target 0 is also what the one-argument overload passes.
            TargetCameraControler = target;
        }

        /// <summary>
        /// イベント処理を初期化する
        /// </summary>
        private void InitializeEvent()
        {
            //イベント登録
            dlCmIcon2.EventManager.Event_Down += new EventHandler<PmxEditor.DragEventManager.DragEventArgs>(dlCmIcon2_LabelDown);
            dlCmIcon2.EventManager.Event_Up += new EventHandler<PmxEditor.DragEventManager.DragEventArgs>(dlCmIcon2_LabelUp);
            dlCmIcon2.EventManager.Event_Drag += new EventHandler<PmxEditor.DragEventManager.DragEventArgs>(dlCmIcon2_LabelDrag); ;
            dlCmIcon3.EventManager.Event_Drag += new EventHandler<PmxEditor.DragEventManager.DragEventArgs>(dlCmIcon3_LabelDrag); ;

            DLCamera1.MouseDown += new MouseEventHandler(Event_Plane_MouseDown);
            DLCamera2.MouseDown += new MouseEventHandler(Event_MouseDown_Menu);
            DLCamera3.MouseDown += new MouseEventHandler(Event_MouseDown_Menu);
        }
        #endregion

        #region アイコン操作イベント処理
        /// <summary>
        /// 表示面切り替えボタンが押された際の変更を反映させる
        /// </summary>
        private void Event_Plane_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_pmxDraw == null) return;
			if (!EnableOp1) return;
            if (e.Button != MouseButtons.Left) return;

            // After asking the draw to reverse, the state is read back from the draw instead of
            // toggled locally, so the icon always mirrors the draw's own flag.
            m_pmxDraw.ReverseOrthoCamera(m_tp);
            PlaneIconSelected = m_pmxDraw.GetOrthoCameraReverse(m_tp);
        }
        /// <summary>
        /// アイコン2,3が右クリックされたときのイベント
        /// </summary>
        private void Event_MouseDown_Menu(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_pmxDraw == null) return;
                if (e.Button == MouseButtons.Right)
                {
                    // The click position is relative to the clicked icon, so it is converted to
                    // screen coordinates for the menu.
                    Point p = (sender as Control).PointToScreen(e.Location);
                    ctxMenu.Show(p);
                }
            }
            catch (Exception) { }
        }
		/// <summary>
		/// アイコン2 - ドラッグ開始
		/// </summary>
		private void dlCmIcon2_LabelDown(object sender, PmxEditor.DragEventManager.DragEventArgs e)
		{
			try
			{
				if (m_pmxDraw == null) return;
				if (!EnableOp2) return;
                // Drag start reuses the drag's start point, relayed as a middle-button press so
                // the controller treats it like a middle-mouse drag.
                MouseEventArgs arg = new MouseEventArgs(MouseButtons.Middle,
                    e.EventArgs.Clicks,
                    e.Start.X, e.Start.Y,
                    e.EventArgs.Delta);

                CC.OnMouseDown(sender, arg);
			}
			catch (Exception) { }
		}
		/// <summary>
		/// アイコン2 - ドラッグ終了
		/// </summary>
		private void dlCmIcon2_LabelUp(object sender, PmxEditor.DragEventManager.DragEventArgs e)
		{
			try
			{
                if (m_pmxDraw == null) return;
				if (!EnableOp2) return;
                // The release uses the raw mouse position from the wrapped event rather than start
                // plus gap.
                MouseEventArgs arg = new MouseEventArgs(MouseButtons.Middle,
                    e.EventArgs.Clicks,
                    e.EventArgs.X, e.EventArgs.Y,
                    e.EventArgs.Delta);

                CC.OnMouseUp(sender, arg);
			}
			catch (Exception) { }
		}
		/// <summary>
		/// アイコン2 - ドラッグ中
		/// </summary>
		private void dlCmIcon2_LabelDrag(object sender, PmxEditor.DragEventManager.DragEventArgs e)
		{
			try
			{
                if (m_pmxDraw == null) return;
				if (!EnableOp2) return;
                // The current position is rebuilt as start plus accumulated gap; for example start
                // (10,12) with gap (5,−3) gives (15,9).
                MouseEventArgs arg = new MouseEventArgs(MouseButtons.Middle,
                    e.EventArgs.Clicks,
                    e.Start.X + e.Gap.X,
                    e.Start.Y + e.Gap.Y,
                    e.EventArgs.Delta);

                CC.OnMouseMove(sender, arg);
			}
			catch (Exception) { }
		}
		/// <summary>
		/// アイコン3 - ドラッグ中
		/// </summary>
		private void dlCmIcon3_LabelDrag(object sender, PmxEditor.DragEventManager.DragEventArgs e)
		{
			try
			{
                if (m_pmxDraw == null) return;
				if (!EnableOp3) return;
                // The per-step vertical movement is inverted and scaled: dragging up 4 pixels
                // gives GapOnce.Y = −4 and a delta of 120, while dragging down gives a negative
                // delta.
                int delta = -e.GapOnce.Y * 30;
                bool af = CC.WheelAreaFlag;
                // The controller's WheelAreaFlag is cleared only for this wheel call and restored
                // afterwards, so its own setting is otherwise kept.
                CC.WheelAreaFlag = false;

                MouseEventArgs arg = new MouseEventArgs(MouseButtons.Middle,
                    e.EventArgs.Clicks,
                    0, 0,   //カメラ操作上使わないため、適当な値だと思われ
                    delta);

                CC.OnMouseWheel(sender, arg);
                CC.WheelAreaFlag = af;
			}
			catch (Exception) { }
		}
		#endregion

		#region コンテキストメニュー操作イベント処理
		/// <summary>
		/// コードから初期設定に戻すのと同じ動作
		/// </summary>
		private void MenuItem_InitCamera_Click(object sender, EventArgs e)
		{
			try
			{
                if (m_pmxDraw == null) return;
                // A single-click right-button double-click at the origin with zero delta is what
                // the controller receives for a reset.
                MouseEventArgs arg = new MouseEventArgs(MouseButtons.Right,
                    1, 0, 0, 0);

                CC.OnMouseDoubleClick(sender, arg);
			}
			catch (Exception) { }
        }
        #endregion

        #region フィールド定義
        /// <summary>
        /// The icon bitmaps are kept here so Dispose can release them.
        /// </summary>
        private Bitmap m_bmp2 = null;
        private Bitmap m_bmp3 = null;
        /// <summary>
        /// メインの描画情報
        /// </summary>
        private PMXDraw m_pmxDraw;
		#endregion

		#region フィールド定義
		/// <summary>
		/// The plane currently shown on icon 1, passed to the draw when reversing.
		/// </summary>
		private PmxDrawOrthoCameraPlaneType m_tp;
		#endregion

        #region デザイナ定義
        private IContainer components = null;
        private DragLabel dlCmIcon3;
        private DragLabel dlCmIcon2;
        private ContextMenuStrip ctxMenu;
        private ToolStripMenuItem MenuItem_InitCamera;
        private Label dlCmIcon1;
        private ToolStripSeparator toolStripMenuItem1;

        /// <summary>
        /// 使用中のリソースを解放する
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Bitmaps are released whether or not disposing is true, and the fields are nulled so
            // a second Dispose skips them.
            if (m_bmp2 != null)
            {
                m_bmp2.Dispose();
                m_bmp2 = null;
            }
            if (m_bmp3 != null)
            {
                m_bmp3.Dispose();
                m_bmp3 = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The icons sit at x = 0, 23 and 46, each 24 wide, so neighbours share a one-pixel border
        /// column inside the 70-pixel control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.ctxMenu = new ContextMenuStrip(this.components);
            this.MenuItem_InitCamera = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.dlCmIcon1 = new Label();
            this.dlCmIcon3 = new DragLabel();
            this.dlCmIcon2 = new DragLabel();
            this.ctxMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctxMenu
            // 
            this.ctxMenu.Items.AddRange(new ToolStripItem[] {
            this.MenuItem_InitCamera,
            this.toolStripMenuItem1});
            this.ctxMenu.Name = "contextMenuStrip1";
            this.ctxMenu.Size = new Size(179, 54);
            // 
            // MenuItem_InitCamera
            // 
            this.MenuItem_InitCamera.Name = "MenuItem_InitCamera";
            this.MenuItem_InitCamera.Size = new Size(178, 22);
            this.MenuItem_InitCamera.Text = "复位相机(&R)";
            this.MenuItem_InitCamera.Click += new EventHandler(this.MenuItem_InitCamera_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(175, 6);
            this.toolStripMenuItem1.Visible = false;
            // 
            // dlCmIcon1
            // 
            this.dlCmIcon1.BackColor = Color.WhiteSmoke;
            this.dlCmIcon1.BorderStyle = BorderStyle.FixedSingle;
            this.dlCmIcon1.Font = new Font("明确", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.dlCmIcon1.Location = new Point(0, 0);
            this.dlCmIcon1.Margin = new Padding(0);
            this.dlCmIcon1.Name = "dlCmIcon1";
            this.dlCmIcon1.Size = new Size(24, 24);
            this.dlCmIcon1.TabIndex = 0;
            this.dlCmIcon1.Text = "XY";
            this.dlCmIcon1.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // dlCmIcon3
            // 
            this.dlCmIcon3.BackColor = SystemColors.GradientInactiveCaption;
            this.dlCmIcon3.BorderStyle = BorderStyle.FixedSingle;
            this.dlCmIcon3.Location = new Point(46, 0);
            this.dlCmIcon3.Margin = new Padding(0);
            this.dlCmIcon3.Name = "dlCmIcon3";
            this.dlCmIcon3.SelectBackColor = Color.Orange;
            this.dlCmIcon3.SelectForeColor = Color.Black;
            this.dlCmIcon3.Size = new Size(24, 24);
            this.dlCmIcon3.TabIndex = 2;
            this.dlCmIcon3.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // dlCmIcon2
            // 
            this.dlCmIcon2.BackColor = SystemColors.GradientInactiveCaption;
            this.dlCmIcon2.BorderStyle = BorderStyle.FixedSingle;
            this.dlCmIcon2.Location = new Point(23, 0);
            this.dlCmIcon2.Margin = new Padding(0);
            this.dlCmIcon2.Name = "dlCmIcon2";
            this.dlCmIcon2.SelectBackColor = Color.Orange;
            this.dlCmIcon2.SelectForeColor = Color.Black;
            this.dlCmIcon2.Size = new Size(24, 24);
            this.dlCmIcon2.TabIndex = 1;
            this.dlCmIcon2.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // OrthoCameraCtrl
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.dlCmIcon1);
            this.Controls.Add(this.dlCmIcon2);
            this.Controls.Add(this.dlCmIcon3);
            this.Margin = new Padding(0);
            this.Name = "OrthoCameraCtrl";
            this.Size = new Size(70, 24);
            this.ctxMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            ldr.Instance.load_resources(this);
        }
        #endregion
    }
}
