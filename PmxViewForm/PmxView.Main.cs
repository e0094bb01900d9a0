/*
 * Hosts the main model viewport: one shared PMXDraw renderer draws into four picture controls, and
 * a set of owned tool windows (view settings, object selection, display mask, editing, guide,
 * weight mapping, sub view, transform, primitives, anchors, UV skin) are all initialized against
 * that same renderer. The constructor's order matters: PmxDraw comes first, then the split-view
 * manager, then the tool windows, device initialization, the camera controllers and the event
 * wiring. Menu clicks toggle a window's Visible, and its VisibleChanged handler mirrors the result
 * into the menu check and the toolbar button. The toolbar update happens while m_initFlag is
 * raised, the flag the shown button delegates test to ignore programmatic changes. Undo and redo
 * state arrives through SetUndoManager and is pushed into the menus and the editing components.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using PEPlugin;
using PEPlugin.SDX;
using PEPlugin.View;
using SlimDX;
using SlimDX.Direct3D9;
using PmxEditor;
using MMEEffectClass;
using PmxLib;

namespace PmxViewForm
{
    /// <summary>
    /// モデルビューの設定
    /// </summary>
    partial class PMXView : Form, IPXPmxViewConnector, IPEPMDViewConnector, IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
    {
        /// <summary>
        /// モデルビューの設定
        /// </summary>
        public PmxViewSetting SettingView { private set; get; }
        /// <summary>
        /// 物体選択
        /// </summary>
        public PmxViewObjectSelect ObjectSelect { private set; get; }
        /// <summary>
        /// 選択(部分表示)のビュー
        /// </summary>
        public PmxViewSelector SelectView { private set; get; }
        /// <summary>
        /// 編集を行う
        /// </summary>
        public PmxViewEdit EditView { private set; get; }
        /// <summary>
        /// モデルのガイド表示
        /// </summary>
        public PmxViewGuide GuideView { private set; get; }
        /// <summary>
        /// ウエイト割り当て
        /// </summary>
        public MappingEdit MappingView { private set; get; }
        /// <summary>
        /// 補助情報ビュー
        /// </summary>
        public PmxSubView SubView { private set; get; }
        /// <summary>
        /// 変形ビュー
        /// </summary>
        public TransformView TransView { private set; get; }
        /// <summary>
        /// プリミティブ描画
        /// </summary>
        public PrimitiveForm PrimitiveView { private set; get; }
        /// <summary>
        /// アンカー編集
        /// </summary>
        public PmxSkeletonView SkeletonView { private set; get; }
        /// <summary>
        /// 頂点を数値で編集する
        /// </summary>
        public PmxViewEditExtension EditExtensionView { private set; get; }
        /// <summary>
        /// UVスキンビュー
        /// </summary>
        public UVSkinForm UVSkinView { private set; get; }
        /// <summary>
        /// MMEエフェクト
        /// </summary>
        public EffectView FxView { private set; get; }

        /// <summary>
        /// モデル描画オブジェクト
        /// </summary>
        public PMXDraw PmxDraw { private set; get; }

        /// <summary>
        /// 材質の変更
        /// </summary>
        public event EventHandler MaterialChanged;

        /// <summary>
        /// Undo管理オブジェクトを設定
        /// </summary>
        public void SetUndoManager( PmxEditor.LegacyUndoManager manager ) {
            m_undoManager = manager;

            try {
                // Detaching before attaching leaves a single subscription when the same manager is
                // set more than once, so each undo change runs the menu handler only once.
                m_undoManager.UndoChanged -= Event_UndoChanged;
            } catch { }
            m_undoManager.UndoChanged += Event_UndoChanged;
            try {
                m_undoManager.RedoChanged -= Event_RedoChanged;
            } catch { }
            m_undoManager.RedoChanged += Event_RedoChanged;
            // Runs both handlers once so the menu items match the manager's current counts at
            // once. For example, a manager that already holds 3 undo steps enables Undo
            // immediately instead of after its next change.
            Event_UndoChanged( this, EventArgs.Empty );
            Event_RedoChanged( this, EventArgs.Empty );

            // The manager is handed to the renderer, the edit view and the selector. SkeletonView
            // takes no argument and is told to hook its undo events last, after the others already
            // hold the manager.
            PmxDraw.UndoManager = m_undoManager;
            EditView.SetUndoManager( m_undoManager );
            SelectView.SetUndoManager( m_undoManager );
            SkeletonView.InitializeUndoEvent();
        }
        void Event_UndoChanged( object sender, EventArgs e ) {
            // Undo is enabled only while at least one step exists; an UndoCount of 0 greys the
            // item out.
            MenuItem_Undo.Enabled = m_undoManager.UndoCount > 0;
        }
        void Event_RedoChanged( object sender, EventArgs e ) {
            // Same rule for redo: a RedoCount of 0 disables the item.
            MenuItem_Redo.Enabled = m_undoManager.RedoCount > 0;
        }
        /// <summary>
        /// オプションボタンの表示
        /// </summary>
        public bool OptionVisible {
            // Only vtCtrl is read, because the setter always gives tsOperate the same visibility.
            get { return vtCtrl.Visible; }
            set {
                vtCtrl.Visible = value;
                tsOperate.Visible = value;
                // The split area must be recomputed, because the ClientRectangle delegate in
                // InitializeMultiView subtracts the heights of tsOperate and vtCtrl only while
                // they are visible.
                ViewSplitter.UpdateViewSize();
                MenuItem_OptionVisible.Checked = value;
            }
        }

        /// <summary>
        /// 本体のテキストを取得
        /// </summary>
        public string DefaultFormText { get; private set; }

        /// <summary>
        /// ビューの分割を管理
        /// </summary>
        public SplitViewManager ViewSplitter { get; private set; }


        /// <summary>
        /// MMEのエフェクト描画の有効を表します
        /// </summary>
        public bool EffectDraw {
            get { return PmxDraw.EnableEffectDraw; }
            set {
                if( value ) {
                    // Enabling shows a small progress popup first, since effect initialization can
                    // take a while on the UI thread.
                    OutMsgForm effForm = null;
                    try {
                        Cursor = Cursors.WaitCursor;
                        effForm = new OutMsgForm();
                        effForm.TextLabel.Text = "效果初始化中...";
                        effForm.SetPosition( this );
                        effForm.Cursor = Cursors.WaitCursor;
                        effForm.Size = new Size( 220, 95 );
                        effForm.Show( this );
                        // Pumps the message queue so the popup actually paints before the blocking
                        // initialization starts.
                        Application.DoEvents();
                        PmxDraw.EnableEffectDraw = true;
                        // The setter can leave the flag false without throwing. Reading it back
                        // routes that case into the same catch path as an exception.
                        if( !PmxDraw.EnableEffectDraw ) throw new Exception();
                        // The effect file watcher is switched on only after initialization
                        // succeeded.
                        FxWatcher.Enable = true;
                    }
                    catch( System.Exception ) {
                        string s = "效果描绘的改变失败了.";
                        string es = PmxDraw.EffectErrLog;
                        // The renderer's effect error log is appended after a blank line only when
                        // it is non-empty; otherwise the plain failure message is shown.
                        if( !string.IsNullOrEmpty( es ) ) s = s + Environment.NewLine + Environment.NewLine +
                            "[编码错误]" + Environment.NewLine + es;
                        MessageBox.Show( s, "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                        FxWatcher.Enable = false;
                    }
                    finally {
                        // Runs on success and on failure alike, so the wait cursor never sticks
                        // and the popup is always closed.
                        Cursor = Cursors.Default;
                        if( effForm != null ) {
                            effForm.Close();
                            effForm = null;
                        }
                    }
                }
                else {
                    PmxDraw.EnableEffectDraw = false;
                    FxWatcher.Enable = false;
                }
                // Both checks take the state read back from the renderer, not the requested value,
                // so a failed enable leaves the menu and toolbar unchecked.
                MenuItem_EffectDraw.Checked = PmxDraw.EnableEffectDraw;
                tbOpC3_EffectDraw.Checked = PmxDraw.EnableEffectDraw;
            }
        }



        String m_uvLoadImage = "";  //リソースの画像取得用
        int m_effectCount = 1;      //エフェクトファイルの読み込み数

        Vector2 m_decalSt = new Vector2( 0, 0 );
        Vector2 m_decalEd = new Vector2( 1, 1 );

        /// <summary>
        /// モデル表示
        /// </summary>
        public PMXView() {
            // Must come first, because pict1 to pict4, the menus and the toolbars used below are
            // created here. DefaultFormText keeps the designer's caption.
            InitializeComponent();
            DefaultFormText = Text;


            // The four picture controls become views 0 to 3. The same indices are used later by
            // CameraPara, the camera controllers and the swap chains.
            PmxDraw = new PMXDraw( this, new Control[]{ pict1, pict2, pict3, pict4 } );
            PmxDraw.EnableSelectObject = true;
            PmxDraw.EnableHandleEdit = true;
            PmxDraw.Mapping.EnableChanged += delegate( object sender, EventArgs e ) {
                try {
                    // Bone selecting is disabled whenever weight mapping is active. Exceptions are
                    // swallowed so the mapping toggle itself is never interrupted.
                    MenuItem_Bone_Selecting.Enabled = !PmxDraw.Mapping.Enable;
                }
                catch( Exception ) {
                }
            };
            // エフェクトの描画切り替え時にライトカラーの切り替えを行う
            PmxDraw.EnableEffectDrawChanged += delegate( object sender, EventArgs e ) {
                try {
                    Color c;
                    // With effects on, the light color comes from the MME manager's default; with
                    // effects off, the settings window's initial light color is restored. If this
                    // fires before SettingView is assigned below, the catch absorbs it.
                    if( PmxDraw.EnableEffectDraw ) {
                        c = (Color)MMEEffectDrawManager.GetDefaultLightColor();
                    }
                    else {
                        c = SettingView.InitialLightColor;
                    }
                    ((IPEViewSettingConnector)SettingView).LightColor = c;
                }
                catch( Exception ) { }
            };
            // Creates ViewSplitter, which the next line and the border-change handlers further
            // down need to exist.
            InitializeMultiView();
            ViewSplitter.EnableBorderChange = true;

            SettingView = new PmxViewSetting();
            // Each tool window below follows the same pattern. It is owned by this form,
            // initialized with the shared PmxDraw (or with this form), and hooked so its
            // VisibleChanged updates the matching menu and toolbar state.
            SettingView.Owner = this;
            // Name of the file that LoadDefaultSetting reads at the end of the constructor.
            SettingView.ViewSetting_DefaultFileName = "_PmxView.vdt";
            SettingView.Initialize( PmxDraw );
            SettingView.VisibleChanged += new EventHandler( Event_SettingView_VisibleChanged );
            SettingView.Activated += PMXView_Activated;
            SettingView.SetViewToolControl( vtCtrl );
            // The option controls start visible, so the menu check is set to match OptionVisible's
            // initial state.
            MenuItem_OptionVisible.Checked = true;


            ObjectSelect = new PmxViewObjectSelect();
            ObjectSelect.Owner = this;
            ObjectSelect.Initialize( PmxDraw );
            ObjectSelect.VisibleChanged += new EventHandler( Event_ObjectSelectView_VisibleChanged );
            ObjectSelect.Activated += PMXView_Activated;

            SelectView = new PmxViewSelector();
            SelectView.Owner = this;
            SelectView.Initialize( PmxDraw );
            SelectView.VisibleChanged += new EventHandler( Event_SelectView_VisibleChanged );
            // The selector's material changes are re-raised through this form's MaterialChanged
            // event in Event_MaterialChanged.
            SelectView.MaterialChanged += new EventHandler( Event_MaterialChanged );
            SelectView.Activated += PMXView_Activated;

            EditView = new PmxViewEdit();
            EditView.Owner = this;
            EditView.Initialize( PmxDraw );
            EditView.VisibleChanged += new EventHandler( Event_EditView_VisibleChanged );
            // The edit view's show-state changes re-run SettingView.InitializeView; see
            // Event_ShowStateChanged.
            EditView.ShowStateChanged += new EventHandler( Event_ShowStateChanged );
            EditView.Activated += PMXView_Activated;

            EditExtensionView = new PmxViewEditExtension();
            EditExtensionView.Owner = this;
            EditExtensionView.Initialize( PmxDraw );
            EditExtensionView.VisibleChanged += new EventHandler( Event_EditExtensionView_VisibleChanged );

            GuideView = new PmxViewGuide();
            GuideView.Owner = this;
            GuideView.Initialize( PmxDraw );
            GuideView.VisibleChanged += new EventHandler( Event_GuideView_VisibleChanged );
            GuideView.Activated += PMXView_Activated;

            //表示の初期化
            PmxDraw.InitializeDevice();
            // These shadow defaults are set right after the device is initialized. Shadows are on
            // and the floor shadow is shown, but the self shadow is hidden.
            PmxDraw.PmxModel.EnableShadow = true;
            PmxDraw.PmxModel.ShowSelfShadow = false;
            PmxDraw.PmxModel.ShowFloorShadow = true;

            TransView = new TransformView();
            // TransView is attached with SetParent instead of Owner and is built after the device
            // is initialized.
            TransView.SetParent( this, PmxDraw );
            TransView.VisibleChanged += new EventHandler( Event_TransView_VisibleChanged );

            SubView = new PmxSubView();
            // SubView needs TransView.TransDraw, so it must be created after TransView.
            SubView.SetParent( this, PmxDraw, TransView.TransDraw );
            SubView.VisibleChanged += new EventHandler( Event_SubView_VisibleChanged );
            SubView.Activated += PMXView_Activated;

            MappingView = new MappingEdit();
            MappingView.Owner = this;
            MappingView.Initialize( PmxDraw );
            MappingView.VisibleChanged += new EventHandler( Event_MappingView_VisibleChanged );
            MappingView.Activated += PMXView_Activated;

            PrimitiveView = new PrimitiveForm();
            PrimitiveView.Owner = this;
            // The primitive, skeleton and UV skin windows are initialized with this form rather
            // than with PmxDraw.
            PrimitiveView.Initialize( this );
            PrimitiveView.VisibleChanged += new EventHandler( Event_PrimitiveView_VisibleChanged );

            SkeletonView = new PmxSkeletonView();
            SkeletonView.Owner = this;
            SkeletonView.Initialize( this );
            SkeletonView.VisibleChanged += new EventHandler( Event_SkeletonView_VisibleChanged );

            UVSkinView = new UVSkinForm();
            UVSkinView.Owner = this;
            UVSkinView.Initialize( this );
            UVSkinView.VisibleChanged += new EventHandler( Event_UVSkinView_VisibleChanged );

            // Re-run after all tool windows exist; Event_ShowStateChanged calls it again whenever
            // the edit view's show state changes.
            SettingView.InitializeView();

            FxView = new EffectView();
            // The effect file watcher is prepared here, because EffectDraw and PMXView_Shown
            // enable it and give it a file to sync.
            InitializeFxWatcher();

            // The second argument binds each controller to view index 0 to 3 of PmxDraw.
            cmCtrl1.SetPmxDraw( PmxDraw, 0 );
            cmCtrl2.SetPMXDraw( PmxDraw, 1 );
            cmCtrl3.SetPMXDraw( PmxDraw, 2 );
            cmCtrl4.SetPMXDraw( PmxDraw, 3 );
            // Only the first controller's context menu receives the extra rotation-origin submenu.
            ExpandCameraCtrl();

            // Views 1, 2 and 3 get the XZ, YZ and XY planes; view 0 keeps its own camera setup.
            cmCtrl2.SetPlaneType( PmxDrawOrthoCameraPlaneType.XZ );
            cmCtrl3.SetPlaneType( PmxDrawOrthoCameraPlaneType.YZ );
            cmCtrl4.SetPlaneType( PmxDrawOrthoCameraPlaneType.XY );

            pict1.SizeChanged += new EventHandler( Event_ViewSizeChanged );
            pict2.SizeChanged += new EventHandler( Event_ViewSizeChanged );
            pict3.SizeChanged += new EventHandler( Event_ViewSizeChanged );
            pict4.SizeChanged += new EventHandler( Event_ViewSizeChanged );

            // Each view must be at least 10 pixels wider than a camera controller and 60 pixels
            // high. For example, a 150-pixel controller gives a minimum size of 160 by 60.
            var minSize = cmCtrl1.Width + 10;
            pict1.MinimumSize = new Size( minSize, 60 );
            pict2.MinimumSize = new Size( minSize, 60 );
            pict3.MinimumSize = new Size( minSize, 60 );
            pict4.MinimumSize = new Size( minSize, 60 );


            //ツールボタンのアイコン設定
            tbOpC1_Handle.Image = PmxEditorLib.Properties.Resources.ic14_handle;
            // Icons for the handle and multi-view toggle buttons.
            tbOpC2_MultiView.Image = PmxEditorLib.Properties.Resources.ic15_4g;
            




            //選択状態変更のイベント
            PmxDraw.SelectModeChanged += new EventHandler( Event_SelectChanged );
            // Every change of select mode, select enable, handle edit or operate mode funnels into
            // RefferToolState to resync the toolbar.
            PmxDraw.EnableSelectChanged += new EventHandler( Event_SelectChanged );
            PmxDraw.EnableHandleEditChanged += new EventHandler( Event_SelectChanged );
            PmxDraw.OperateModeChanged += new EventHandler( Event_SelectChanged );

            //ボタンの変更通知ハンドラの登録
            tbObj1_Vertex.CheckedChanged += new EventHandler( Event_tbObj_CheckedChanged );
            // All five object-type buttons share one CheckedChanged handler.
            tbObj2_Face.CheckedChanged += new EventHandler( Event_tbObj_CheckedChanged );
            tbObj3_Bone.CheckedChanged += new EventHandler( Event_tbObj_CheckedChanged );
            tbObj4_Body.CheckedChanged += new EventHandler( Event_tbObj_CheckedChanged );
            tbObj5_Joint.CheckedChanged += new EventHandler( Event_tbObj_CheckedChanged );
            // The region buttons react to Click rather than CheckedChanged, so programmatic check
            // changes do not trigger them.
            tbRegion0_Point.Click += new EventHandler( Event_tbRegion_Click );
            tbRegion1_Box.Click += new EventHandler( Event_tbRegion_Click );
            tbRegion2_Arc.Click += new EventHandler( Event_tbRegion_Click );
            tbRegion3_Face.Click += new EventHandler( Event_tbRegion_Click );
            tbRegion4_Phi.Click += new EventHandler( Event_tbRegion_Click );
            tbRegion5_Free.Click += new EventHandler( Event_tbRegion_Click );
            // The tool-window buttons share one handler; their Checked state is also driven from
            // the VisibleChanged handlers under m_initFlag.
            tbOp1_Setting.CheckedChanged += new EventHandler( Event_tbOp_CheckedChanged );
            tbOp2_Object.CheckedChanged += new EventHandler( Event_tbOp_CheckedChanged );
            tbOp3_Mask.CheckedChanged += new EventHandler( Event_tbOp_CheckedChanged );
            tbOp4_Edit.CheckedChanged += new EventHandler( Event_tbOp_CheckedChanged );
            tbOp5_Weight.CheckedChanged += new EventHandler( Event_tbOp_CheckedChanged );
            tbOp6_Guide.CheckedChanged += new EventHandler( Event_tbOp_CheckedChanged );
            tbOp7_Sub.CheckedChanged += new EventHandler( Event_tbOp_CheckedChanged );
            tbOp8_Transform.CheckedChanged += new EventHandler( Event_tbOp_CheckedChanged );
            tbOp9_EditExtension.CheckedChanged += new EventHandler( Event_tbOp_CheckedChanged );

            tbOpC1_Handle.CheckedChanged += delegate( object sender, EventArgs e ) {
                try {
                    // Returns while m_initFlag is set, so programmatic Checked updates do not
                    // re-apply the state. Enabling shows the handle; disabling hides it and forces
                    // a redraw.
                    if( m_initFlag ) return;
                    PmxDraw.EnableHandleEdit = tbOpC1_Handle.Checked;
                    if( PmxDraw.EnableHandleEdit ) {
                        PmxDraw.ShowHandle( false );
                    } else {
                        PmxDraw.HideHandle( true );
                        PmxDraw.UpdateDraw();
                    }
                }
                catch( Exception ) { }
            };
            tbOpC2_MultiView.CheckedChanged += delegate( object sender, EventArgs e ) {
                try {
                    if( m_initFlag ) return;
                    // Setting SplitShow raises SplitShowChanging and SplitShowChanged, which are
                    // wired in InitializeMultiView.
                    ViewSplitter.SplitShow = tbOpC2_MultiView.Checked;
                }
                catch( Exception ) { }
            };


            //分割表示中のボーダー変更
            var m_flag = new bool[4];
            // While a split border is dragged, the enable state of each of the four cameras is
            // saved into the shared m_flag array. All cameras and rendering are then switched off;
            // EndBorderChange restores exactly the saved states.
            ViewSplitter.BeginBorderChange += delegate( object sender, EventArgs e ) {
                m_flag[0] = PmxDraw.CameraPara[0].Enable;
                m_flag[1] = PmxDraw.CameraPara[1].Enable;
                m_flag[2] = PmxDraw.CameraPara[2].Enable;
                m_flag[3] = PmxDraw.CameraPara[3].Enable;
                PmxDraw.CameraPara[0].Enable = false;
                PmxDraw.CameraPara[1].Enable = false;
                PmxDraw.CameraPara[2].Enable = false;
                PmxDraw.CameraPara[3].Enable = false;
                PmxDraw.Manager.EnableRender = false;
            };
            // Restores each camera's saved enable state, not a blanket true, so views hidden
            // before the drag stay disabled.
            ViewSplitter.EndBorderChange += delegate( object sender, EventArgs e ) {
                PmxDraw.CameraPara[0].Enable = m_flag[0];
                PmxDraw.CameraPara[1].Enable = m_flag[1];
                PmxDraw.CameraPara[2].Enable = m_flag[2];
                PmxDraw.CameraPara[3].Enable = m_flag[3];
                PmxDraw.Manager.EnableRender = true;
            };


            //表示設定の初期値を読み込む
            SettingView.LoadDefaultSetting();
            // Runs after the default settings are loaded so the toolbar reflects them.
            RefferToolState();
        }
        


        void PMXView_Shown(object sender, EventArgs e) {
            // Runs once the form is first shown. A saved effect setting is applied only if one
            // exists, and a file sync is set only when checking is on and a non-default effect is
            // used.
            try {
                if( FxView.ExistDefaultSetting() ) {
                    FxView.LoadDefaultSetting( true );
                    if( FxView.EffectEnable ) {
                        if( FxView.IsCheckFx && !FxView.IsDefaultEffect ) {
                            FxWatcher.SetSyncFile( PmxDraw.EffectFilePath );
                        }
                        // Goes through the EffectDraw property so the wait popup, the error report
                        // and the watcher handling all apply. Any exception is swallowed so
                        // startup continues.
                        EffectDraw = true;
                        PmxDraw.UpdateDraw();
                    }
                }
            }
            catch( System.Exception ) {
            }
        }


        //選択状態の変更でツールの状態を更新
        void Event_SelectChanged( object sender, EventArgs e ) {
            // All selection-related events end here and simply resync the toolbar state.
            RefferToolState();
        }


        //カメラコントローラのメニューに操作を追加
        ToolStripMenuItem CreateCameraCtrlMenu() {
            // Builds a copy of the rotation-origin menu for the camera controller. A WinForms
            // ToolStripItem can belong to only one owner, so each item is copied (name plus "2",
            // shortcut, size, text) and wired to the same click handlers.
            var i1 = new ToolStripMenuItem();
            var i1_1 = new ToolStripMenuItem();
            var i2 = new ToolStripSeparator();
            var i3 = new ToolStripMenuItem();
            var i4 = new ToolStripMenuItem();
            var i5 = new ToolStripMenuItem();

            i1.DropDownItems.AddRange( new ToolStripItem[]{
                i1_1, i2, i3, i4, i5
            } );
            i1.Name = MenuItem_CameraRotateOrg.Name + "2";
            i1.Size = MenuItem_CameraRotateOrg.Size;
            i1.Text = MenuItem_CameraRotateOrg.Text;

            i1_1.Name = MenuItem_CameraRotateOrg_Init.Name + "2";
            i1_1.ShortcutKeys = MenuItem_CameraRotateOrg_Init.ShortcutKeys;
            i1_1.Size = MenuItem_CameraRotateOrg_Init.Size;
            i1_1.Text = MenuItem_CameraRotateOrg_Init.Text;
            i1_1.Click += new EventHandler( MenuItem_CameraRotateOrg_Init_Click );

            // The separator takes its name from toolStripMenuItem10 and its size from the Init
            // item.
            i2.Name = toolStripMenuItem10.Name + "2";
            i2.Size = MenuItem_CameraRotateOrg_Init.Size;

            i3.Name = MenuItem_CameraRotateOrg_Vertex.Name + "2";
            i3.ShortcutKeys = MenuItem_CameraRotateOrg_Vertex.ShortcutKeys;
            i3.Size = MenuItem_CameraRotateOrg_Vertex.Size;
            i3.Text = MenuItem_CameraRotateOrg_Vertex.Text;
            i3.Click += new EventHandler( MenuItem_CameraRotateOrg_Vertex_Click );

            i4.Name = MenuItem_CameraRotateOrg_Bone + "2";
            i4.ShortcutKeys = MenuItem_CameraRotateOrg_Bone.ShortcutKeys;
            i4.Size = MenuItem_CameraRotateOrg_Bone.Size;
            i4.Text = MenuItem_CameraRotateOrg_Bone.Text;
            i4.Click += new EventHandler( MenuItem_CameraRotateOrg_Bone_Click );

            i5.Name = MenuItem_CameraRotateOrg_Face + "2";
            i5.ShortcutKeys = MenuItem_CameraRotateOrg_Face.ShortcutKeys;
            i5.Size = MenuItem_CameraRotateOrg_Face.Size;
            i5.Text = MenuItem_CameraRotateOrg_Face.Text;
            i5.Click += new EventHandler( MenuItem_CameraRotateOrg_Face_Click );

            return i1;
        }
        //カメラコントローラのメニューを拡張
        void ExpandCameraCtrl() {
            // Adds the built submenu to the context menu of the first camera controller.
            cmCtrl1.ContextCameraMenu.Items.Add( CreateCameraCtrlMenu() );
        }


        //コンテキストメニューをビューの上に移動
        void SetCursorPosOnView( Control ctrl ) {
            // Does nothing unless the window is visible and the move-cursor option is checked. The
            // cursor moves only while the right mouse button is held.
            if( !ctrl.Visible || !MenuItem_MoveCursor.Checked ) return;
            if( (Control.MouseButtons & MouseButtons.Right) == MouseButtons.Right ) {
                // A form's Location is in screen coordinates, so a window at (300, 200) puts the
                // cursor at (320, 210), just inside its top-left corner.
                Cursor.Position = ctrl.Location + new Size( 20, 10 );
            }
        }



        //表示設定の変更
        void Event_SettingView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // The menu check is set before the flag is raised. The flag is raised only around
                // the toolbar update so its handler can ignore the change, and the finally clears
                // it even if something throws.
                MenuItem_Config.Checked = SettingView.Visible;
                m_initFlag = true;
                tbOp1_Setting.Checked = SettingView.Visible;

                SetCursorPosOnView( SettingView );
            }
            catch( System.Exception ) {
            }
            finally {
                m_initFlag = false;
            }
        }
        //物体選択の変更
        void Event_ObjectSelectView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // Same mirroring pattern for the object selection window and the tbOp2_Object
                // button.
                MenuItem_ObjectSelect.Checked = ObjectSelect.Visible;
                m_initFlag = true;
                tbOp2_Object.Checked = ObjectSelect.Visible;

                SetCursorPosOnView( ObjectSelect );
            }
            catch( System.Exception ) {
            }
            finally {
                m_initFlag = false;
            }
        }
        //表示マスクの変更
        void Event_SelectView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // Same pattern for the display mask window and the tbOp3_Mask button.
                MenuItem_VertexShow.Checked = SelectView.Visible;
                m_initFlag = true;
                tbOp3_Mask.Checked = SelectView.Visible;

                SetCursorPosOnView( SelectView );
            }
            catch( System.Exception ) {
            }
            finally {
                m_initFlag = false;
            }
        }
        //頂点編集の変更
        void Event_EditView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // Same pattern for the edit window and the tbOp4_Edit button.
                MenuItem_ObjectEdit.Checked = EditView.Visible;
                m_initFlag = true;
                tbOp4_Edit.Checked = EditView.Visible;

                SetCursorPosOnView( EditView );
            }
            catch( System.Exception ) {
            }
            finally {
                m_initFlag = false;
            }
        }
        //拡張頂点編集の変更
        void Event_EditExtensionView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // Same pattern for the extension edit window and the tbOp9_EditExtension button.
                MenuItem_ExtensionEdit.Checked = EditExtensionView.Visible;
                m_initFlag = true;
                tbOp9_EditExtension.Checked = EditExtensionView.Visible;

                SetCursorPosOnView( EditExtensionView );
            }
            catch( System.Exception ) {
            }
            finally {
                m_initFlag = false;
            }
        }
        //補助情報の変更
        void Event_SubView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // Same pattern for the sub view and the tbOp7_Sub button.
                MenuItem_SubView.Checked = SubView.Visible;
                m_initFlag = true;
                tbOp7_Sub.Checked = SubView.Visible;

                SetCursorPosOnView( SubView );
            }
            catch( System.Exception ) {
            }
            finally {
                m_initFlag = false;
            }
        }
        //個体変形の変更
        void Event_TransView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // Same pattern for the transform view and the tbOp8_Transform button.
                MenuItem_TransformView.Checked = TransView.Visible;
                m_initFlag = true;
                tbOp8_Transform.Checked = TransView.Visible;

                SetCursorPosOnView( TransView );
            }
            catch( System.Exception ) {
            }
            finally {
                m_initFlag = false;
            }
        }
        //モデルガイド表示の変更
        void Event_GuideView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // Same pattern for the guide view and the tbOp6_Guide button.
                MenuItem_VertexGuide.Checked = GuideView.Visible;
                m_initFlag = true;
                tbOp6_Guide.Checked = GuideView.Visible;

                SetCursorPosOnView( GuideView );
            }
            catch( System.Exception ) {
            }
            finally {
                m_initFlag = false;
            }
        }
        //ウエイト割り当ての変更
        void Event_MappingView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // Same pattern for the weight mapping window and the tbOp5_Weight button.
                MenuItem_WeightMapping.Checked = MappingView.Visible;
                m_initFlag = true;
                tbOp5_Weight.Checked = MappingView.Visible;

                SetCursorPosOnView( MappingView );
            }
            catch( System.Exception ) {
            }
            finally {
                m_initFlag = false;
            }
        }
        //プリミティブ描画の変更
        void Event_PrimitiveView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // The material list is refreshed each time the window is shown, so it reflects the
                // current model. This window has no toolbar button, so m_initFlag is not used.
                if( PrimitiveView.Visible ) {
                    PrimitiveView.InitializeMaterialList();
                }
                MenuItem_PrimitiveView.Checked = PrimitiveView.Visible;

                SetCursorPosOnView( PrimitiveView );
            }
            catch( System.Exception ) {
            }
        }
        //アンカー編集ツールの変更
        void Event_SkeletonView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // Only a menu check to mirror here; this window has no toolbar button.
                MenuItem_EditAnchor.Checked = SkeletonView.Visible;

                SetCursorPosOnView( SkeletonView );
            }
            catch( System.Exception ) {
            }
        }
        //UVスキンビューの表示の変更
        void Event_UVSkinView_VisibleChanged( object sender, EventArgs e ) {
            try {
                // The UV skin view mirrors only its menu check and does not move the cursor.
                MenuItem_UVSkinCreate.Checked = UVSkinView.Visible;
            }
            catch( System.Exception ) {
            }
        }
        //サイズ依存する表示項目の再設定
        void Event_ShowStateChanged( object sender, EventArgs e ) {
            try {
                // Rebuilds the settings window's size-dependent items after the edit view's show
                // state changes.
                SettingView.InitializeView();
            }
            catch( System.Exception ) {
            }
        }


        //ビューの読み込み完了
        private void PMXView_Load( object sender, EventArgs e ) {
            try {
                // The form always starts in single-view mode, whatever the split state was at
                // design time.
                ViewSplitter.SplitShow = false;
            }
            catch( System.Exception ) {
            }
        }





        //分割表示の初期化
        void InitializeMultiView() {
            // Binds the split manager to the four picture controls in the same index order as
            // PmxDraw.
            ViewSplitter = new SplitViewManager( this, new Control[] { pict1, pict2, pict3, pict4 } );
            ViewSplitter.ClientRectangle += delegate() {
                // The view area sits below the visible menu and operation toolbar and above
                // vtCtrl. For a 800x600 client with a 24-pixel menu, a 25-pixel toolbar and a
                // 40-pixel vtCtrl, the result is Rectangle(0, 49, 800, 511).
                int minus = 0;
                int height = ClientSize.Height;
                try {
                    if( menuStrip1.Visible ) minus += menuStrip1.Size.Height;
                    if( tsOperate.Visible ) minus += tsOperate.Size.Height;
                    if( vtCtrl.Visible ) height -= vtCtrl.Size.Height;
                }
                catch( Exception ) { }
                return new Rectangle( 0, minus, ClientSize.Width, height - minus );
            };
            ViewSplitter.SplitShowChanging += delegate( object sender, EventArgs e ) {
                try {
                    // Cameras 1 to 3 are enabled only in split mode. Their swap chains sit at
                    // index i-1, while view 0 always stays on. Rendering is paused until
                    // SplitShowChanged turns it back on.
                    for( int i = 1; i < PmxDraw.CameraPara.Length; i++ ) {
                        var enable = ViewSplitter.IsSplit;
                        PmxDraw.CameraPara[i].Enable = enable; //ビューを有効化
                        PmxDraw.Manager.SwapChains[i - 1].Enable = enable;         //スワップチェーンを有効化
                    }
                    PmxDraw.Manager.EnableRender = false;
                }
                catch( Exception ) { }
            };
            ViewSplitter.SplitShowChanged += delegate( object sender, EventArgs e ) {
                try {
                    //分割見表示の補正
                    MenuItem_MultiView.Checked = ViewSplitter.IsSplit;
                    RefferToolState();
                    UpdateCameraIconState();
                    PmxDraw.Manager.OnResizeEvent();
                    PmxDraw.Manager.EnableRender = true;
                    // When at most one render target is enabled, MultiRenderTarget is reset to -1.
                    if( PmxDraw.Manager.EnableRenderCount <= 1 ) {
                        PmxDraw.Manager.MultiRenderTarget = -1;
                    }
                    PmxDraw.UpdateDraw();
                }
                catch( Exception ) { }
            };
            ViewSplitter.Resized += delegate( object sender, EventArgs e ) {
                try {
                    // A resize of the split area resizes the device and redraws, then applies the
                    // same rule for the render target.
                    PmxDraw.Manager.OnResizeEvent();
                    PmxDraw.UpdateDraw();
                    if( PmxDraw.Manager.EnableRenderCount <= 1 ) {
                        PmxDraw.Manager.MultiRenderTarget = -1;
                    }
                }
                catch( Exception ) { }
            };
        }
        
        
        //カメラコントローラの表示切り替え
        void UpdateCameraIconState() {
            // Each camera controller is shown only while its view is visible, so hidden split
            // views also hide their controllers.
            cmCtrl1.Visible = pict1.Visible;
            cmCtrl2.Visible = pict2.Visible;
            cmCtrl3.Visible = pict3.Visible;
            cmCtrl4.Visible = pict4.Visible;
        }


        void Event_MaterialChanged( object sender, EventArgs e ) {
            // Re-raises the selector's event with this form as the sender; nothing happens when no
            // handler is attached.
            if( MaterialChanged != null )
                MaterialChanged( this, EventArgs.Empty );
        }


        //強制的に再読込
        private void MenuItem_Update_Click( object sender, EventArgs e ) {
            try {
                // The texture cache is cleared first, so the model update that follows reloads
                // textures from their files. The sub view and the transform view are then
                // refreshed from the reloaded model.
                PmxDraw.Manager.TextureManager.Clear();
                PmxDraw.UpdateModel();
                SubView.UpdateModelWithTex();
                TransView.UpdateModel();
            }
            catch( System.Exception ) {
            }
        }
        
        //表示の設定
        void MenuItem_Config_Click( object sender, EventArgs e ) {
            try {
                // Only Visible is toggled here; Event_SettingView_VisibleChanged then updates the
                // menu check and the toolbar button.
                SettingView.Visible = !SettingView.Visible;
            }
            catch( System.Exception ) {
            }
        }
        //物体選択
        void MenuItem_ObjectSelect_Click( object sender, EventArgs e ) {
            try {
                // Toggles the object selection window; its VisibleChanged handler mirrors the
                // state.
                ObjectSelect.Visible = !ObjectSelect.Visible;
            }
            catch( System.Exception ) {
            }
        }
        //表示マスク
        void MenuItem_VertexShow_Click( object sender, EventArgs e ) {
            try {
                // Toggles the display mask window; its VisibleChanged handler mirrors the state.
                SelectView.Visible = !SelectView.Visible;
            }
            catch( System.Exception ) { }
        }
        //頂点編集
        void MenuItem_ObjectEdit_Click( object sender, EventArgs e ) {
            try {
                // Toggles the edit window; its VisibleChanged handler mirrors the state.
                EditView.Visible = !EditView.Visible;
            }
            catch( System.Exception ) { }
        }
        //拡張頂点編集
        void MenuItem_ExtensionEdit_Click( object sender, EventArgs e ) {
            try {
                // Toggles the extension edit window; its VisibleChanged handler mirrors the state.
                EditExtensionView.Visible = !EditExtensionView.Visible;
            }
            catch( System.Exception ) { }
        }
        //補助情報
        void MenuItem_SubView_Click( object sender, EventArgs e ) {
            try {
                // Toggles the sub view; its VisibleChanged handler mirrors the state.
                SubView.Visible = !SubView.Visible;
            }
            catch( System.Exception ) { }
        }
        //変更モデル
        void MenuItem_TransformView_Click( object sender, EventArgs e ) {
            try {
                // Toggles the transform view; its VisibleChanged handler mirrors the state.
                TransView.Visible = !TransView.Visible;
            }
            catch( System.Exception ) { }
        }
        //頂点ガイド
        void MenuItem_VertexGuide_Click( object sender, EventArgs e ) {
            try {
                // Toggles the guide view; its VisibleChanged handler mirrors the state.
                GuideView.Visible = !GuideView.Visible;
            }
            catch( System.Exception ) { }
        }
        //ウエイト割り当て
        void MenuItem_WeightMapping_Click( object sender, EventArgs e ) {
            try {
                // Toggles the weight mapping window; its VisibleChanged handler mirrors the state.
                MappingView.Visible = !MappingView.Visible;
            }
            catch( System.Exception ) { }
        }

        //プリミティブ描画
        void MenuItem_PrimitiveView_Click( object sender, EventArgs e ) {
            try {
                // Showing the window also triggers a refresh of its material list in
                // Event_PrimitiveView_VisibleChanged.
                PrimitiveView.Visible = !PrimitiveView.Visible;
            }
            catch( System.Exception ) { }
        }

        //アンカー編集開く
        private void MenuItem_EditAnchor_Click( object sender, EventArgs e ) {
            try {
                // Toggles the anchor editing window; only its menu check is mirrored.
                SkeletonView.Visible = !SkeletonView.Visible;
            }
            catch( Exception ) { }
        }
        //UVスキンビュー開く
        private void MenuItem_UVSkinCreate_Click(object sender, EventArgs e) {
            try {
                // Toggles the UV skin window; only its menu check is mirrored.
                UVSkinView.Visible = !UVSkinView.Visible;
            }
            catch( Exception ) { }
        }
    }
}
