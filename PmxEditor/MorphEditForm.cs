/*
 * Windows Forms dialog that builds or edits one vertex or UV morph of a PMX model by reshaping a
 * copy of the model and taking the difference from the original. Initialize sets up three models.
 * The caller's model (m_pmx) receives the finished morph. An edit copy is shown in the left view
 * and reshaped with the selector, edit and guide windows. A check copy in the right view previews
 * the result. UpdateMorphState collects the per-vertex differences above a limit into m_vmList or
 * m_uvList and masks the right view to those vertices, and DrawMoprhValue replays them at a chosen
 * weight onto the check copy. CreateMorph, or a drop of model files, recomputes the differences
 * and inserts or replaces morphs in m_pmx and its expression node, with an undo manager tracking
 * the edit copy and m_initFlag keeping toolbar, menu checks and helper windows in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using SlimDX;

using SDXLib;
using PmxLib;

using PmxEditor.Tool;

using PmxViewForm;

namespace PmxEditor
{
    /// <summary>
    /// 表情変換編集
    /// </summary>
    internal class MorphEditForm : Form
    {
        /// <summary>
        /// 表情変換の種類
        /// </summary>
        public enum EditMorphKind
        {
            /// <summary>
            /// The numeric values matter: UpdateMorphState takes the UV channel as the value minus
            /// one, so UV (1) becomes channel 0 and UVA1 to UVA4 (2 to 5) become channels 1 to 4,
            /// while Vertex (0) goes down the position branch instead.
            /// </summary>
            Vertex = 0,     // 頂点
            UV = 1,         // UV
            UVA1 = 2,       // 追加UV1
            UVA2 = 3,       // 追加UV2
            UVA3 = 4,       // 追加UV3
            UVA4 = 5,       // 追加UV4
        }

        /// <summary>
        /// 追加する時, 値リセットファンクションをセットしている
        /// </summary>
        public event EventHandler ContinueCreate;

        #region プロパティ
        /// <summary>
        /// PmxEditorのモデル
        /// </summary>
        private PmxS m_pmx;

        /// <summary>
        /// 編集対象のモデル
        /// </summary>
        private PmxS m_editPmx;

        /// <summary>
        /// チェック用モデル
        /// </summary>
        private PmxS m_checkPmx;

        /// <summary>
        /// 編集対象の表情
        /// </summary>
        public EditMorphKind MorphKind { get; private set; }

        /// <summary>
        /// 前回制限値
        /// </summary>
        public float LimitValue { get; set; }

        /// <summary>
        /// 追加表示バーの表示状態
        /// </summary>
        public bool OptionVisible
        {
            get { return vtCtrl.Visible; }
            // Setting shows or hides the view tool control and the operation toolbar together and
            // keeps the menu check in step; the getter reads only vtCtrl, so the three agree only
            // while they are changed through this setter.
            set
            {
                vtCtrl.Visible = value;
                tsOperate.Visible = value;
                MenuItem_OptionVisible.Checked = value;
            }
        }
        #endregion

        /// <summary>
        /// 保存path
        /// </summary>
        private string m_savePath = "";

        #region Undo関係
        /// <summary>

        /// Undoマネージャ
        /// </summary>
        private LegacyUndoManager m_undoManager;

        /// <summary>
        /// 最大Undo保管数
        /// </summary>
        private int m_undoMax = 512;

        /// <summary>
        /// Undo早送り過去数
        /// </summary>
        private int m_undoCutDown = 256;
        #endregion

        #region 表情変換生成関連
        /// <summary>
        /// Control
        /// </summary>
        private MorphEditControl m_control;
        /// <summary>
        /// 元の表情インデックス
        /// </summary>
        private int m_morphIndex = -1;

        /// <summary>
        /// 表情変換のための頂点リスト
        /// </summary>
        private PmxVertexMorph[] m_vmList = new PmxVertexMorph[0];
        /// <summary>
        /// 表情変換のためのUVリスト
        /// </summary>
        private PmxUVMorph[] m_uvList = new PmxUVMorph[0];
        #endregion

        #region フォームと表示領域
        /// <summary>
        /// 編集用描画
        /// </summary>
        private PMXDraw m_pmxDrawEdit;
        /// <summary>
        /// チェック用描画
        /// </summary>
        private PMXDraw m_pmxDrawCheck;

        /// <summary>
        /// 表示設定(左)
        /// </summary>
        private PmxViewSetting m_settingViewL;
        /// <summary>
        /// 表示設定(右)
        /// </summary>
        private PmxViewSetting m_settingViewR;
        /// <summary>
        /// 頂点選択
        /// </summary>
        private PmxViewSelector m_selectView;
        /// <summary>
        /// 頂点編集
        /// </summary>
        private PmxViewEdit m_editView;
        /// <summary>
        /// 副画面
        /// </summary>
        private PmxViewForm.PmxSubView m_subView;
        /// <summary>
        /// 頂点ガイド
        /// </summary>
        private PmxViewGuide m_guideView;

        /// <summary>
        /// 初期化中フラグ
        /// </summary>
        private bool m_initFlag;

        /// <summary>
        /// ペリフェラル管理用
        /// </summary>
        public PmxViewObjectSelect ObjectSelect { get; private set; }
        #endregion
        /// <summary>
        /// Builds both drawers and their helper windows in a fixed order. Each left-side helper is
        /// bound to the left drawer with Initialize before that drawer's device is created, and
        /// InitializeView is called only after InitializeDevice; the right drawer follows the same
        /// order with just a settings window. Saved view settings are loaded near the end, and
        /// RefferToolState then copies the drawer state into the toolbar before the toolbar
        /// handlers are attached.
        /// </summary>
        public MorphEditForm()
        {
            InitializeComponent();

            //----View: 視点設定
            m_pmxDrawEdit = new PMXDraw(this, this.pict1);
            m_pmxDrawEdit.EnableSelectObject = true;    // 物体選択はする
            m_pmxDrawEdit.EnableHandleEdit = true;      // ハンドル処理有効

            m_settingViewL = new PmxViewSetting();
            m_settingViewL.Owner = this;
            // Left and right settings use different default file names, so LoadDefaultSetting
            // later reads a separate saved layout for each view.
            m_settingViewL.ViewSetting_DefaultFileName = "_MorphEditL.vdt";
            m_settingViewL.Initialize(m_pmxDrawEdit);
            m_settingViewL.VisibleChanged += Event_SettingView_VisibleChanged;
            // Only the left settings window is linked to vtCtrl, the bottom view tool bar; the
            // right view has no such link.
            m_settingViewL.SetViewToolControl(this.vtCtrl);
            
            // ObjectSelect is bound to the left drawer but with its object selection turned off;
            // its window is still shown and hidden through the View menu and the tbOp2_Object
            // button.
            ObjectSelect = new PmxViewObjectSelect();
            ObjectSelect.Owner = this;
            ObjectSelect.Initialize(m_pmxDrawEdit);
            ObjectSelect.EnableObjectSelect = false;    // 物体選択はできない
            ObjectSelect.VisibleChanged += Event_ObjectSelect_VisibleChanged;




            //----View: 頂点選択設定
            m_selectView = new PmxViewSelector();
            // The vertex selector works on the left drawer only; Initialize later sets its show
            // state to the edited morph, and MenuItem_ShowAllVertex resets it.
            m_selectView.Owner = this;
            m_selectView.Initialize(m_pmxDrawEdit);
            m_selectView.EnableMaterial = false;
            m_selectView.VisibleChanged += Event_SelectView_VisibleChanged;


            //----View: 頂点編集
            m_editView = new PmxViewEdit();
            // The edit window receives the undo manager later in SetUndoManager, and the Undo and
            // Redo menu items go through it rather than through the manager directly.
            m_editView.Owner = this;
            m_editView.Initialize(m_pmxDrawEdit);
            m_editView.VisibleChanged += Event_EditView_VisibleChanged;
            // A show-state change reported by the edit window re-runs InitializeView on the left
            // settings window through Event_ShowStateChanged.
            m_editView.ShowStateChanged += Event_ShowStateChanged;

            //----View: 頂点ガイド
            m_guideView = new PmxViewGuide();
            m_guideView.Owner = this;
            m_guideView.Initialize(m_pmxDrawEdit);
            m_guideView.VisibleChanged += Event_GuideView_VisibleChanged;

            // The device is created only after every left-side helper has been bound to this
            // drawer.
            m_pmxDrawEdit.InitializeDevice();

            m_settingViewL.InitializeView();

            // ボーンガイドの描画をオフ
            m_pmxDrawEdit.Option_Bone.Enable = false;
            // Bone guides and selected-face highlighting are switched off here and again for the
            // right view below.
            m_pmxDrawEdit.Option_SelectedFace.Enable = false; // 選択面表示オフ

            //----表示設定2
            m_pmxDrawCheck = new PMXDraw(this, this.pict2);
            // The right drawer shows the check copy; it has a settings window of its own but no
            // selector, edit or guide window, so a double-click on pict2 can only toggle this
            // settings window.
            m_settingViewR = new PmxViewSetting();
            m_settingViewR.Owner = this;
            m_settingViewR.ViewSetting_DefaultFileName = "_MorphEditR.vdt";
            m_settingViewR.Initialize(m_pmxDrawCheck);
            m_settingViewR.VisibleChanged +=Event_SettingView2_VisibleChanged;

            m_pmxDrawCheck.InitializeDevice();

            m_settingViewR.InitializeView();

            // ボーンガイドの描画をオフ
            m_pmxDrawCheck.Option_Bone.Enable = false;
            m_pmxDrawCheck.Option_SelectedFace.Enable = false; // 選択面表示オフ
            
            //----副画面
            m_subView = new PmxViewForm.PmxSubView();
            // The sub view is attached to the left (edit) drawer, not to the check drawer.
            m_subView.SetParent(this, m_pmxDrawEdit, null);
            m_subView.VisibleChanged +=Event_VisibleChanged;
            
            m_control = new MorphEditControl();
            m_control.SetParentForm(this);
            // m_control supplies the limit, morph name, panel category and difference-count text
            // used throughout this form; it copies this form's TopMost each time its visibility
            // changes, and its visibility follows this form through MoprhEditForm_VisibleChanged.
            m_control.VisibleChanged += delegate { m_control.TopMost = this.TopMost; };
            

            // Setting the check raises MenuItem_CCSync_CheckedChanged, which calls
            // SyncCameraControl(true), so the two cameras start out linked.
            MenuItem_CCSync.Checked = true;

            // The drag handlers are always attached, but Initialize sets AllowDrop only for a new
            // morph, so drops are accepted only in that mode.
            this.DragEnter += Event_DragEnter;
            this.DragDrop += Event_DragDrop;


            //---カメラコントロールにイベント設定
            cmCtrl1.SetPmxDraw(m_pmxDrawEdit);
            cmCtrl2.SetPmxDraw(m_pmxDrawCheck);
            ExpandCameraCtrl();

            tbOpC1_Handle.Image = global::PmxEditorLib.Properties.Resources.ic14_handle;

            // ビューのコントロール
            m_pmxDrawEdit.SelectModeChanged += Event_SelectChanged;
            // All four left-drawer state events lead to RefferToolState, so the toolbar follows
            // the drawer whether a change comes from the toolbar, a shortcut key or the drawer
            // itself.
            m_pmxDrawEdit.EnableSelectChanged += Event_SelectChanged;
            m_pmxDrawEdit.OperateModeChanged += Event_SelectChanged;
            m_pmxDrawEdit.EnableHandleEditChanged += Event_SelectChanged;

            // 表示状態を読み出し
            m_settingViewL.LoadDefaultSetting();
            m_settingViewR.LoadDefaultSetting();

            // Runs before the CheckedChanged and Click handlers below are attached, so filling the
            // toolbar from the drawer cannot write anything back into the drawer.
            RefferToolState();
            //----イベント
            tbObj1_Vertex.CheckedChanged += Event_tbObj_CheckedChanged;
            tbObj2_Face.CheckedChanged += Event_tbObj_CheckedChanged;

            // 範囲
            tbRegion0_Point.Click += Event_tbRegion_Click;
            // Region buttons are wired to Click rather than CheckedChanged because they do not
            // check on click; Event_tbRegion_Click sets their checks itself to keep one lit.
            tbRegion1_Box.Click += Event_tbRegion_Click;
            tbRegion2_Arc.Click += Event_tbRegion_Click;
            tbRegion3_Face.Click += Event_tbRegion_Click;
            tbRegion4_Phi.Click += Event_tbRegion_Click;
            tbRegion5_Free.Click += Event_tbRegion_Click;

            // 操作
            tbOp1_Setting.CheckedChanged += Event_tbOp_CheckedChanged;
            // Each operation button shows or hides one helper window; that window's VisibleChanged
            // handler sets the button back under m_initFlag, so a window closed some other way
            // also clears its button.
            tbOp2_Object.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp3_Mask.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp4_Edit.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp6_Guide.CheckedChanged += Event_tbOp_CheckedChanged;
            tbOp7_Sub.CheckedChanged += Event_tbOp_CheckedChanged;
            // コントロール
            tbOpC1_Handle.CheckedChanged += delegate
            {
                // Ignored during programmatic updates (m_initFlag). Turning the button on calls
                // ShowHandle(false), turning it off calls HideHandle(true), and the left view is
                // then redrawn; the H key reaches this code by flipping the button's Checked.
                try
                {
                    if (m_initFlag)
                        return;
                    m_pmxDrawEdit.EnableHandleEdit = tbOpC1_Handle.Checked;
                    if (m_pmxDrawEdit.EnableHandleEdit)
                        m_pmxDrawEdit.ShowHandle(false);
                    else
                        m_pmxDrawEdit.HideHandle(true);
                    m_pmxDrawEdit.UpdateDraw();
                }
                catch (Exception)
                {
                }
            };



        } // FormMorphEdit



        /// <summary>
        /// 状態をシフト
        /// </summary>
        private void Event_SelectChanged(object sender, EventArgs e)
        {
            // Subscribed to the select-mode, select-enable, operate-mode and handle-enable events
            // of the left drawer; it only refreshes the toolbar.
            RefferToolState();
        }
        /// <summary>
        /// 相機コントロールのメニュー拡張
        /// </summary>
        private void ExpandCameraCtrl()
        {
            // サブメニュー
            var topRot = new ToolStripMenuItem();
            // Builds a rotation-centre submenu for the left camera control's context menu, with
            // Init and Vertex entries wired to the same handlers as the View menu items of the
            // same name; no Bone entry is built here. These are new item objects, separate from
            // the designer's View menu items.
            var initRot = new ToolStripMenuItem();
            var sepRot = new ToolStripSeparator();
            var vertexRot = new ToolStripMenuItem();

            topRot.DropDownItems.AddRange(new ToolStripItem[]{ initRot,sepRot,vertexRot});

            topRot.Name = "MenuItem_CameraRotateOrg";
            topRot.Size = new System.Drawing.Size(253, 22);
            topRot.Text = "视点旋转中心(&C)";

            initRot.Name = "MenuItem_CameraRotateOrg_Init";
            initRot.ShortcutKeys = (((Keys.LButton | Keys.ShiftKey) 
            | Keys.Space) | Keys.Control);
            initRot.Size = new System.Drawing.Size(200, 22);
            initRot.Text = "初始化(&I)";
            initRot.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Init_Click);

            sepRot.Name = "toolStripMenuItem10";
            sepRot.Size = new System.Drawing.Size(197, 6);

            vertexRot.Name = "MenuItem_CameraRotateOrg_Vertex";
            vertexRot.ShortcutKeys = (((Keys.RButton | Keys.ShiftKey) 
            | Keys.Space) | Keys.Control);
            vertexRot.Size = new System.Drawing.Size(200, 22);
            vertexRot.Text = "选择顶点(&V)";
            vertexRot.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Vertex_Click);

            //--- 追加
            this.cmCtrl1.ContextCameraMenu.Items.Add(topRot);
        }

        #region 相機同期
        /// <summary>
        /// カメラコントロールの同期のフラグ
        /// </summary>
        private bool m_ccSyncFlag;

        /// <summary>
        /// カメラコントロールの同期の設定
        /// </summary>
        private void SyncCameraControl(bool flag)
        {
            // Links or unlinks the two camera controls. m_ccSyncFlag makes a repeated call with
            // the same flag do nothing, so handlers are never attached twice. Enabling first runs
            // both register handlers directly, then subscribes them to each drawer's
            // RegisteredEvent and UnRegisteredEvent, so the cross links are rebuilt whenever a
            // drawer re-registers its own events; disabling undoes the same steps in the same
            // order.
            if (flag)
            {
                if (!m_ccSyncFlag)
                {
                    // 相互にイベント登録
                    Event_RegistedEvent(this, EventArgs.Empty);
                    Event_RegistedEvent2(this, EventArgs.Empty);

                    m_pmxDrawEdit.RegisteredEvent += Event_RegistedEvent;
                    m_pmxDrawEdit.UnRegisteredEvent += Event_UnRegistedEvent;
                    m_pmxDrawCheck.RegisteredEvent += Event_RegistedEvent2;
                    m_pmxDrawCheck.UnRegisteredEvent += Event_UnRegistedEvent2;

                    // While linked, both WheelAreaFlag values are kept false; every register
                    // handler sets false and every unregister handler sets true again.
                    m_pmxDrawEdit.CC.WheelAreaFlag = false;     // ホイール処理の初期化
                    m_pmxDrawCheck.CC.WheelAreaFlag = false;
                    m_ccSyncFlag = true;
                }
            }
            else
            {
                if (m_ccSyncFlag)
                {
                    // The cross links are taken down first, then the drawer subscriptions that
                    // would rebuild them are removed.
                    Event_UnRegistedEvent(this, EventArgs.Empty);
                    Event_UnRegistedEvent2(this, EventArgs.Empty);

                    m_pmxDrawEdit.RegisteredEvent -= Event_RegistedEvent;
                    m_pmxDrawEdit.UnRegisteredEvent -= Event_UnRegistedEvent;
                    m_pmxDrawCheck.RegisteredEvent -= Event_RegistedEvent2;
                    m_pmxDrawCheck.UnRegisteredEvent -= Event_UnRegistedEvent2;

                    m_pmxDrawEdit.CC.WheelAreaFlag = true;      // ホイール処理の初期化
                    m_pmxDrawCheck.CC.WheelAreaFlag = true;
                    m_ccSyncFlag = false;
                }
            }
        }
        private void Event_RegistedEvent(object sender, EventArgs e)
        {
            // Registers the left drawer's camera control on pict2 as well (the first argument is
            // passed as null), so input on the right picture also reaches the left camera;
            // Event_RegistedEvent2 does the reverse for the right camera.
            m_pmxDrawEdit.CC.RegisterBaseControlEvent(null, pict2);
            m_pmxDrawEdit.CC.WheelAreaFlag = false;     // ホイール処理の初期化
        }
        private void Event_UnRegistedEvent(object sender, EventArgs e)
        {
            // Removes the pict2 registration from the left camera and restores WheelAreaFlag to
            // true, the value it has while the cameras are unlinked.
            m_pmxDrawEdit.CC.UnregisterBaseControlEvent(pict2);
            m_pmxDrawEdit.CC.WheelAreaFlag = true;      // ホイール処理の初期化
        }
        private void Event_RegistedEvent2(object sender, EventArgs e)
        {
            // Mirror of Event_RegistedEvent: the right drawer's camera control is registered on
            // pict1.
            m_pmxDrawCheck.CC.RegisterBaseControlEvent(null, pict1);
            m_pmxDrawCheck.CC.WheelAreaFlag = false;     // ホイール処理の初期化
        }
        private void Event_UnRegistedEvent2(object sender, EventArgs e)
        {
            // Mirror of Event_UnRegistedEvent for the right drawer's registration on pict1.
            m_pmxDrawCheck.CC.UnregisterBaseControlEvent(pict1);
            m_pmxDrawCheck.CC.WheelAreaFlag = true;      // ホイール処理の初期化
        }
        #endregion 相機同期

        #region 表示設定
        /// <summary>
        /// サブビューに移動させる
        /// </summary>
        private void SetCursorPosOnView(Control ctrl)
        {
            // クリックが基本
            if (!ctrl.Visible)
                return;
            // The cursor jumps only when the window is visible, the View menu option
            // MenuItem_MoveCursor is checked, and the right mouse button is held at the moment the
            // window appears; the target point is the window's location plus 20 pixels across and
            // 10 down.
            if (!MenuItem_MoveCursor.Checked)
                return;
            if ((Control.MouseButtons & MouseButtons.Right)==MouseButtons.Right)
            {
                Cursor.Position = ctrl.Location + new Size(20, 10);
            }
        }

        /// <summary>
        /// 設定表示
        /// </summary>
        private void Event_SettingView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // Each visibility handler copies this form's TopMost to its window, updates the
                // menu check, and sets the toolbar button with m_initFlag raised so
                // Event_tbOp_CheckedChanged does not set Visible again; the finally block lowers
                // the flag even when an exception was swallowed.
                m_settingViewL.TopMost = this.TopMost;
                MenuItem_Config.Checked = m_settingViewL.Visible;

                // ツールのステータス更新
                m_initFlag = true;
                tbOp1_Setting.Checked = m_settingViewL.Visible;

                SetCursorPosOnView(m_settingViewL);
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }
        /// <summary>
        /// 設定表示
        /// </summary>
        private void Event_SettingView2_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // The right settings window has a menu item but no toolbar button, so this handler
                // leaves m_initFlag alone.
                m_settingViewR.TopMost = this.TopMost;
                MenuItem_ConfigR.Checked = m_settingViewR.Visible;

                SetCursorPosOnView(m_settingViewR);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// オブジェクト表示
        /// </summary>
        private void Event_ObjectSelect_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                ObjectSelect.TopMost = this.TopMost;
                // Same pattern as the left settings window, paired with MenuItem_ObjectSelect and
                // tbOp2_Object.
                MenuItem_ObjectSelect.Checked = ObjectSelect.Visible;

                m_initFlag = true;
                tbOp2_Object.Checked = ObjectSelect.Visible;

                SetCursorPosOnView(ObjectSelect);
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }
        /// <summary>
        /// 頂点表示
        /// </summary>
        private void Event_SelectView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                m_selectView.TopMost = this.TopMost;
                // Same pattern for the vertex selector, paired with MenuItem_VertexShow (F3) and
                // tbOp3_Mask.
                MenuItem_VertexShow.Checked = m_selectView.Visible;

                m_initFlag = true;
                tbOp3_Mask.Checked = m_selectView.Visible;

                SetCursorPosOnView(m_selectView);
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }
        /// <summary>
        /// 頂点編集
        /// </summary>
        private void Event_EditView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                m_editView.TopMost = this.TopMost;
                // Same pattern for the edit window, paired with MenuItem_VertexEdit (F4) and
                // tbOp4_Edit.
                MenuItem_VertexEdit.Checked = m_editView.Visible;

                m_initFlag = true;
                tbOp4_Edit.Checked = m_editView.Visible;

                SetCursorPosOnView(m_editView);
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }
        /// <summary>
        /// 副画面
        /// </summary>
        private void Event_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                m_subView.TopMost = this.TopMost;
                // Same pattern for the sub view, paired with MenuItem_SubView (F8) and tbOp7_Sub.
                MenuItem_SubView.Checked = m_subView.Visible;
                
                m_initFlag = true;
                tbOp7_Sub.Checked = m_subView.Visible;
                SetCursorPosOnView(m_subView);
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }
        /// <summary>
        /// 頂点ガイド
        /// </summary>
        private void Event_GuideView_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                m_guideView.TopMost = this.TopMost;
                // Same pattern for the guide window, paired with MenuItem_VertexGuide (F7) and
                // tbOp6_Guide.
                MenuItem_VertexGuide.Checked = m_guideView.Visible;

                m_initFlag = true;
                tbOp6_Guide.Checked = m_guideView.Visible;

                SetCursorPosOnView(m_guideView);
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }
        /// <summary>
        /// 頂点表示
        /// </summary>
        private void Event_ShowStateChanged(object sender, EventArgs e)
        {
            // Re-runs InitializeView on the left settings window after the edit window changes the
            // show state, so that window shows the drawer's current settings.
            m_settingViewL.InitializeView();
        }
        #endregion 表示設定

        #region 初期化処理
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="pmx"></param>
        /// <param name="ix"></param>
        public void Initialize(PmxS pmx, int ix)
        {
            // Must be called before the form is used; it sets up the three models, the undo
            // manager and the first difference count. A negative ix means a new morph: the edit
            // copy starts as an exact copy of m_pmx and drops are allowed. A non-negative ix edits
            // that morph: the copy is first passed to CE.UpdateVertex_MorphState with that index
            // and weight 1.0, MorphKind is taken from the morph, and drops are refused.
            m_pmx = pmx;

            m_morphIndex = ix;


            // m_control receives the same model and index before any model copy is made.
            m_control.Initialize(pmx, ix);

            if (ix < 0)
            {
                // MorphKind is not set in this branch, so it keeps its current value: Vertex
                // unless SetMorphKind was called earlier.
                m_editPmx = new PmxS(m_pmx);
                m_pmxDrawEdit.FirstOpenFlag = true;
                m_pmxDrawEdit.SetPMX(m_editPmx, null);
                this.AllowDrop = true;
                this.Text = "表情变换编辑 - 新建追加";
            }
            else
            {
                // 表情対象のマスクとして編集用Pmxを作る
                m_editPmx = new PmxS(m_pmx);
                // The weight 1.0 is applied to the edit copy only; m_pmx stays as it was, so later
                // differences are taken between the untouched base and this copy.
                CE.UpdateVertex_MorphState(m_editPmx, ix, 1.0f, true);      // 初期値を更新

                // A null result leaves MorphKind unchanged. Vertex and any offset kind without a
                // case in the switch map to EditMorphKind.Vertex.
                var mp = PmxLib.CP.SafeGet(m_pmx.MorphList, ix);
                if (mp != null)
                {
                    EditMorphKind kind = EditMorphKind.Vertex;

                    // 表情の種類を選択する
                    switch (mp.Kind)
                    {
                        case PmxMorph.OffsetKind.UV:
                            kind = EditMorphKind.UV;
                            break;
                        case PmxMorph.OffsetKind.UVA1:
                            kind = EditMorphKind.UVA1;
                            break;
                        case PmxMorph.OffsetKind.UVA2:
                            kind = EditMorphKind.UVA2;
                            break;
                        case PmxMorph.OffsetKind.UVA3:
                            kind = EditMorphKind.UVA3;
                            break;
                        case PmxMorph.OffsetKind.UVA4:
                            kind = EditMorphKind.UVA4;
                            break;
                    }
                    MorphKind = kind;
                }

                m_pmxDrawEdit.FirstOpenFlag = true;
                m_pmxDrawEdit.SetPMX(m_editPmx, null);

                // 編集状態
                m_selectView.SetShowState(PmxViewSelector.VertexShowType.Morph, new int[] { ix }, true);

                this.AllowDrop = false;
                this.Text = "表情变换编辑 - 编辑";
            }

            // The check copy is a separate object from both m_pmx and m_editPmx, so the preview
            // written by DrawMoprhValue lands in neither of them.
            m_checkPmx = new PmxS(m_pmx);
            m_pmxDrawCheck.SetPMX(m_checkPmx, null);
            

            // Undoの初期化
            m_undoManager = new LegacyUndoManager(m_editPmx);
            // The manager tracks the edit copy; MaxUndoSize is set to 512 and CutDownSize to 256
            // from the fields above.
            m_undoManager.MaxUndoSize = m_undoMax;
            m_undoManager.CutDownSize = m_undoCutDown;
            SetUndoManager(m_undoManager);


            // 初期表情値で表情値を更新(する必要もない)
            int diff = this.UpdateMorphState(m_control.LimitValue);
            m_control.DiffVertexCountText = diff.ToString();
        }

        /// <summary>
        /// Undoマネージャをセットする
        /// </summary>
        /// <param name="manager"></param>
        public void SetUndoManager(LegacyUndoManager manager)
        {
            // Attaches this form to the manager's undo, redo and change events, refreshes the Undo
            // and Redo menu state at once, then hands the same manager to the left drawer, the
            // edit window and the selector so all their edits go into one history.
            m_undoManager = manager;

            // イベント
            m_undoManager.UndoProc += Event_UndoProc;
            // Undo and redo both end in Event_UndoProc.
            m_undoManager.RedoProc += Event_UndoProc;
            // Removing a handler that is not attached does nothing in C#, so each -= before the +=
            // keeps the menu-state handlers to one subscription per manager.
            try { m_undoManager.UndoChanged -= Event_UndoChanged; } catch { }
            m_undoManager.UndoChanged += Event_UndoChanged;
            try { m_undoManager.RedoChanged -= Event_RedoChanged; } catch { }
            m_undoManager.RedoChanged += Event_RedoChanged;

            Event_UndoChanged(this, EventArgs.Empty);
            Event_RedoChanged(this, EventArgs.Empty);

            // 設定の共有
            m_pmxDrawEdit.UndoManager = m_undoManager;
            m_editView.SetUndoManager(m_undoManager);
            m_selectView.SetUndoManager(m_undoManager);
        }

        /// <summary>
        /// Undo手続き
        /// </summary>
        private void Event_UndoProc(object sender, LegacyUndoEventArgs e)
        {
            // Only vertex data is refreshed after undo or redo, and only in the left view; the
            // difference lists and the right view change the next time UpdateMorphState or
            // DrawMoprhValue runs.
            m_pmxDrawEdit.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Vertex = true });
        }
        /// <summary>
        /// Undo状態変更
        /// </summary>
        private void Event_UndoChanged(object sender, EventArgs e)
        {
            // The menu item is enabled only while the manager has something to undo;
            // Event_RedoChanged does the same for redo.
            MenuItem_Undo.Enabled = (m_undoManager.UndoCount > 0);
        }
        /// <summary>
        /// Redo状態変更
        /// </summary>
        private void Event_RedoChanged(object sender, EventArgs e)
        {
            MenuItem_Redo.Enabled = (m_undoManager.RedoCount > 0);
        }
        #endregion

        #region ファイル操作
        /// <summary>
        /// 開く
        /// </summary>
        private void MenuItem_Open_Click(object sender, EventArgs e)
        {
            // Replaces the contents of the edit copy with another model file, leaving m_pmx and
            // the check copy as they are. A .pmx is read directly and a .pmd is read and converted
            // to PMX; any other extension, or a read that throws, leaves loaded false and changes
            // nothing.
            using (OpenFileDialog form = new OpenFileDialog())
            {
                // The dialog starts on the edit copy's current file when it has a non-empty path.
                if (m_editPmx.FilePath != null && m_editPmx.FilePath != "")
                {
                    form.FileName = m_editPmx.FilePath;
                }
                form.Filter = "PMX／PMD (*.pmx;*.pmd)|*.pmx;*.pmd|所有文件 (*.*)|*.*";

                if (form.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // 開く
                    string path = form.FileName;
                    PmxS pmx = null;
                    bool loaded = false;

                    // Pmxを読み込み
                    if (CExt.IsPmxPath(path))
                    {
                        try
                        {
                            pmx = new PmxS(path);
                            loaded = true;
                        }
                        catch
                        {
                        }
                    }
                    // Pmdを変換して読み込み
                    else if (CExt.IsPmdPath(path))
                    {
                        try
                        {
                            var pmd = new MMD_Pmd(path);
                            pmx = PmxConvert.PmdToPmx(pmd);
                            loaded = true;
                        }
                        catch
                        {
                        }
                    }
                    // 選択時
                    if (loaded)
                    {
                        // The loaded model is passed to FromPmxS on the existing m_editPmx object
                        // rather than assigned to the field, so the undo manager and the views
                        // that hold that object keep the same reference.
                        m_editPmx.FilePath = form.FileName;

                        m_editPmx.FromPmxS(pmx);

                        // 編集用だけ変える
                        m_pmxDrawEdit.SetPMX(m_editPmx, null);

                        // The differences are recomputed against m_pmx at once, so a loaded model
                        // of a different shape shows its changed vertices in the right view.
                        int diff = this.UpdateMorphState(m_control.LimitValue);
                        m_control.DiffVertexCountText = diff.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// pmxの保存
        /// </summary>
        private void MenuItem_Save_Click(object sender, EventArgs e)
        {
            // Saves the edit copy, not m_pmx. The first time (m_savePath empty) the dialog
            // proposes a name beside the edit copy's file, built from its base name, an underscore
            // and the morph name: model.pmx with morph name smile proposes model_smile.pmx in the
            // same folder. When that file does not exist only the starting folder is set. Later
            // calls start from the last saved path.
            try
            {
                using (SaveFileDialog form = new SaveFileDialog())
                {
                    // ファイル名（初期位置設定）
                    if (m_savePath == "")
                    {
                        if (File.Exists(m_editPmx.FilePath))
                        {
                            form.FileName = m_editPmx.FilePath;

                            string fname = Path.GetFileNameWithoutExtension(m_editPmx.FilePath);
                            string vname = "_" + m_control.MorphName;
                            form.FileName = Path.GetDirectoryName(m_editPmx.FilePath) + @"\" + fname + vname + ".pmx";
                        }
                        else
                        {
                            form.InitialDirectory = Path.GetDirectoryName(m_editPmx.FilePath);
                        }
                    }
                    else
                    {
                        form.FileName = m_savePath;
                    }

                    // 設定
                    form.Filter = "PMX／PMD (*.pmx;*.pmd)|*.pmx;*.pmd|所有文件 (*.*)|*.*";
                    form.AddExtension = true;

                    if (form.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        try
                        {
                            // The writer is chosen by the chosen file's extension: .pmx is written
                            // directly, .pmd is converted from PMX first, and any other extension
                            // returns without saving or remembering the path.
                            if (m_editPmx == null)
                            {
                                return;
                            }
                            else if (CExt.IsPmxPath(form.FileName))
                            {
                                m_editPmx.ToFile(form.FileName);
                            }
                            else if (CExt.IsPmdPath(form.FileName))
                            {
                                PmxConvert.PmxToPmd(m_editPmx).ToFile(form.FileName);
                            }
                            else
                            {
                                return;
                            }
                            // The path is remembered only after a write that did not throw.
                            m_savePath = form.FileName;
                        }
                        catch
                        {
                            // Write errors are caught here; the outer catch covers failures while
                            // setting up the dialog and shows the same warning.
                            MessageBox.Show("保存失败了", "错误",
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                }
            }
            catch
            {
                MessageBox.Show("保存失败了", "错误",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        #endregion (ファイル操作)

        #region 表情関係
        /// <summary>
        /// 表情種類をセットする
        /// </summary>
        /// <param name="kind"></param>
        public void SetMorphKind(EditMorphKind kind)
        {
            // Changes the kind and recomputes the differences with the last limit used
            // (LimitValue); the returned count is discarded, so any count text has to be refreshed
            // by the caller.
            this.MorphKind = kind;
            this.UpdateMorphState(LimitValue);
        }

        /// <summary>
        /// 表情変換状態として更新する
        /// </summary>
        /// <param name="limitValue"></param>
        /// <returns></returns>
        public int UpdateMorphState(float limitValue)
        {
            // Recomputes the morph data from the current edit copy, stores it for DrawMoprhValue
            // and returns the number of changed vertices. The check view's mask is replaced with
            // exactly those indices, so with no change it receives an empty array. The limit
            // passed in is kept in LimitValue for SetMorphKind.
            int diff = 0;

            // 表示用の設定
            if (this.MorphKind == EditMorphKind.Vertex)
            {
                // 頂点
                List<PmxVertexMorph> vmList = CE.GetVertexMorph_DifferVertex(m_pmx.VertexList, m_editPmx.VertexList, limitValue);

                // Only the list for the current kind is refreshed; the other list keeps what it
                // held before.
                this.m_vmList = vmList.ToArray();

                diff = m_vmList.Length;

                // 差分表示用インデックス更新
                int[] maskIndex = new int[diff];
                // Example: changed vertices 4, 9 and 12 give maskIndex {4, 9, 12}, which is handed
                // to the right view as its masking set.
                for (int i = 0; i < diff; i++)
                    maskIndex[i] = m_vmList[i].Index;

                m_pmxDrawCheck.SetMaskingVertexIndex(maskIndex);
            }
            else
            {
                // UV
                int uvki = ((int)this.MorphKind - 1); // uvkind
                // uvki is the kind minus one: UV (1) gives 0 and UVA3 (4) gives 3, matching the
                // uvki values CreateMorph picks in its switch.
                var uvList = CE.GetUVMorph_DifferVertex(m_pmx.VertexList, m_editPmx.VertexList, uvki, limitValue);

                this.m_uvList = uvList.ToArray();

                diff = m_uvList.Length;

                // 差分表示用インデックス更新
                int[] maskIndex = new int[diff];
                for (int i = 0; i < diff; i++)
                    maskIndex[i] = m_uvList[i].Index;

                m_pmxDrawCheck.SetMaskingVertexIndex(maskIndex);
            }

            this.LimitValue = limitValue;

            return diff;
        }

        /// <summary>
        /// 頂点表情変換の値を設定
        /// </summary>
        /// <param name="value"></param>
        /// <param name="distList">表情変換のリスト</param>
        private void SetVertexMorphValue(float value, PmxVertexMorph[] distList, PmxS src, PmxS dst)
        {
            // 元頂点のコピー作成
            var vertexList = new List<PmxVertex>(src.VertexList.Count);
            // Works on copies of every source vertex, so src is never written. Each listed offset
            // is scaled by value and added to its vertex; an index listed twice adds twice. Then
            // the positions of all src.VertexList.Count vertices are written into dst, so dst
            // needs at least that many. Example: offset (0, 2, 0) at weight 0.25 moves that vertex
            // up by 0.5.
            for (int i = 0; i < src.VertexList.Count; i++)
                vertexList.Add(new PmxVertex(src.VertexList[i]));

            // 表情変換の設定
            for (int i = 0; i < distList.Length; i++)
            {
                int ix = distList[i].Index;
                var os = distList[i].Offset * value;
                vertexList[ix].Position += os;
            }

            // 反映(元を書き換えない)
            for (int i = 0; i < src.VertexList.Count; i++)
                dst.VertexList[i].Position = vertexList[i].Position;
        }
        /// <summary>
        /// UV変換の値を設定
        /// </summary>
        /// <param name="value"></param>
        /// <param name="distList"></param>
        private void SetUVMorphValue(float value, PmxUVMorph[] distList, PmxS src, PmxS dst)
        {
            // 元頂点のコピー作成
            var vertexList = new List<PmxVertex>(src.VertexList.Count);
            // Same copy-then-write scheme as SetVertexMorphValue, applied to UV data. The proc
            // lambda handles one additional UV slot: it adds the scaled offsets to UVA[index] of
            // the copies, then writes that slot of every vertex into dst.
            for (int i = 0; i < src.VertexList.Count; i++)
                vertexList.Add(new PmxVertex(src.VertexList[i]));

            // 変換処理
            Action<int> proc = (index) =>
            {
                for (int i = 0; i < distList.Length; i++)
                {
                    int ix = distList[i].Index;
                    var os = distList[i].Offset * value;
                    vertexList[ix].UVA[index] += os;
                }
                // 反映(元を書き換えない)
                for (int i = 0; i < src.VertexList.Count; i++)
                    dst.VertexList[i].UVA[index] = vertexList[i].UVA[index];
            };

            // MorphKind Vertex has no case here, so for that kind nothing is written;
            // DrawMoprhValue calls this method only for the UV kinds.
            switch (this.MorphKind)
            {
                // For the base UV only the X and Y of each scaled offset are used.
                case EditMorphKind.UV:
                    for (int i = 0; i < distList.Length; i++)
                    {
                        int ix = distList[i].Index;
                        var os = distList[i].Offset * value;
                        vertexList[ix].UV.X += os.X;
                        vertexList[ix].UV.Y += os.Y;
                    }
                    // 反映(元を書き換えない)
                    for (int i = 0; i < src.VertexList.Count; i++)
                        dst.VertexList[i].UV = vertexList[i].UV;
                    break;
                // UVA1 to UVA4 use UVA slots 0 to 3, one lower than the uvki that UpdateMorphState
                // passed to CE for the same kind.
                case EditMorphKind.UVA1:
                    proc.Invoke(0);
                    break;
                case EditMorphKind.UVA2:
                    proc.Invoke(1);
                    break;
                case EditMorphKind.UVA3:
                    proc.Invoke(2);
                    break;
                case EditMorphKind.UVA4:
                    proc.Invoke(3);
                    break;
            }
        }

        /// <summary>
        /// 取得した表情変換リストから値を描画に反映する
        /// </summary>
        /// <param name="value"></param>
        public void DrawMoprhValue(float value)
        {
            // Previews the stored morph data at the given weight in the right view. The source is
            // always m_pmx, so each call starts from the base shape and weights do not build up:
            // 0.5 followed by 1.0 shows the full morph, not 1.5 of it. It uses the lists from the
            // last UpdateMorphState, not the current edit copy.
            if (this.MorphKind == EditMorphKind.Vertex)
            {
                // 反映(マスク取得時に復帰をしている)
                this.SetVertexMorphValue(value, m_vmList, m_pmx, m_checkPmx);
            }
            else
            {
                // 反映(マスク取得時に復帰をしている)
                this.SetUVMorphValue(value, m_uvList, m_pmx, m_checkPmx);
            }

            // Vertex data is re-uploaded before the redraw so the new positions or UVs appear.
            m_pmxDrawCheck.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Vertex = true });
            m_pmxDrawCheck.UpdateDraw();
        }

        /// <summary>
        /// 表情を作成する
        /// </summary>
        public void CreateMorph()
        {
            // Turns the current edit into a morph in m_pmx. The differences are recomputed here
            // with the control's limit instead of being taken from the stored lists, so edits made
            // since the last UpdateMorphState are included. Nothing changes when there is no
            // difference or the user declines the confirmation.
            if (m_pmx == null || m_editPmx == null)
                return;

            //----表情変換計算
            float limitValue = m_control.LimitValue;

            int diff = 0;
            PmxMorph.OffsetKind offsetKind = PmxMorph.OffsetKind.Vertex;
            List<PmxVertexMorph> vmList = null;
            List<PmxUVMorph> uvList = null;

            // 表情変換とりだし
            if (this.MorphKind == EditMorphKind.Vertex)
            {
                vmList = CE.GetVertexMorph_DifferVertex(m_pmx.VertexList, m_editPmx.VertexList, limitValue);
                diff = vmList.Count;
                offsetKind = PmxMorph.OffsetKind.Vertex;
            }
            else
            {
                // UV
                int uvki = 0;
                // uvki and offsetKind are chosen together; with Vertex handled above, each
                // remaining kind hits exactly one case.
                switch (this.MorphKind)
                {
                    case EditMorphKind.UV: uvki = 0; offsetKind = PmxMorph.OffsetKind.UV; break;
                    case EditMorphKind.UVA1: uvki = 1; offsetKind = PmxMorph.OffsetKind.UVA1; break;
                    case EditMorphKind.UVA2: uvki = 2; offsetKind = PmxMorph.OffsetKind.UVA2; break;
                    case EditMorphKind.UVA3: uvki = 3; offsetKind = PmxMorph.OffsetKind.UVA3; break;
                    case EditMorphKind.UVA4: uvki = 4; offsetKind = PmxMorph.OffsetKind.UVA4; break;
                }
                uvList = CE.GetUVMorph_DifferVertex(m_pmx.VertexList, m_editPmx.VertexList, uvki, limitValue);

                diff = uvList.Count;
            }


            // 差分がなければエラー
            if (diff <= 0)
            {
                // A zero count means no vertex differed beyond the limit; the form stays open so
                // the edit can continue.
                MessageBox.Show("对模型形状没有产生变化", "警告",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // 最終注意
            string mes = (m_morphIndex >= 0 ? "更新" : "追加");
            string label = "设定表情变换" + mes + "可以吗？";

            if (MessageBox.Show(label, "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            // 保存用
            PmxS oldpmx = new PmxS(m_pmx);

            // 表情を生成
            try
            {
                // A full copy of m_pmx is taken just above, after the user confirmed; any
                // exception in this block sends it to m_pmx.FromPmxS in the catch, restoring the
                // morph list and expression node before the error message.
                var morph = new PmxMorph();
                morph.Name = m_control.MorphName;
                morph.Panel = m_control.Category;
                morph.Kind = offsetKind;
                morph.OffsetList.Clear();
                if (this.MorphKind == EditMorphKind.Vertex)
                {
                    // A null list throws into the catch, which restores m_pmx from the copy.
                    if (vmList == null)
                        throw new Exception();// 不整合
                    morph.OffsetList.AddRange(vmList);
                }
                else
                {
                    if (uvList == null)
                        throw new Exception();// 不整合
                    morph.OffsetList.AddRange(uvList);
                }
                if (morph != null)
                {
                    if (m_morphIndex >= 0)
                    {
                        // 編集の時
                        morph.NameE = m_pmx.MorphList[m_morphIndex].NameE;
                        // Replacing in place keeps the morph at the same index, and the English
                        // name is carried over from the old morph. Example: with morphs [a, b, c,
                        // d] and index 2, inserting at 3 gives [a, b, c, new, d] and removing
                        // index 2 gives [a, b, new, d].
                        m_pmx.MorphList.Insert(m_morphIndex + 1, morph);
                        m_pmx.MorphList.RemoveAt(m_morphIndex);
                    }
                    else
                    {
                        // 新規作成
                        m_pmx.MorphList.Add(morph);

                        // ノードに登録
                        int index = m_pmx.MorphList.Count - 1;
                        // A new morph goes to the end of the list and its index (Count - 1 after
                        // adding) is appended to the expression node; the 31st morph gets index
                        // 30.
                        m_pmx.ExpNode.ElementList.Add(
                            new PmxNode.NodeElement() { ElementType = PmxNode.ElementType.Morph, Index = index }
                            );
                    }
                    

                    // 継続問い合わせ
                    bool exitFlag = true;
                    // Only a new morph offers to continue. Yes keeps the form open and raises
                    // ContinueCreate for the caller; otherwise DialogResult becomes OK, which
                    // closes the form when it was shown with ShowDialog.
                    if (m_morphIndex < 0)
                    {
                        if (MessageBox.Show("要继续制作吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            exitFlag = false;

                            // 継続ファンクション
                            if (ContinueCreate != null)
                                ContinueCreate(this, EventArgs.Empty);
                        }
                    }

                    if (exitFlag)
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
            catch
            {
                // エラー
                m_pmx.FromPmxS(oldpmx);
                MessageBox.Show("失败了.", "错误",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        } // CreateMorph



        #endregion

        #region コントロールイベント
        /// <summary>
        /// The menu item does not check on click, so this handler flips Checked itself;
        /// MenuItem_CCSync_CheckedChanged then turns camera sync on or off.
        /// </summary>
        private void MenuItem_CCSync_Click(object sender, EventArgs e)
        {
            // サブメニュー選択時だけ
            MenuItem_CCSync.Checked = !MenuItem_CCSync.Checked;
        }
        private void MenuItem_CCSync_CheckedChanged(object sender, EventArgs e)
        {
            this.SyncCameraControl(MenuItem_CCSync.Checked);
        }
        private void MenuItem_Config_Click(object sender, EventArgs e)
        {
            try
            {
                // Each View menu toggle only flips its window's Visible; that window's
                // VisibleChanged handler then updates the menu check and toolbar button.
                m_settingViewL.Visible = !m_settingViewL.Visible;
            }
            catch (Exception)
            {
            }
        }
        private void MenuItem_ConfigR_Click(object sender, EventArgs e)
        {
            try
            {
                m_settingViewR.Visible = !m_settingViewR.Visible;
            }
            catch (Exception)
            {
            }
        }
        private void MenuItem_ObjectSelect_Click(object sender, EventArgs e)
        {
            try
            {
                ObjectSelect.Visible = !ObjectSelect.Visible;
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_VertexShow_Click(object sender, EventArgs e)
        {
            try
            {
                m_selectView.Visible = !m_selectView.Visible;
            }
            catch (Exception)
            {
            }
        }
        private void MenuItem_VertexEdit_Click(object sender, EventArgs e)
        {
            try
            {
                m_editView.Visible = !m_editView.Visible;
            }
            catch (Exception)
            {
            }
        }
        private void MenuItem_SubView_Click(object sender, EventArgs e)
        {
            try
            {
                m_subView.Visible = !m_subView.Visible;
            }
            catch (Exception)
            {
            }
        }
        private void MenuItem_VertexGuide_Click(object sender, EventArgs e)
        {
            try
            {
                m_guideView.Visible = !m_guideView.Visible;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A left double-click on the left view toggles its settings window, and is ignored while
        /// the left drawer has a selected object.
        /// </summary>
        private void pict1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // 物体が選択されている時は何もしない
                    if (m_pmxDrawEdit.ExistSelectedObject())
                        return;
                    Event_MouseDoubleClick(m_pmxDrawEdit, m_settingViewL, m_selectView, m_editView);
                }
            }
            catch (Exception)
            {
            }
        }
        private void pict2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    // The right view has no selector or edit window, so those arguments are null;
                    // Event_MouseDoubleClick only uses the settings window.
                    Event_MouseDoubleClick(m_pmxDrawCheck, m_settingViewR, null, null);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ダブルクリックの動作
        /// </summary>
        private void Event_MouseDoubleClick(PMXDraw pmxDraw, PmxViewSetting settingView, PmxViewSelector selectView, PmxViewEdit editView)
        {
            try
            {
                // 設定
                if (settingView != null)
                {
                    settingView.Visible = !settingView.Visible;
                }
            }
            catch (Exception)
            {
            }
        }


        private void MenuItem_Undo_Click(object sender, EventArgs e)
        {
            try
            {
                // Undo and redo go through the edit window, which holds the same manager passed in
                // SetUndoManager.
                if (m_editView != null)
                    m_editView.Undo();
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_Redo_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_editView != null)
                    m_editView.Redo();
            }
            catch (Exception)
            {
            }
        }
        #endregion (コントロールイベント)

        //------------------------------------------ 頂点処理ソース
        #region 編集ファンクション
        // 頂点ビューが必要
        private void MenuItem_ShowAllVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // Resets the selector's manual (index range) state with {0, 0} before switching to
                // All, so the selection-based narrowing does not remain when all vertices are shown.
                m_selectView.SetShowState(PmxViewSelector.VertexShowType.Manual, new int[] { 0, 0 }, true);
                m_selectView.SetShowState(PmxViewSelector.VertexShowType.All, null, true);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SelectAllObject_Click(object sender, EventArgs e)
        {
            try
            {
                // Selects every object in the left drawer; bound to Ctrl+A in the Edit menu.
                m_pmxDrawEdit.SelectAllObject();
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SelectFace_Click(object sender, EventArgs e)
        {
            try
            {
                // Wired to MenuItem_VertexSelectFace (Ctrl+F); it calls the drawer's
                // SelectFace_SelectVertex.
                m_pmxDrawEdit.SelectFace_SelectVertex();
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SelectFace_SelectVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // Option_SelectedFace.FaceIndex holds the faces currently selected;
                // CE.GetVertexIndex_Face turns them into vertex indices, which become the new
                // vertex selection.
                var vlist = CE.GetVertexIndex_Face(m_pmxDrawEdit.Pmx.FaceList, new List<int>(m_pmxDrawEdit.Option_SelectedFace.FaceIndex));
                m_pmxDrawEdit.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, vlist.ToArray(), true);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 頂点選択系の処理
        /// <summary>
        /// 頂点を圧縮する
        /// </summary>
        private void MenuItem_CollectVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // Masks the left view down to the selected vertices; an empty selection returns
                // and leaves the mask as it was.
                int[] indexs = m_pmxDrawEdit.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                // マスクしてしまう
                if (indexs.Length <= 0)
                    return;
                m_pmxDrawEdit.SetMaskingVertexIndex(indexs);
                m_pmxDrawEdit.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 頂点を非表示にする
        /// </summary>
        private void MenuItem_RemoveVertex_Click(object sender, EventArgs e)
        {
            try
            {
                int[] indexs = m_pmxDrawEdit.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                if (indexs.Length <= 0)
                    return;
                // ExtractMaskingVertex returns whether anything was changed, and the view is
                // redrawn only then.
                if (m_pmxDrawEdit.ExtractMaskingVertex(indexs, true))
                    m_pmxDrawEdit.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 頂点初期化
        /// </summary>
        private void MenuItem_InitializeEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // The undo point is recorded before any vertex moves. Only positions are reset,
                // and only for the first min(edit count, base count) vertices, so a loaded model
                // with more vertices keeps the extra ones as they are.
                m_undoManager.SetUndo(LegacyUndoType.EditVertex, -1);
                int cnt = Math.Min(m_editPmx.VertexList.Count, m_pmx.VertexList.Count);
                for (int i = 0; i < cnt; i++)
                    m_editPmx.VertexList[i].Position = m_pmx.VertexList[i].Position;

                m_pmxDrawEdit.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Vertex = true });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 頂点初期化
        /// </summary>
        private void MenuItem_InitializeEdit_Select_Click(object sender, EventArgs e)
        {
            try
            {
                int[] indexs = m_pmxDrawEdit.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                if (indexs.Length <= 0)
                    return;

                m_undoManager.SetUndo(LegacyUndoType.EditVertex, -1);
                for (int i = 0, c = indexs.Length; i < c; ++i)
                {
                    int index = indexs[i];
                    // Unlike the full reset, each selected vertex is replaced with a new PmxVertex
                    // built from the base vertex, so all its attributes return to the base, not
                    // just the position; each index must exist in both models.
                    m_editPmx.VertexList[index] = new PmxVertex(m_pmx.VertexList[index]);
                }
                m_pmxDrawEdit.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Vertex = true });
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SelectEditVertex_Click(object sender, EventArgs e)
        {
            try
            {
                // Selects, in the left view, the vertices the right view currently lists in its
                // VertexIndexTable keys; with none the selection stays as it is.
                int[] indexs = m_pmxDrawCheck.VertexIndexTable.Keys.ToArray();
                if (indexs.Length > 0)
                {
                    m_pmxDrawEdit.SetSelectedIndices(PMXDraw.SelectObjectType.Vertex, indexs, true);
                    m_pmxDrawEdit.UpdateDraw();
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        //------------------------------------------ インポートソース
        #region インポートイベント処理

        #region D&Dファイル操作
        /// <summary>
        /// ドラッグイベント
        /// </summary>
        private void Event_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops show the copy cursor; anything else is refused.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }
        /// <summary>
        /// ドロップイベント
        /// </summary>
        private void Event_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Drops in edit mode are ignored; Initialize also clears AllowDrop in that mode.
                if (m_morphIndex >= 0)
                    return; // 起こり得ない

                string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop, false);

                // The import goes ahead only if at least one path is a PMX, PMD or X file; other
                // paths are handed on too, and ImportCreate skips what it cannot read.
                int c = paths.Length;
                // 判定
                bool hasModelFile = false;
                for (int i = 0; i < c; i++)
                {
                    var path = paths[i];
                    if (CExt.IsPmxPath(path) || CExt.IsPmdPath(path) || CExt.IsXPath(path))
                    {
                        hasModelFile = true;
                        break;
                    }
                }
                if (!hasModelFile)
                    return; // pmx.pmd.x 以外は無理

                try
                {
                    if (MessageBox.Show("要一起制作表情变换吗？", "确认",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                    {
                        return;
                    }

                    // 大きさを取得する
                    var scale = 1.0f;
                    using (InputDialog form = new InputDialog())
                    {
                        form.Text = "改变模型倍率";
                        form.TextString = "1.0";
                        // The scale starts at 1.0; cancelling the dialog, or text that float.Parse
                        // rejects under the current culture, keeps 1.0.
                        if (form.ShowDialog(this) == DialogResult.OK)
                        {
                            try
                            {
                                scale = float.Parse(form.TextString);
                            }
                            catch
                            {
                            }
                        }
                    }

                    // 表情生成する
                    int cnt = ImportCreate(paths, scale);
                    // A count of 0 is still reported as success; only -1 from ImportCreate means
                    // the import was rolled back.
                    if (cnt >= 0)
                    {
                        string msg = cnt.ToString() + " 个表情变换制作完成了.";
                        MessageBox.Show(msg, "确认");
                    }
                    else
                    {
                        MessageBox.Show("表情变换制作失败了.", "错误",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // 継続問い合わせ
                    bool exitFlag = true;
                    // Always true here because of the early return at the top; the
                    // continue-or-close steps match those in CreateMorph.
                    if (m_morphIndex < 0)
                    {
                        if (MessageBox.Show("要继续制作吗？", "确认",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            exitFlag = false;

                            // 継続ファンクション
                            if (ContinueCreate != null)
                                ContinueCreate(this, EventArgs.Empty);
                        }
                    }

                    if (exitFlag)
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// ドロップされたファイルから表情増減分を取得する
        /// </summary>
        private int ImportCreate(string[] paths, float scale)
        {
            // 失敗の為のモデルデータ
            PmxS oldPmx = new PmxS(m_pmx);

            // Makes one vertex morph per dropped model and appends them all to m_pmx and its
            // expression node. m_pmx is copied first; any exception restores it and returns -1,
            // otherwise the number of morphs added is returned.
            try
            {
                var srclist = new List<PmxS>();
                var namelist = new List<string>();

                int pcnt = paths.Length;
                // 判定
                for (int i = 0; i < pcnt; i++)
                {
                    var path = paths[i];
                    PmxS copy = null;
                    bool loaded = false;

                    // Each path is read by extension, with X files read through the left drawer. A
                    // read that throws, or a null result, is skipped, and names are added only
                    // together with models so the two lists stay paired by index.
                    if (CExt.IsPmxPath(path))
                    {
                        try
                        {
                            copy = new PmxS(path);
                            loaded = true;
                        }
                        catch
                        {
                        }
                    }
                    else if (CExt.IsPmdPath(path))
                    {
                        try
                        {
                            var pmd = new MMD_Pmd(path);
                            copy = PmxConvert.PmdToPmx(pmd);
                            loaded = true;
                        }
                        catch
                        {
                        }
                    }
                    else if (CExt.IsXPath(path))
                    {
                        try
                        {
                            copy = m_pmxDrawEdit.FromXFile(path); // Xから持ってくる
                            loaded = true;
                        }
                        catch
                        {
                        }
                    }
                    if (loaded)
                    {
                        if (copy != null)
                        {
                            srclist.Add(copy);
                            namelist.Add(Path.GetFileNameWithoutExtension(path));
                        }
                    }

                }

                // 倍率変換
                pcnt = srclist.Count;
                // CE.ChangeModelSize is applied to each loaded model only when scale is not
                // exactly 1.
                if (scale != 1.00f)
                {
                    for (int i = 0; i < pcnt; i++)
                    {
                        CE.ChangeModelSize(srclist[i], scale, true);
                    }
                }



                int category = m_control.Category;
                float limitValue = m_control.LimitValue;
                // The first new morph will sit at the current count, so its node index is
                // morphBaseIndex + i.
                int morphBaseIndex = m_pmx.MorphList.Count;
                var mlist = new List<PmxMorph>();


                for (int i = 0; i < pcnt; i++)
                {
                    // 表情取得
                    List<PmxVertexMorph> vmList = CE.GetVertexMorph_DifferVertex(m_pmx.VertexList, srclist[i].VertexList, limitValue);
                    // A file with no vertex differing beyond the limit produces no morph; each
                    // morph is named after its file and put on the control's panel category.
                    if (vmList.Count > 0)
                    {// 差分ありだけ
                        var morph = new PmxMorph();
                        morph.Name = namelist[i];
                        morph.Panel = category;
                        morph.OffsetList.Clear();
                        morph.OffsetList.AddRange(vmList);
                        mlist.Add(morph);
                    }
                }

                // 追加
                m_pmx.MorphList.AddRange(mlist);

                // ノードに登録
                pcnt = mlist.Count;
                // pcnt now counts the morphs actually made. Example: with 20 morphs before and 3
                // new ones, the node gets indices 20, 21 and 22.
                for (int i = 0; i < pcnt; i++)
                {
                    m_pmx.ExpNode.ElementList.Add(
                            new PmxNode.NodeElement() { Index = morphBaseIndex + i, ElementType = PmxNode.ElementType.Morph }
                            );
                }


                return pcnt;
            }
            catch
            {
                m_pmx.FromPmxS(oldPmx);
                return -1;
            }
        }
        #endregion (D&Dファイル操作)

        /// <summary>
        /// 回転原点を初期に戻す
        /// </summary>
        private void MenuItem_CameraRotateOrg_Init_Click(object sender, EventArgs e)
        {
            try
            {
                // Reached from both the View menu and the camera control's context submenu; it
                // resets the left camera's rotation centre.
                m_pmxDrawEdit.SetCameraOrigin(PMXDraw.CameraOriginType.Init);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 回転原点を頂点中心に変更する
        /// </summary>
        private void MenuItem_CameraRotateOrg_Vertex_Click(object sender, EventArgs e)
        {
            try
            {
                // Sets the left camera's rotation centre with the Vertex origin type.
                m_pmxDrawEdit.SetCameraOrigin(PMXDraw.CameraOriginType.Vertex);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 回転原点をボーン中心に変更する
        /// </summary>
        private void MenuItem_CameraRotateOrg_Bone_Click(object sender, EventArgs e)
        {
            try
            {
                // The View menu entry for this handler is disabled in the designer, and
                // ExpandCameraCtrl builds no Bone entry.
                m_pmxDrawEdit.SetCameraOrigin(PMXDraw.CameraOriginType.Bone);
            }
            catch (Exception)
            {
            }
        }
        #endregion インポート

        #region フォームがVisibleに
        /// <summary>
        /// 設定ウィンドウ出した時にコントロールも
        /// </summary>
        private void MoprhEditForm_VisibleChanged(object sender, EventArgs e)
        {
            // Keeps the morph control window's visibility tied to this form's.
            if (m_control != null)
            {
                m_control.Visible = this.Visible;
            }
        }
        #endregion


        #region 頂点の対称編集
        /// <summary>
        /// 頂点をX座標で対称位置に対して編集を適用する
        /// </summary>
        /// <param name="indexs"></param>
        private void EditVertex_Mirroring(int[] indexs)
        {
            // 編集済の検索テーブル
            var dic = new Dictionary<int, int>();

            // Copies edits across the X = 0 plane onto vertices that were not edited. The base
            // position of each edited vertex is mirrored and the box around those mirrored points,
            // widened by 1 on every side, limits the search; only unedited vertices whose base
            // position lies in that box are tried. Each is mirrored, matched to the nearest base
            // vertex, and if the match is an edited vertex its offset with X negated is applied.
            // Edited vertices are never changed.
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            // 編集済の反転位置を求める
            int cnt = indexs.Length;
            for (int i = 0; i < cnt; i++)
            {
                int index = indexs[i];
                // dic.Add throws on a repeated index, so indexs must not repeat; both callers pass
                // unique indices (dictionary keys or an Intersect result). The stored value is
                // unused, the table serves as a set.
                dic.Add(index, 0);
                var pos = m_pmx.VertexList[index].Position;
                pos.X = -pos.X;

                min = Vector3.Minimize(min, pos);
                max = Vector3.Maximize(max, pos);
            }
            // Example: mirrored points spanning X from -3 to -1 give a search box from -4 to 0 in
            // X.
            min -= new Vector3(1f);
            max += new Vector3(1f);

            var sweep = new List<int>();
            var pl = new List<Vector3>();
            cnt = m_pmx.VertexList.Count;
            for (int i = 0; i < cnt; i++)
            {
                var pos = m_pmx.VertexList[i].Position;
                pl.Add(pos);

                if (!dic.ContainsKey(i))
                {
                    if (min.X <= pos.X && pos.X <= max.X &&
                        min.Y <= pos.Y && pos.Y <= max.Y &&
                        min.Z <= pos.Z && pos.Z <= max.Z)
                    {
                        // これから検索対象
                        sweep.Add(i);
                    }
                }
            }

            // The finder covers the base positions of every vertex, edited ones included, because
            // a match has to be able to land on an edited vertex.
            var finder = new CE.FindNearVertex(pl);

            // 対称の対象になるか探す
            cnt = sweep.Count;
            for (int i = 0; i < cnt; i++)
            {
                int index = sweep[i]; // 初期の頂点

                var pos = m_pmx.VertexList[index].Position;
                var rep = pos;
                rep.X = -rep.X;

                // The search radius starts at 1 and doubles after each miss: 1, 2, 4 up to 1024,
                // at most 11 lookups, after which near stays negative.
                float len = 1.0f;
                int near = -1;
                int itCount = 0;
                int itMax = 10;
                while (near < 0)
                {
                    near = finder.GetNearIndex(rep, len);
                    if (near >= 0)
                        break;
                    len *= 2;
                    itCount++;
                    if (itCount > itMax)
                        break;
                }

                // No match, or a match on an unedited vertex, leaves this vertex alone. Example:
                // an edited offset (0.2, 0.1, 0) is applied as (-0.2, 0.1, 0) to the vertex on the
                // other side.
                if (near >= 0 && dic.ContainsKey(near))
                {
                    // The offset is taken from the current m_editPmx minus base and is applied to
                    // the target's base position, so mirroring again gives the same result.
                    var os = m_editPmx.VertexList[near].Position - m_pmx.VertexList[near].Position;
                    os.X = -os.X;
                    
                    // 編集が直に適用される
                    m_editPmx.VertexList[index].Position = m_pmx.VertexList[index].Position + os;
                }
            }

            m_pmxDrawEdit.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Vertex = true });
        }

        /// <summary>
        /// メッセージを表示する
        /// </summary>
        private bool MirrorEditMessage()
        {
            // 確認
            string mes = "将编辑对象应用到镜像位置.可以吗？";

            if (MessageBox.Show(mes,"确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            return true;
        }

        /// <summary>
        /// 待ち表示
        /// </summary>
        private void ShowWaitForm_Begin()
        {
            try
            {
                // Shows a small non-modal message window and forces a paint with
                // Application.DoEvents, since the mirroring that follows runs on the UI thread
                // without returning to the message loop.
                this.Cursor = Cursors.WaitCursor;
                m_outForm = new OutMsgForm();
                m_outForm.SetPosition(this);
                m_outForm.Cursor = Cursors.WaitCursor;
                m_outForm.Size = new Size(171, 95);
                m_outForm.Show(this);
                Application.DoEvents(); // 表示を強引に更新させる
            }
            catch (Exception)
            {
            }
        }

        private OutMsgForm m_outForm;

        /// <summary>
        /// 終了
        /// </summary>
        private void ShowWaitForm_End()
        {
            try
            {
                // m_outForm is left alone when it is already null; the form's cursor is reset
                // either way.
                if (m_outForm != null)
                {
                    m_outForm.Cursor = Cursors.Default;
                    m_outForm.Close();
                    m_outForm = null;
                }
                this.Cursor = Cursors.Default;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 頂点の対称編集
        /// </summary>
        private void MenuItem_MirrorEdit_All_Click(object sender, EventArgs e)
        {
            try
            {
                // Recomputes the differences, which also replaces the right view's mask, before
                // reading the right view's VertexIndexTable keys as the set to mirror. The undo
                // point is set before the mirror runs, and nothing happens when the set is empty.
                if (!MirrorEditMessage())
                    return;

                // 更新
                int diff = this.UpdateMorphState(m_control.LimitValue);
                m_control.DiffVertexCountText = diff.ToString();

                // 全部対象
                int[] indexs = m_pmxDrawCheck.VertexIndexTable.Keys.ToArray();
                if (indexs.Length > 0)
                {
                    m_undoManager.SetUndo(LegacyUndoType.EditVertex,0);

                    // 待ち文言
                    this.ShowWaitForm_Begin();

                    this.EditVertex_Mirroring(indexs);

                    // 待ち文言
                    this.ShowWaitForm_End();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 頂点の対称編集(選択範囲)
        /// </summary>
        private void MenuItem_MirrorEdit_Range_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlike the All command, no recompute happens first: the right view's keys from
                // the last update are intersected with the left selection. Example: selected {1,
                // 2, 3} and changed {2, 3, 7} mirror {2, 3}.
                if (!MirrorEditMessage())
                    return;

                // 対象
                var sweep = m_pmxDrawEdit.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);

                int[] indexs = m_pmxDrawCheck.VertexIndexTable.Keys.ToArray();

                // 重なっている部分
                int[] m = sweep.Intersect(indexs).ToArray();

                if (m.Length > 0)
                {
                    m_undoManager.SetUndo(LegacyUndoType.EditVertex,0);

                    // 待ち文言
                    this.ShowWaitForm_Begin();

                    this.EditVertex_Mirroring(m);

                    // 待ち文言
                    this.ShowWaitForm_End();
                }

            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// 選択しているオブジェクトを元に戻す
        /// </summary>
        private void MenuItem_UndoSelectObject_Click(object sender, EventArgs e)
        {
            try
            {
                // Restores the left drawer's previous selection and redraws.
                m_pmxDrawEdit.UndoSelected();
                m_pmxDrawEdit.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 表示内容の更新を行う
        /// </summary>
        private void MenuItem_Update_Click(object sender, EventArgs e)
        {
            try
            {
                // Each drawer's texture cache is cleared before its model is rebuilt, so the
                // rebuilt models load their textures anew.
                m_pmxDrawEdit.Manager.TextureManager.Clear();
                m_pmxDrawEdit.UpdateModel();

                m_pmxDrawCheck.Manager.TextureManager.Clear();
                m_pmxDrawCheck.UpdateModel();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 状態を反映
        /// </summary>
        private void RefferToolState()
        {
            try
            {
                // Raises m_initFlag so the CheckedChanged and Click handlers ignore these
                // programmatic changes. All region buttons are cleared, then only the one for the
                // drawer's SelectMode is set, so a mode with no case leaves none lit.
                m_initFlag = true;

                tbObj1_Vertex.Checked = m_pmxDrawEdit.EnableSelect_Vertex;
                tbObj2_Face.Checked = m_pmxDrawEdit.EnableSelect_Face;

                tbRegion0_Point.Checked = false;
                tbRegion1_Box.Checked = false;
                tbRegion2_Arc.Checked = false;
                tbRegion3_Face.Checked = false;
                tbRegion4_Phi.Checked = false;
                tbRegion5_Free.Checked = false;

                switch (m_pmxDrawEdit.SelectMode)
                {
                    case PMXDraw.SelectModeType.Point:
                        tbRegion0_Point.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Box:
                        tbRegion1_Box.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Arc:
                        tbRegion2_Arc.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Face:
                        tbRegion3_Face.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Phi:
                        tbRegion4_Phi.Checked = true;
                        break;
                    case PMXDraw.SelectModeType.Free:
                        tbRegion5_Free.Checked = true;
                        break;
                }

                tbOpC1_Handle.Checked = m_pmxDrawEdit.EnableHandleEdit;
            }
            catch (Exception)
            {
            }
            finally
            {
                m_initFlag = false;
            }
        }

        #region オブジェクト系
        private void Event_tbObj_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignored while m_initFlag is set; otherwise the button's new state goes to the
                // drawer's vertex or face selection flag.
                if (m_initFlag)
                    return;

                var obj = sender as ToolStripButton;
                if (obj == null)
                    return;
                if (obj == tbObj1_Vertex)
                {
                    m_pmxDrawEdit.EnableSelect_Vertex = tbObj1_Vertex.Checked;
                }
                else if (obj == tbObj2_Face)
                {
                    m_pmxDrawEdit.EnableSelect_Face = tbObj2_Face.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 範囲系クリック
        /// </summary>
        private void Event_tbRegion_Click(object sender, EventArgs e)
        {
            try
            {
                // The region buttons do not check on click, so this handler gives radio behaviour:
                // clear all six, then set the drawer's mode and light the clicked one. The
                // SelectMode change raises SelectModeChanged, so RefferToolState runs as well and
                // agrees with this result.
                if (m_initFlag)
                    return;

                var obj = sender as ToolStripButton;
                if (obj == null)
                    return;

                tbRegion0_Point.Checked = false;
                tbRegion1_Box.Checked = false;
                tbRegion2_Arc.Checked = false;
                tbRegion3_Face.Checked = false;
                tbRegion4_Phi.Checked = false;
                tbRegion5_Free.Checked = false;

                if (obj == tbRegion0_Point)
                {
                    m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Point;
                    tbRegion0_Point.Checked = true;
                }
                else if (obj == tbRegion1_Box)
                {
                    m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Box;
                    tbRegion1_Box.Checked = true;
                }
                else if (obj == tbRegion2_Arc)
                {
                    m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Arc;
                    tbRegion2_Arc.Checked = true;
                }
                else if (obj == tbRegion3_Face)
                {
                    m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Face;
                    tbRegion3_Face.Checked = true;
                }
                else if (obj == tbRegion4_Phi)
                {
                    m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Phi;
                    tbRegion4_Phi.Checked = true;
                }
                else if (obj == tbRegion5_Free)
                {
                    m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Free;
                    tbRegion5_Free.Checked = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 操作名クリックの設定
        /// </summary>
        private void Event_tbOp_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignored while m_initFlag is set, which the VisibleChanged handlers raise when
                // they sync these buttons.
                if (m_initFlag)
                    return;

                var obj = sender as ToolStripButton;
                if (obj == null)
                    return;
                if (obj == tbOp1_Setting)
                {
                    m_settingViewL.Visible = tbOp1_Setting.Checked;
                }
                else if (obj == tbOp2_Object)
                {
                    ObjectSelect.Visible = tbOp2_Object.Checked;
                }
                else if (obj == tbOp3_Mask)
                {
                    m_selectView.Visible = tbOp3_Mask.Checked;
                }
                else if (obj == tbOp4_Edit)
                {
                    m_editView.Visible = tbOp4_Edit.Checked;
                }
                else if (obj == tbOp6_Guide)
                {
                    m_guideView.Visible = tbOp6_Guide.Checked;
                }
                else if (obj == tbOp7_Sub)
                {
                    m_subView.Visible = tbOp7_Sub.Checked;
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 表示に合わせてカメラ Controlの位置の調整
        /// </summary>
        private void pict1_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Both camera controls are moved to pict1's top while keeping their own X; each is
                // anchored to the top right of its panel.
                cmCtrl1.Location = new System.Drawing.Point(
                    cmCtrl1.Location.X, pict1.Location.Y);

                cmCtrl2.Location = new System.Drawing.Point(
                    cmCtrl2.Location.X, pict1.Location.Y);

                this.Invalidate(true);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// 追加表示設定切り替え
        /// </summary>
        private void MenuItem_OptionVisible_Click(object sender, EventArgs e)
        {
            try
            {
                // Flips both bars through OptionVisible, which also updates this menu item's
                // check.
                this.OptionVisible = !this.OptionVisible;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// アーカイブへ新規保存
        /// </summary>
        private void MenuItem_Archive_Push_Click(object sender, EventArgs e)
        {
            try
            {
                this.PushArchive_CurrentPmx();
            }
            catch
            {
            }
        }

        /// <summary>
        /// アーカイブから選択
        /// </summary>
        private void MenuItem_Archive_Select_Click(object sender, EventArgs e)
        {
            try
            {
                // The current edit copy is pushed to the archive before loading, so the state
                // being replaced can be picked again later; since the push appends, ix still
                // points at the chosen entry. The entry is loaded into the existing m_editPmx with
                // FromPmxS, the left view is reset and the differences recomputed. A join request
                // returns after the push without loading.
                using (var form = new PmxStoreForm(PmxStoreForm.PmxArchives))
                {
                    form.EnableJoin = false;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        int ix = form.SelectedPmx;
                        if (ix >= 0)
                        {
                            if (PmxStoreForm.PmxArchives.Count > 0)
                            {
                                this.PushArchive_CurrentPmx(); // 戻し可能に

                                var item = PmxStoreForm.PmxArchives[ix];
                                if (form.JoinPmx)
                                {
                                    return;
                                }

                                // 解析不能問題修正のためコピーする
                                m_editPmx.FromPmxS(item.Pmx);
                                m_pmxDrawEdit.SetPMX(m_editPmx, null);
                                m_pmxDrawEdit.UpdateDraw();
                                int diff = this.UpdateMorphState(m_control.LimitValue);
                                m_control.DiffVertexCountText = diff.ToString();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 現在のモデルを追加する
        /// </summary>
        private void PushArchive_CurrentPmx()
        {
            // Stores a clone of the left drawer's model, tagged with the base model's file path
            // and the current time.
            PmxStoreForm.PmxArchives.Add(new PmxStoreForm.PMXStoreInfo
            {
                Pmx = m_pmxDrawEdit.Pmx.Clone(),
                Path = m_pmx.FilePath,
                Time = DateTime.Now,
            });
        }
        /// <summary>
        /// ショートカット
        /// </summary>
        private void MorphEditForm_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is on, so this runs before the focused control. Keys with Ctrl, Shift
                // or Alt are left to the menu shortcuts. Digits set the select mode (1 Point, 2
                // Box, 3 Arc, 4 Free, 5 Face, 6 Phi); H, V and F flip toolbar buttons whose
                // handlers apply the change; Return asks the control window to update the morph.
                // Any other key returns without a redraw.
                if (e.Control || e.Shift || e.Alt)
                    return;

                var key = e.KeyCode;
                switch (key)
                {
                    // 範囲モード(1～6)
                    case Keys.D1: m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Point; break;
                    case Keys.D2: m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Box; break;
                    case Keys.D3: m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Arc; break;
                    case Keys.D4: m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Free; break;
                    case Keys.D5: m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Face; break;
                    case Keys.D6: m_pmxDrawEdit.SelectMode = PMXDraw.SelectModeType.Phi; break;
                    // 操作モード(h, v, f)
                    case Keys.H: tbOpC1_Handle.Checked = !tbOpC1_Handle.Checked; break;
                    case Keys.V: tbObj1_Vertex.Checked = !tbObj1_Vertex.Checked; break;
                    case Keys.F: tbObj2_Face.Checked = !tbObj2_Face.Checked; break;
                    // 表示モード(x, n, z, w, o)
                    case Keys.X: m_pmxDrawEdit.Option_VertexEf.EnableVertex = !m_pmxDrawEdit.Option_VertexEf.EnableVertex; break;
                    
                    case Keys.N:
                        // 法线表示
                        m_pmxDrawEdit.Option_VertexEf.EnableNormal = !m_pmxDrawEdit.Option_VertexEf.EnableNormal;
                        // Selected-vertex normals follow the all-normals toggle.
                        m_pmxDrawEdit.Option_VertexEf.EnableSelectedNormal = m_pmxDrawEdit.Option_VertexEf.EnableNormal;
                        break;
                    
                    case Keys.Z: vtCtrl.TB_FrontVertex.Checked = !vtCtrl.TB_FrontVertex.Checked; break;
                    
                    case Keys.W:
                        // W toggles between Solid and SolidWire, and any other show state becomes
                        // SolidWire; InitializeView then refreshes the left settings window.
                        if (m_pmxDrawEdit.ShowState == PMXDraw.ShowStateType.SolidWire)
                            m_pmxDrawEdit.ShowState = PMXDraw.ShowStateType.Solid;
                        else
                            m_pmxDrawEdit.ShowState = PMXDraw.ShowStateType.SolidWire;
                        // 設定を更新する
                        m_settingViewL.InitializeView();
                        break;
                    
                    case Keys.O: vtCtrl.TB_PerseOff.Checked = !vtCtrl.TB_PerseOff.Checked; break;
                    
                    // ダイアログ系
                    case Keys.Return:
                        m_control.UpdateMorph();
                        break;

                    default: return;
                }
                m_pmxDrawEdit.UpdateDraw();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Closes the helper windows and disposes both drawers before the designer components
            // and the base form; each field is set to null so a second call skips it.
            if (m_selectView != null)
            {
                m_selectView.Close();
                m_selectView = null;
            }
            if (m_editView != null)
            {
                m_editView.Close();
                m_editView = null;
            }
            if (m_settingViewR != null)
            {
                m_settingViewR.Close();
                m_settingViewR = null;
            }
            if (m_settingViewL != null)
            {
                m_settingViewL.Close();
                m_settingViewL = null;
            }
            if (m_subView != null)
            {
                m_subView.Close();
                m_subView = null;
            }
            if (m_pmxDrawCheck != null)
            {
                m_pmxDrawCheck.Dispose();
                m_pmxDrawCheck = null;
            }
            if (m_pmxDrawEdit != null)
            {
                m_pmxDrawEdit.Dispose();
                m_pmxDrawEdit = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer layout: the menus, the split container holding pict1 and pict2 with their
        /// camera controls, the bottom view tool control and the operation toolbar. It wires the
        /// menu Click handlers, the picture double-click and size handlers, and the form's
        /// VisibleChanged and KeyDown, and turns KeyPreview on. Its last call passes the form to
        /// ldr.Instance.load_resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.ExtMenuStrip();
            this.MenuItem_File = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Edit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Update = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Undo = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Redo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_Archive = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Archive_Select = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Archive_Push = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectAllObject = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_UndoSelectObject = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ShowAllVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CollectVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_RemoveVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VertexSelectFace = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SelectFace_SelectVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MirrorEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_MirrorEdit_All = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_MirrorEdit_Range = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_SelectEditVertex = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_InitializeEdit_Select = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_InitializeEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_View = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_Config = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_ConfigR = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Init = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_CameraRotateOrg_Vertex = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CameraRotateOrg_Bone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_ObjectSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VertexShow = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_VertexEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_VertexGuide = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_SubView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_MoveCursor = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.MenuItem_OptionVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.MenuItem_CCSync = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.cmCtrl1 = new PmxViewForm.CameraCtrl();
            this.pict1 = new SDXLib.SingleBufferedPictureBox();
            this.cmCtrl2 = new PmxViewForm.CameraCtrl();
            this.pict2 = new SDXLib.SingleBufferedPictureBox();
            this.vtCtrl = new ViewToolCtrl();
            this.tsOperate = new System.Windows.Forms.ExtToolStrip();
            this.tbTitle1_Select = new System.Windows.Forms.ToolStripLabel();
            this.tbObj1_Vertex = new System.Windows.Forms.ToolStripButton();
            this.tbObj2_Face = new System.Windows.Forms.ToolStripButton();
            this.tbObj3_Bone = new System.Windows.Forms.ToolStripButton();
            this.tbObj4_Body = new System.Windows.Forms.ToolStripButton();
            this.tbObj5_Joint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tbTitle2_Region = new System.Windows.Forms.ToolStripLabel();
            this.tbRegion0_Point = new System.Windows.Forms.ToolStripButton();
            this.tbRegion1_Box = new System.Windows.Forms.ToolStripButton();
            this.tbRegion5_Free = new System.Windows.Forms.ToolStripButton();
            this.tbRegion2_Arc = new System.Windows.Forms.ToolStripButton();
            this.tbRegion3_Face = new System.Windows.Forms.ToolStripButton();
            this.tbRegion4_Phi = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tbTitle3_Operate = new System.Windows.Forms.ToolStripLabel();
            this.tbOp1_Setting = new System.Windows.Forms.ToolStripButton();
            this.tbOp2_Object = new System.Windows.Forms.ToolStripButton();
            this.tbOp3_Mask = new System.Windows.Forms.ToolStripButton();
            this.tbOp4_Edit = new System.Windows.Forms.ToolStripButton();
            this.tbOp6_Guide = new System.Windows.Forms.ToolStripButton();
            this.tbOp7_Sub = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tbOpC1_Handle = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pict2)).BeginInit();
            this.tsOperate.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_File,
            this.MenuItem_Edit,
            this.MenuItem_View});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(858, 26);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // MenuItem_File
            // 
            this.MenuItem_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Open,
            this.MenuItem_Save});
            this.MenuItem_File.Name = "MenuItem_File";
            this.MenuItem_File.Size = new System.Drawing.Size(85, 22);
            this.MenuItem_File.Text = "文件(&F)";
            // 
            // MenuItem_Open
            // 
            this.MenuItem_Open.Name = "MenuItem_Open";
            this.MenuItem_Open.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.MenuItem_Open.Size = new System.Drawing.Size(275, 22);
            this.MenuItem_Open.Text = "载入模型文件(&O)";
            this.MenuItem_Open.Click += new System.EventHandler(this.MenuItem_Open_Click);
            // 
            // MenuItem_Save
            // 
            this.MenuItem_Save.Name = "MenuItem_Save";
            this.MenuItem_Save.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.MenuItem_Save.Size = new System.Drawing.Size(275, 22);
            this.MenuItem_Save.Text = "保存编辑模型(&S)";
            this.MenuItem_Save.Click += new System.EventHandler(this.MenuItem_Save_Click);
            // 
            // MenuItem_Edit
            // 
            this.MenuItem_Edit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Update,
            this.toolStripMenuItem11,
            this.MenuItem_Undo,
            this.MenuItem_Redo,
            this.toolStripMenuItem9,
            this.MenuItem_Archive,
            this.toolStripSeparator1,
            this.MenuItem_SelectAllObject,
            this.MenuItem_UndoSelectObject,
            this.toolStripMenuItem15,
            this.MenuItem_ShowAllVertex,
            this.toolStripMenuItem5,
            this.MenuItem_SelectVertex,
            this.MenuItem_SelectFace,
            this.toolStripMenuItem1,
            this.MenuItem_MirrorEdit,
            this.toolStripMenuItem8,
            this.MenuItem_SelectEditVertex,
            this.toolStripMenuItem13,
            this.MenuItem_InitializeEdit_Select,
            this.MenuItem_InitializeEdit});
            this.MenuItem_Edit.Name = "MenuItem_Edit";
            this.MenuItem_Edit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.MenuItem_Edit.Size = new System.Drawing.Size(61, 22);
            this.MenuItem_Edit.Text = "编辑(&E)";
            // 
            // MenuItem_Update
            // 
            this.MenuItem_Update.Name = "MenuItem_Update";
            this.MenuItem_Update.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U)));
            this.MenuItem_Update.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_Update.Text = "更新(&P)";
            this.MenuItem_Update.Click += new System.EventHandler(this.MenuItem_Update_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(309, 6);
            // 
            // MenuItem_Undo
            // 
            this.MenuItem_Undo.Name = "MenuItem_Undo";
            this.MenuItem_Undo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
            this.MenuItem_Undo.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_Undo.Text = "撤销(&U)";
            this.MenuItem_Undo.Click += new System.EventHandler(this.MenuItem_Undo_Click);
            // 
            // MenuItem_Redo
            // 
            this.MenuItem_Redo.Name = "MenuItem_Redo";
            this.MenuItem_Redo.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Y)));
            this.MenuItem_Redo.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_Redo.Text = "重做(&R)";
            this.MenuItem_Redo.Click += new System.EventHandler(this.MenuItem_Redo_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(309, 6);
            // 
            // MenuItem_Archive
            // 
            this.MenuItem_Archive.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Archive_Select,
            this.MenuItem_Archive_Push});
            this.MenuItem_Archive.Name = "MenuItem_Archive";
            this.MenuItem_Archive.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_Archive.Text = "管理文档(&A)";
            // 
            // MenuItem_Archive_Select
            // 
            this.MenuItem_Archive_Select.Name = "MenuItem_Archive_Select";
            this.MenuItem_Archive_Select.Size = new System.Drawing.Size(213, 22);
            this.MenuItem_Archive_Select.Text = "从文档中选择(&S)";
            this.MenuItem_Archive_Select.Click += new System.EventHandler(this.MenuItem_Archive_Select_Click);
            // 
            // MenuItem_Archive_Push
            // 
            this.MenuItem_Archive_Push.Name = "MenuItem_Archive_Push";
            this.MenuItem_Archive_Push.Size = new System.Drawing.Size(213, 22);
            this.MenuItem_Archive_Push.Text = "往文档追加保存(&P)";
            this.MenuItem_Archive_Push.Click += new System.EventHandler(this.MenuItem_Archive_Push_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(309, 6);
            // 
            // MenuItem_SelectAllObject
            // 
            this.MenuItem_SelectAllObject.Name = "MenuItem_SelectAllObject";
            this.MenuItem_SelectAllObject.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.MenuItem_SelectAllObject.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_SelectAllObject.Text = "选择所有物体(&A)";
            this.MenuItem_SelectAllObject.Click += new System.EventHandler(this.MenuItem_SelectAllObject_Click);
            // 
            // MenuItem_UndoSelectObject
            // 
            this.MenuItem_UndoSelectObject.Name = "MenuItem_UndoSelectObject";
            this.MenuItem_UndoSelectObject.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
            this.MenuItem_UndoSelectObject.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_UndoSelectObject.Text = "之前的选择状态(&U)";
            this.MenuItem_UndoSelectObject.Click += new System.EventHandler(this.MenuItem_UndoSelectObject_Click);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(309, 6);
            // 
            // MenuItem_ShowAllVertex
            // 
            this.MenuItem_ShowAllVertex.Name = "MenuItem_ShowAllVertex";
            this.MenuItem_ShowAllVertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.J)));
            this.MenuItem_ShowAllVertex.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_ShowAllVertex.Text = "解除顶点显示的压缩(&J)";
            this.MenuItem_ShowAllVertex.Click += new System.EventHandler(this.MenuItem_ShowAllVertex_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(309, 6);
            // 
            // MenuItem_SelectVertex
            // 
            this.MenuItem_SelectVertex.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CollectVertex,
            this.MenuItem_RemoveVertex,
            this.MenuItem_VertexSelectFace});
            this.MenuItem_SelectVertex.Name = "MenuItem_SelectVertex";
            this.MenuItem_SelectVertex.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_SelectVertex.Text = "选择顶点(&V)";
            // 
            // MenuItem_CollectVertex
            // 
            this.MenuItem_CollectVertex.Name = "MenuItem_CollectVertex";
            this.MenuItem_CollectVertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K)));
            this.MenuItem_CollectVertex.Size = new System.Drawing.Size(187, 22);
            this.MenuItem_CollectVertex.Text = "压缩(&K)";
            this.MenuItem_CollectVertex.Click += new System.EventHandler(this.MenuItem_CollectVertex_Click);
            // 
            // MenuItem_RemoveVertex
            // 
            this.MenuItem_RemoveVertex.Name = "MenuItem_RemoveVertex";
            this.MenuItem_RemoveVertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
            this.MenuItem_RemoveVertex.Size = new System.Drawing.Size(187, 22);
            this.MenuItem_RemoveVertex.Text = "非显示(&R)";
            this.MenuItem_RemoveVertex.Click += new System.EventHandler(this.MenuItem_RemoveVertex_Click);
            // 
            // MenuItem_VertexSelectFace
            // 
            this.MenuItem_VertexSelectFace.Name = "MenuItem_VertexSelectFace";
            this.MenuItem_VertexSelectFace.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.F)));
            this.MenuItem_VertexSelectFace.Size = new System.Drawing.Size(187, 22);
            this.MenuItem_VertexSelectFace.Text = "面的显示(&F)";
            this.MenuItem_VertexSelectFace.Click += new System.EventHandler(this.MenuItem_SelectFace_Click);
            // 
            // MenuItem_SelectFace
            // 
            this.MenuItem_SelectFace.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_SelectFace_SelectVertex});
            this.MenuItem_SelectFace.Name = "MenuItem_SelectFace";
            this.MenuItem_SelectFace.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_SelectFace.Text = "选择面(&F)";
            // 
            // MenuItem_SelectFace_SelectVertex
            // 
            this.MenuItem_SelectFace_SelectVertex.Name = "MenuItem_SelectFace_SelectVertex";
            this.MenuItem_SelectFace_SelectVertex.Size = new System.Drawing.Size(178, 22);
            this.MenuItem_SelectFace_SelectVertex.Text = "选择关联顶点(&S)";
            this.MenuItem_SelectFace_SelectVertex.Click += new System.EventHandler(this.MenuItem_SelectFace_SelectVertex_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(309, 6);
            // 
            // MenuItem_MirrorEdit
            // 
            this.MenuItem_MirrorEdit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_MirrorEdit_All,
            this.MenuItem_MirrorEdit_Range});
            this.MenuItem_MirrorEdit.Name = "MenuItem_MirrorEdit";
            this.MenuItem_MirrorEdit.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_MirrorEdit.Text = "应用编辑顶点的镜像(&M)";
            // 
            // MenuItem_MirrorEdit_All
            // 
            this.MenuItem_MirrorEdit_All.Name = "MenuItem_MirrorEdit_All";
            this.MenuItem_MirrorEdit_All.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
            this.MenuItem_MirrorEdit_All.Size = new System.Drawing.Size(251, 22);
            this.MenuItem_MirrorEdit_All.Text = "全部编辑完毕的顶点(&A)";
            this.MenuItem_MirrorEdit_All.Click += new System.EventHandler(this.MenuItem_MirrorEdit_All_Click);
            // 
            // MenuItem_MirrorEdit_Range
            // 
            this.MenuItem_MirrorEdit_Range.Name = "MenuItem_MirrorEdit_Range";
            this.MenuItem_MirrorEdit_Range.Size = new System.Drawing.Size(251, 22);
            this.MenuItem_MirrorEdit_Range.Text = "选择顶点(&V)";
            this.MenuItem_MirrorEdit_Range.Click += new System.EventHandler(this.MenuItem_MirrorEdit_Range_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(309, 6);
            // 
            // MenuItem_SelectEditVertex
            // 
            this.MenuItem_SelectEditVertex.Name = "MenuItem_SelectEditVertex";
            this.MenuItem_SelectEditVertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.MenuItem_SelectEditVertex.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_SelectEditVertex.Text = "选择编辑顶点(S)";
            this.MenuItem_SelectEditVertex.Click += new System.EventHandler(this.MenuItem_SelectEditVertex_Click);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(309, 6);
            // 
            // MenuItem_InitializeEdit_Select
            // 
            this.MenuItem_InitializeEdit_Select.Name = "MenuItem_InitializeEdit_Select";
            this.MenuItem_InitializeEdit_Select.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.MenuItem_InitializeEdit_Select.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_InitializeEdit_Select.Text = "初始化顶点编辑-仅选择顶点(L)";
            this.MenuItem_InitializeEdit_Select.Click += new System.EventHandler(this.MenuItem_InitializeEdit_Select_Click);
            // 
            // MenuItem_InitializeEdit
            // 
            this.MenuItem_InitializeEdit.Name = "MenuItem_InitializeEdit";
            this.MenuItem_InitializeEdit.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.MenuItem_InitializeEdit.Size = new System.Drawing.Size(312, 22);
            this.MenuItem_InitializeEdit.Text = "初始化顶点编辑(I)";
            this.MenuItem_InitializeEdit.Click += new System.EventHandler(this.MenuItem_InitializeEdit_Click);
            // 
            // MenuItem_View
            // 
            this.MenuItem_View.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_Config,
            this.MenuItem_ConfigR,
            this.toolStripMenuItem12,
            this.MenuItem_CameraRotateOrg,
            this.toolStripMenuItem2,
            this.MenuItem_ObjectSelect,
            this.toolStripMenuItem14,
            this.MenuItem_VertexShow,
            this.MenuItem_VertexEdit,
            this.toolStripMenuItem4,
            this.MenuItem_VertexGuide,
            this.MenuItem_SubView,
            this.toolStripMenuItem6,
            this.MenuItem_MoveCursor,
            this.toolStripMenuItem3,
            this.MenuItem_OptionVisible,
            this.MenuItem_CCSync});
            this.MenuItem_View.Name = "MenuItem_View";
            this.MenuItem_View.Size = new System.Drawing.Size(62, 22);
            this.MenuItem_View.Text = "显示(&V)";
            // 
            // MenuItem_Config
            // 
            this.MenuItem_Config.Name = "MenuItem_Config";
            this.MenuItem_Config.ShortcutKeys = System.Windows.Forms.Keys.F1;
            this.MenuItem_Config.Size = new System.Drawing.Size(238, 22);
            this.MenuItem_Config.Text = "显示设定 - 左(&S)";
            this.MenuItem_Config.Click += new System.EventHandler(this.MenuItem_Config_Click);
            // 
            // MenuItem_ConfigR
            // 
            this.MenuItem_ConfigR.Name = "MenuItem_ConfigR";
            this.MenuItem_ConfigR.Size = new System.Drawing.Size(238, 22);
            this.MenuItem_ConfigR.Text = "显示设定 - 右(&R)";
            this.MenuItem_ConfigR.Click += new System.EventHandler(this.MenuItem_ConfigR_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(235, 6);
            // 
            // MenuItem_CameraRotateOrg
            // 
            this.MenuItem_CameraRotateOrg.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MenuItem_CameraRotateOrg_Init,
            this.toolStripMenuItem10,
            this.MenuItem_CameraRotateOrg_Vertex,
            this.MenuItem_CameraRotateOrg_Bone});
            this.MenuItem_CameraRotateOrg.Name = "MenuItem_CameraRotateOrg";
            this.MenuItem_CameraRotateOrg.Size = new System.Drawing.Size(238, 22);
            this.MenuItem_CameraRotateOrg.Text = "视点旋转中心(&C)";
            // 
            // MenuItem_CameraRotateOrg_Init
            // 
            this.MenuItem_CameraRotateOrg_Init.Name = "MenuItem_CameraRotateOrg_Init";
            this.MenuItem_CameraRotateOrg_Init.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D1)));
            this.MenuItem_CameraRotateOrg_Init.Size = new System.Drawing.Size(200, 22);
            this.MenuItem_CameraRotateOrg_Init.Text = "初始化(&I)";
            this.MenuItem_CameraRotateOrg_Init.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Init_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(197, 6);
            // 
            // MenuItem_CameraRotateOrg_Vertex
            // 
            this.MenuItem_CameraRotateOrg_Vertex.Name = "MenuItem_CameraRotateOrg_Vertex";
            this.MenuItem_CameraRotateOrg_Vertex.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D2)));
            this.MenuItem_CameraRotateOrg_Vertex.Size = new System.Drawing.Size(200, 22);
            this.MenuItem_CameraRotateOrg_Vertex.Text = "选择顶点(&V)";
            this.MenuItem_CameraRotateOrg_Vertex.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Vertex_Click);
            // 
            // MenuItem_CameraRotateOrg_Bone
            // 
            this.MenuItem_CameraRotateOrg_Bone.Enabled = false;
            this.MenuItem_CameraRotateOrg_Bone.Name = "MenuItem_CameraRotateOrg_Bone";
            this.MenuItem_CameraRotateOrg_Bone.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D3)));
            this.MenuItem_CameraRotateOrg_Bone.Size = new System.Drawing.Size(200, 22);
            this.MenuItem_CameraRotateOrg_Bone.Text = "选择骨架(&B)";
            this.MenuItem_CameraRotateOrg_Bone.Click += new System.EventHandler(this.MenuItem_CameraRotateOrg_Bone_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(235, 6);
            // 
            // MenuItem_ObjectSelect
            // 
            this.MenuItem_ObjectSelect.Name = "MenuItem_ObjectSelect";
            this.MenuItem_ObjectSelect.ShortcutKeys = System.Windows.Forms.Keys.F2;
            this.MenuItem_ObjectSelect.Size = new System.Drawing.Size(238, 22);
            this.MenuItem_ObjectSelect.Text = "管理选择的物体(&O)";
            this.MenuItem_ObjectSelect.Click += new System.EventHandler(this.MenuItem_ObjectSelect_Click);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(235, 6);
            // 
            // MenuItem_VertexShow
            // 
            this.MenuItem_VertexShow.Name = "MenuItem_VertexShow";
            this.MenuItem_VertexShow.ShortcutKeys = System.Windows.Forms.Keys.F3;
            this.MenuItem_VertexShow.Size = new System.Drawing.Size(238, 22);
            this.MenuItem_VertexShow.Text = "屏蔽顶点／材质(&M)";
            this.MenuItem_VertexShow.Click += new System.EventHandler(this.MenuItem_VertexShow_Click);
            // 
            // MenuItem_VertexEdit
            // 
            this.MenuItem_VertexEdit.Name = "MenuItem_VertexEdit";
            this.MenuItem_VertexEdit.ShortcutKeys = System.Windows.Forms.Keys.F4;
            this.MenuItem_VertexEdit.Size = new System.Drawing.Size(238, 22);
            this.MenuItem_VertexEdit.Text = "物体操作(&E)";
            this.MenuItem_VertexEdit.Click += new System.EventHandler(this.MenuItem_VertexEdit_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(235, 6);
            // 
            // MenuItem_VertexGuide
            // 
            this.MenuItem_VertexGuide.Name = "MenuItem_VertexGuide";
            this.MenuItem_VertexGuide.ShortcutKeys = System.Windows.Forms.Keys.F7;
            this.MenuItem_VertexGuide.Size = new System.Drawing.Size(238, 22);
            this.MenuItem_VertexGuide.Text = "选择引导(&G)";
            this.MenuItem_VertexGuide.Click += new System.EventHandler(this.MenuItem_VertexGuide_Click);
            // 
            // MenuItem_SubView
            // 
            this.MenuItem_SubView.Name = "MenuItem_SubView";
            this.MenuItem_SubView.ShortcutKeys = System.Windows.Forms.Keys.F8;
            this.MenuItem_SubView.Size = new System.Drawing.Size(238, 22);
            this.MenuItem_SubView.Text = "副画面(&V)";
            this.MenuItem_SubView.Click += new System.EventHandler(this.MenuItem_SubView_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(235, 6);
            // 
            // MenuItem_MoveCursor
            // 
            this.MenuItem_MoveCursor.Checked = true;
            this.MenuItem_MoveCursor.CheckOnClick = true;
            this.MenuItem_MoveCursor.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_MoveCursor.Name = "MenuItem_MoveCursor";
            this.MenuItem_MoveCursor.Size = new System.Drawing.Size(238, 22);
            this.MenuItem_MoveCursor.Text = "子窗口显示时指针移动(&U)";
            this.MenuItem_MoveCursor.ToolTipText = "以点击右键来表示选择";
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(235, 6);
            // 
            // MenuItem_OptionVisible
            // 
            this.MenuItem_OptionVisible.Checked = true;
            this.MenuItem_OptionVisible.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MenuItem_OptionVisible.Name = "MenuItem_OptionVisible";
            this.MenuItem_OptionVisible.Size = new System.Drawing.Size(238, 22);
            this.MenuItem_OptionVisible.Text = "追加显示栏(&O)";
            this.MenuItem_OptionVisible.Click += new System.EventHandler(this.MenuItem_OptionVisible_Click);
            // 
            // MenuItem_CCSync
            // 
            this.MenuItem_CCSync.Name = "MenuItem_CCSync";
            this.MenuItem_CCSync.Size = new System.Drawing.Size(238, 22);
            this.MenuItem_CCSync.Text = "同步相机操作(&S)";
            this.MenuItem_CCSync.CheckedChanged += new System.EventHandler(this.MenuItem_CCSync_CheckedChanged);
            this.MenuItem_CCSync.Click += new System.EventHandler(this.MenuItem_CCSync_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 51);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.cmCtrl1);
            this.splitContainer1.Panel1.Controls.Add(this.pict1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.cmCtrl2);
            this.splitContainer1.Panel2.Controls.Add(this.pict2);
            this.splitContainer1.Size = new System.Drawing.Size(858, 486);
            this.splitContainer1.SplitterDistance = 434;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 2;
            // 
            // cmCtrl1
            // 
            this.cmCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmCtrl1.EnableOp1 = true;
            this.cmCtrl1.EnableOp2 = true;
            this.cmCtrl1.EnableOp3 = true;
            this.cmCtrl1.EnableOp4 = true;
            this.cmCtrl1.Location = new System.Drawing.Point(338, 0);
            this.cmCtrl1.Margin = new System.Windows.Forms.Padding(0);
            this.cmCtrl1.Name = "cmCtrl1";
            this.cmCtrl1.Size = new System.Drawing.Size(96, 24);
            this.cmCtrl1.TabIndex = 0;
            this.cmCtrl1.TargetCameraControler = 0;
            // 
            // pict1
            // 
            this.pict1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pict1.Location = new System.Drawing.Point(0, 0);
            this.pict1.Name = "pict1";
            this.pict1.Size = new System.Drawing.Size(434, 486);
            this.pict1.TabIndex = 0;
            this.pict1.TabStop = false;
            this.pict1.SizeChanged += new System.EventHandler(this.pict1_SizeChanged);
            this.pict1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pict1_MouseDoubleClick);
            // 
            // cmCtrl2
            // 
            this.cmCtrl2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmCtrl2.EnableOp1 = true;
            this.cmCtrl2.EnableOp2 = true;
            this.cmCtrl2.EnableOp3 = true;
            this.cmCtrl2.EnableOp4 = true;
            this.cmCtrl2.Location = new System.Drawing.Point(327, 0);
            this.cmCtrl2.Margin = new System.Windows.Forms.Padding(0);
            this.cmCtrl2.Name = "cmCtrl2";
            this.cmCtrl2.Size = new System.Drawing.Size(96, 24);
            this.cmCtrl2.TabIndex = 0;
            this.cmCtrl2.TargetCameraControler = 0;
            // 
            // pict2
            // 
            this.pict2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pict2.Location = new System.Drawing.Point(0, 0);
            this.pict2.Name = "pict2";
            this.pict2.Size = new System.Drawing.Size(423, 486);
            this.pict2.TabIndex = 0;
            this.pict2.TabStop = false;
            this.pict2.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pict2_MouseDoubleClick);
            // 
            // vtCtrl
            // 
            this.vtCtrl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vtCtrl.Location = new System.Drawing.Point(0, 537);
            this.vtCtrl.Name = "vtCtrl";
            this.vtCtrl.Size = new System.Drawing.Size(858, 25);
            this.vtCtrl.TabIndex = 3;
            // 
            // tsOperate
            // 
            this.tsOperate.BackColor = System.Drawing.SystemColors.Control;
            this.tsOperate.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tbTitle1_Select,
            this.tbObj1_Vertex,
            this.tbObj2_Face,
            this.tbObj3_Bone,
            this.tbObj4_Body,
            this.tbObj5_Joint,
            this.toolStripSeparator2,
            this.tbTitle2_Region,
            this.tbRegion0_Point,
            this.tbRegion1_Box,
            this.tbRegion5_Free,
            this.tbRegion2_Arc,
            this.tbRegion3_Face,
            this.tbRegion4_Phi,
            this.toolStripSeparator3,
            this.tbTitle3_Operate,
            this.tbOp1_Setting,
            this.tbOp2_Object,
            this.tbOp3_Mask,
            this.tbOp4_Edit,
            this.tbOp6_Guide,
            this.tbOp7_Sub,
            this.toolStripSeparator5,
            this.tbOpC1_Handle});
            this.tsOperate.Location = new System.Drawing.Point(0, 26);
            this.tsOperate.Name = "tsOperate";
            this.tsOperate.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.tsOperate.Size = new System.Drawing.Size(858, 25);
            this.tsOperate.TabIndex = 4;
            this.tsOperate.Text = "toolStrip1";
            // 
            // tbTitle1_Select
            // 
            this.tbTitle1_Select.Name = "tbTitle1_Select";
            this.tbTitle1_Select.Size = new System.Drawing.Size(37, 22);
            this.tbTitle1_Select.Text = "选择:";
            // 
            // tbObj1_Vertex
            // 
            this.tbObj1_Vertex.BackColor = System.Drawing.SystemColors.Control;
            this.tbObj1_Vertex.CheckOnClick = true;
            this.tbObj1_Vertex.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj1_Vertex.Image = global::PmxEditorLib.Properties.Resources.tbObj1_Vertex;
            this.tbObj1_Vertex.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbObj1_Vertex.Name = "tbObj1_Vertex";
            this.tbObj1_Vertex.Size = new System.Drawing.Size(24, 22);
            this.tbObj1_Vertex.Text = "顶";
            this.tbObj1_Vertex.ToolTipText = "顶点";
            // 
            // tbObj2_Face
            // 
            this.tbObj2_Face.BackColor = System.Drawing.SystemColors.Control;
            this.tbObj2_Face.CheckOnClick = true;
            this.tbObj2_Face.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj2_Face.Image = global::PmxEditorLib.Properties.Resources.tbObj2_Face;
            this.tbObj2_Face.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbObj2_Face.Name = "tbObj2_Face";
            this.tbObj2_Face.Size = new System.Drawing.Size(24, 22);
            this.tbObj2_Face.Text = "面";
            // 
            // tbObj3_Bone
            // 
            this.tbObj3_Bone.BackColor = System.Drawing.SystemColors.Control;
            this.tbObj3_Bone.CheckOnClick = true;
            this.tbObj3_Bone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj3_Bone.Enabled = false;
            this.tbObj3_Bone.Image = global::PmxEditorLib.Properties.Resources.tbObj3_Bone;
            this.tbObj3_Bone.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbObj3_Bone.Name = "tbObj3_Bone";
            this.tbObj3_Bone.Size = new System.Drawing.Size(24, 22);
            this.tbObj3_Bone.Text = "骨";
            this.tbObj3_Bone.ToolTipText = "骨骼";
            // 
            // tbObj4_Body
            // 
            this.tbObj4_Body.BackColor = System.Drawing.SystemColors.Control;
            this.tbObj4_Body.CheckOnClick = true;
            this.tbObj4_Body.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj4_Body.Enabled = false;
            this.tbObj4_Body.Image = global::PmxEditorLib.Properties.Resources.tbObj4_Body;
            this.tbObj4_Body.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbObj4_Body.Name = "tbObj4_Body";
            this.tbObj4_Body.Size = new System.Drawing.Size(24, 22);
            this.tbObj4_Body.Text = "刚";
            this.tbObj4_Body.ToolTipText = "刚体";
            // 
            // tbObj5_Joint
            // 
            this.tbObj5_Joint.BackColor = System.Drawing.SystemColors.Control;
            this.tbObj5_Joint.CheckOnClick = true;
            this.tbObj5_Joint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbObj5_Joint.Enabled = false;
            this.tbObj5_Joint.Image = global::PmxEditorLib.Properties.Resources.tbObj5_Joint;
            this.tbObj5_Joint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbObj5_Joint.Name = "tbObj5_Joint";
            this.tbObj5_Joint.Size = new System.Drawing.Size(23, 22);
            this.tbObj5_Joint.Text = "J";
            this.tbObj5_Joint.ToolTipText = "Joint";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tbTitle2_Region
            // 
            this.tbTitle2_Region.Name = "tbTitle2_Region";
            this.tbTitle2_Region.Size = new System.Drawing.Size(37, 22);
            this.tbTitle2_Region.Text = "范围:";
            // 
            // tbRegion0_Point
            // 
            this.tbRegion0_Point.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion0_Point.Image = global::PmxEditorLib.Properties.Resources.tbRegion0_Point;
            this.tbRegion0_Point.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion0_Point.Name = "tbRegion0_Point";
            this.tbRegion0_Point.Size = new System.Drawing.Size(24, 22);
            this.tbRegion0_Point.Text = "・";
            this.tbRegion0_Point.ToolTipText = "・指定点";
            // 
            // tbRegion1_Box
            // 
            this.tbRegion1_Box.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion1_Box.Image = global::PmxEditorLib.Properties.Resources.tbRegion1_Box;
            this.tbRegion1_Box.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion1_Box.Name = "tbRegion1_Box";
            this.tbRegion1_Box.Size = new System.Drawing.Size(24, 22);
            this.tbRegion1_Box.Text = "□";
            this.tbRegion1_Box.ToolTipText = "□ BOX范围";
            // 
            // tbRegion5_Free
            // 
            this.tbRegion5_Free.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion5_Free.Image = global::PmxEditorLib.Properties.Resources.tbRegion5_Free;
            this.tbRegion5_Free.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion5_Free.Name = "tbRegion5_Free";
            this.tbRegion5_Free.Size = new System.Drawing.Size(23, 22);
            this.tbRegion5_Free.Text = "δ";
            this.tbRegion5_Free.ToolTipText = "δ 自由曲线范围";
            // 
            // tbRegion2_Arc
            // 
            this.tbRegion2_Arc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion2_Arc.Image = global::PmxEditorLib.Properties.Resources.tbRegion2_Arc;
            this.tbRegion2_Arc.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion2_Arc.Name = "tbRegion2_Arc";
            this.tbRegion2_Arc.Size = new System.Drawing.Size(24, 22);
            this.tbRegion2_Arc.Text = "○";
            this.tbRegion2_Arc.ToolTipText = "○ 圆形范围";
            // 
            // tbRegion3_Face
            // 
            this.tbRegion3_Face.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion3_Face.Image = global::PmxEditorLib.Properties.Resources.tbRegion3_Face;
            this.tbRegion3_Face.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion3_Face.Name = "tbRegion3_Face";
            this.tbRegion3_Face.Size = new System.Drawing.Size(24, 22);
            this.tbRegion3_Face.Text = "△";
            this.tbRegion3_Face.ToolTipText = "△ 面单位 : 頂点／仅面";
            // 
            // tbRegion4_Phi
            // 
            this.tbRegion4_Phi.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbRegion4_Phi.Image = global::PmxEditorLib.Properties.Resources.tbRegion4_Phi;
            this.tbRegion4_Phi.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbRegion4_Phi.Name = "tbRegion4_Phi";
            this.tbRegion4_Phi.Size = new System.Drawing.Size(23, 22);
            this.tbRegion4_Phi.Text = "Φ";
            this.tbRegion4_Phi.ToolTipText = "Φ 范围点(时常选择／可拖拽移动)";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // tbTitle3_Operate
            // 
            this.tbTitle3_Operate.Name = "tbTitle3_Operate";
            this.tbTitle3_Operate.Size = new System.Drawing.Size(37, 22);
            this.tbTitle3_Operate.Text = "子窗口:";
            // 
            // tbOp1_Setting
            // 
            this.tbOp1_Setting.CheckOnClick = true;
            this.tbOp1_Setting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp1_Setting.Image = global::PmxEditorLib.Properties.Resources.tbOp1_Setting;
            this.tbOp1_Setting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp1_Setting.Name = "tbOp1_Setting";
            this.tbOp1_Setting.Size = new System.Drawing.Size(24, 22);
            this.tbOp1_Setting.Text = "显";
            this.tbOp1_Setting.ToolTipText = "显示设定";
            // 
            // tbOp2_Object
            // 
            this.tbOp2_Object.CheckOnClick = true;
            this.tbOp2_Object.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp2_Object.Image = global::PmxEditorLib.Properties.Resources.tbOp2_Object;
            this.tbOp2_Object.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp2_Object.Name = "tbOp2_Object";
            this.tbOp2_Object.Size = new System.Drawing.Size(24, 22);
            this.tbOp2_Object.Text = "选";
            this.tbOp2_Object.ToolTipText = "管理选择物体";
            // 
            // tbOp3_Mask
            // 
            this.tbOp3_Mask.CheckOnClick = true;
            this.tbOp3_Mask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp3_Mask.Image = global::PmxEditorLib.Properties.Resources.tbOp3_Mask;
            this.tbOp3_Mask.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp3_Mask.Name = "tbOp3_Mask";
            this.tbOp3_Mask.Size = new System.Drawing.Size(24, 22);
            this.tbOp3_Mask.Text = "绞";
            this.tbOp3_Mask.ToolTipText = "屏蔽顶点／材质";
            // 
            // tbOp4_Edit
            // 
            this.tbOp4_Edit.CheckOnClick = true;
            this.tbOp4_Edit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp4_Edit.Image = global::PmxEditorLib.Properties.Resources.tbOp4_Edit;
            this.tbOp4_Edit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp4_Edit.Name = "tbOp4_Edit";
            this.tbOp4_Edit.Size = new System.Drawing.Size(24, 22);
            this.tbOp4_Edit.Text = "动";
            this.tbOp4_Edit.ToolTipText = "物体操作";
            // 
            // tbOp6_Guide
            // 
            this.tbOp6_Guide.CheckOnClick = true;
            this.tbOp6_Guide.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp6_Guide.Image = global::PmxEditorLib.Properties.Resources.tbOp6_Guide;
            this.tbOp6_Guide.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp6_Guide.Name = "tbOp6_Guide";
            this.tbOp6_Guide.Size = new System.Drawing.Size(23, 22);
            this.tbOp6_Guide.Text = "G";
            this.tbOp6_Guide.ToolTipText = "选择引导";
            // 
            // tbOp7_Sub
            // 
            this.tbOp7_Sub.CheckOnClick = true;
            this.tbOp7_Sub.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tbOp7_Sub.Image = global::PmxEditorLib.Properties.Resources.tbOp7_Sub;
            this.tbOp7_Sub.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbOp7_Sub.Name = "tbOp7_Sub";
            this.tbOp7_Sub.Size = new System.Drawing.Size(24, 22);
            this.tbOp7_Sub.Text = "宽度";
            this.tbOp7_Sub.ToolTipText = "副画面";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // tbOpC1_Handle
            // 
            this.tbOpC1_Handle.CheckOnClick = true;
            this.tbOpC1_Handle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tbOpC1_Handle.Image = global::PmxEditorLib.Properties.Resources.tbOpC1_Handle;
            this.tbOpC1_Handle.ImageTransparentColor = System.Drawing.Color.White;
            this.tbOpC1_Handle.Name = "tbOpC1_Handle";
            this.tbOpC1_Handle.Size = new System.Drawing.Size(23, 22);
            this.tbOpC1_Handle.Text = "显示控制";
            // 
            // MorphEditForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(858, 562);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.tsOperate);
            this.Controls.Add(this.vtCtrl);
            this.Controls.Add(this.menuStrip1);
            this.Icon = global::PmxEditorLib.Properties.Resources.MorphEditForm_Icon;
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "MorphEditForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "表情变换编辑";
            this.VisibleChanged += new System.EventHandler(this.MoprhEditForm_VisibleChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MorphEditForm_KeyDown);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pict1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pict2)).EndInit();
            this.tsOperate.ResumeLayout(false);
            this.tsOperate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.Instance.load_resources(this);
        }

        #endregion

        /// <summary>
        /// Designer-created controls; InitializeComponent assigns every one of them before the
        /// constructor body uses them.
        /// </summary>
        private System.Windows.Forms.ExtMenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_File;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Open;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private SDXLib.SingleBufferedPictureBox pict1;
        private SDXLib.SingleBufferedPictureBox pict2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Save;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_View;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Config;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexShow;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexEdit;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SubView;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CCSync;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Edit;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Undo;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Redo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectAllObject;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_InitializeEdit;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Init;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Vertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CameraRotateOrg_Bone;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexGuide;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ShowAllVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_MirrorEdit;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_MirrorEdit_All;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_MirrorEdit_Range;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_InitializeEdit_Select;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Update;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectFace_SelectVertex;
        private PmxViewForm.CameraCtrl cmCtrl1;
        private PmxViewForm.CameraCtrl cmCtrl2;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ObjectSelect;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem14;
        private ViewToolCtrl vtCtrl;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_UndoSelectObject;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem15;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_OptionVisible;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Archive;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Archive_Select;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_Archive_Push;
        private System.Windows.Forms.ExtToolStrip tsOperate;
        private System.Windows.Forms.ToolStripLabel tbTitle1_Select;
        private System.Windows.Forms.ToolStripButton tbObj1_Vertex;
        private System.Windows.Forms.ToolStripButton tbObj2_Face;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel tbTitle2_Region;
        private System.Windows.Forms.ToolStripButton tbRegion0_Point;
        private System.Windows.Forms.ToolStripButton tbRegion1_Box;
        private System.Windows.Forms.ToolStripButton tbRegion2_Arc;
        private System.Windows.Forms.ToolStripButton tbRegion3_Face;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripLabel tbTitle3_Operate;
        private System.Windows.Forms.ToolStripButton tbOp1_Setting;
        private System.Windows.Forms.ToolStripButton tbOp2_Object;
        private System.Windows.Forms.ToolStripButton tbOp3_Mask;
        private System.Windows.Forms.ToolStripButton tbOp4_Edit;
        private System.Windows.Forms.ToolStripButton tbOp6_Guide;
        private System.Windows.Forms.ToolStripButton tbOp7_Sub;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tbOpC1_Handle;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_ConfigR;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_MoveCursor;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_CollectVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_RemoveVertex;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_VertexSelectFace;
        private System.Windows.Forms.ToolStripButton tbRegion4_Phi;
        private System.Windows.Forms.ToolStripButton tbObj3_Bone;
        private System.Windows.Forms.ToolStripButton tbObj4_Body;
        private System.Windows.Forms.ToolStripButton tbObj5_Joint;
        private System.Windows.Forms.ToolStripMenuItem MenuItem_SelectEditVertex;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
        private System.Windows.Forms.ToolStripButton tbRegion5_Free;
    }
}
