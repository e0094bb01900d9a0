/*
 * Implements the main form's menu commands, tool-window toggles, texture-watch switch, texture
 * previews and control setup for the PMX editor. The archive commands keep snapshots of the
 * current model in the shared static PmxStoreForm.PmxArchives list: SelectFromArchive pushes the
 * current model first, then replaces or merges it with the chosen entry and refreshes the 3D view
 * and every list. Texture watching builds a TexFileUpdateManager whose Updated events are passed
 * to the UI thread to reload textures and redraw. InitializeCtrl must run after
 * InitializeComponent, because it fills the TextBox→tab lookup tables and hooks handlers to
 * designer-created controls.
 */
using PEPlugin.Pmx;
using SlimDX.Direct3D9;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using IPEFormConnector = PEPlugin.Form.IPEFormConnector;
using IPEPmdConnector = PEPlugin.Pmd.IPEPmdConnector;

namespace PmxEditor
{
    using TabPage = PmxForm.TabPage;

    /// <summary>
    /// プラグインのメインフォームクラス
    /// </summary>
    internal partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        #region メニュー処理
        /// <summary>
        /// アーカイブからPMXを選択するダイアログを起ち上げる
        /// </summary>
        public void SelectFromArchive()
        {
            // The dialog gets the shared archive list, so entries pushed earlier in the session
            // are offered for selection.
            using (var form = new PmxStoreForm(PmxStoreForm.PmxArchives))
            {
                // Anything other than OK, such as closing the dialog, leaves the current model
                // untouched.
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;

                // Nothing is chosen when the index is negative or the archive is empty, so the
                // model is neither archived nor replaced.
                if (form.SelectedPmx < 0 || PmxStoreForm.PmxArchives.Count <= 0) return;

                // The current model is archived before it is overwritten, so the user can return
                // to it later. Add appends at the end, so the SelectedPmx index read next still
                // points at the entry the user chose.
                PushArchive_CurrentPmx();

                // The entry holds the stored model and the file path it had when pushed.
                var reserve = PmxStoreForm.PmxArchives[form.SelectedPmx];

                // JoinPmx picks merging the archived model into the current one instead of
                // replacing it.
                if (!form.JoinPmx)
                {
                    // アンドゥ準備
                    UndoManager.SetUndo(LegacyUndoType.All, -1);

                    // The undo point is recorded before FromPmxS overwrites m_pmx, so undoing
                    // brings back the model as it was before the replacement.
                    m_pmx.FromPmxS(reserve.Pmx);

                    // 割り当てるパスも変更
                    if (MenuItem_Archive_ResetPath.Checked)
                        m_pmx.FilePath = reserve.Path;
                }
                else
                {
                    // JoinPmxModel takes the current model and the archived one and returns a
                    // combined model, which is then loaded into m_pmx in place.
                    var join = CE.JoinPmxModel(m_pmx, reserve.Pmx);
                    m_pmx.FromPmxS(join);
                }

                // The view is rebuilt in this order: the flag is set, the model is passed in, the
                // camera is reset, the scene is redrawn, and last every list is refilled from the
                // new m_pmx.
                PmxView.PmxDraw.FirstOpenFlag = true;
                PmxView.PmxDraw.SetPMX(m_pmx, null);
                PmxView.PmxDraw.ResetCamera();
                PmxView.PmxDraw.UpdateDraw();
                UpdateList_All();
            }
        }

        /// <summary>
        /// Menu handler for pushing a snapshot. Any exception is caught and ignored, so a failed
        /// push does nothing visible.
        /// </summary>
        private void MenuItem_Archive_Push_Click(object sender, EventArgs e)
        {
            try
            {
                PushArchive_CurrentPmx();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Appends an entry holding m_pmx.Clone(), the current file path and the local time of the
        /// push. SelectFromArchive calls it too, before every replace or merge.
        /// </summary>
        public void PushArchive_CurrentPmx()
        {
            // スタックに控えを追加
            PmxStoreForm.PmxArchives.Add(new PmxStoreForm.PMXStoreInfo
                 {
                     Pmx = m_pmx.Clone(),
                     Path = m_pmx.FilePath,
                     Time = DateTime.Now
            }) ;
        }

        /// <summary>
        /// ボーン名、モーフ名を修正するウィンドウを開く
        /// </summary>
        public bool RepairName()
        {
            // An undo entry for the whole model is built before the dialog can change anything. It
            // is registered only if the dialog reports a change, so closing the dialog without
            // edits leaves the undo history as it was.
            var toss = UndoManager.ConvertUndoBuffer(LegacyUndoType.All, 0);
            var updated = false;
            using (var repairForm = new NameRepairForm())
            {
                // The dialog gets m_pmx itself, so the renames it makes apply directly to the live
                // model.
                repairForm.SetPMX(m_pmx);

                repairForm.ShowDialog(this);

                // UpdateFlag is read after the modal dialog closes. Only then are undo, lists and
                // view updated, and the method returns true.
                if (repairForm.UpdateFlag)
                {
                    UndoManager.SetUndo(toss);
                    UpdateList_All();
                    UpdateView();
                    updated = true;
                }
            }
            return updated;
        }

        private void MenuItem_TagEdit_Click(object sender, EventArgs e)
        {
            // Shows or hides the tag editor window on each click.
            TagEdit.Visible = !TagEdit.Visible;
        }

        /// <summary>
        /// ボーン名、モーフ名を修正するウィンドウを開く
        /// </summary>
        private void MenuItem_RepairName_Click(object sender, EventArgs e)
        {
            try
            {
                RepairName();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region ウィンドウ処理

        /// <summary>
        /// 情報表示
        /// </summary>
        private void Event_InfoView_ProcClick(object sender, EventArgs e)
        {
            try
            {
                // Recomputes the summary text from the current m_pmx each time it is requested, so
                // the counts reflect all edits made so far.
                InfoView.SetStateMessage(PmxAnalyzeText.InfoText(m_pmx));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// モデルの各項目合計数表示の開閉
        /// </summary>
        private void MenuItem_PmxInfo_Click(object sender, EventArgs e)
        {
            try
            {
                // Toggles the info window, then checks the form's Visible before filling the
                // window with a fresh summary of the current model.
                InfoView.Visible = !InfoView.Visible;
                if (Visible)
                {
                    InfoView.SetStateMessage(PmxAnalyzeText.InfoText(m_pmx));
                }
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_DuplicateOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts a second instance of the same executable. A non-empty path is wrapped in
                // double quotes so a path with spaces arrives as a single argument. An empty path
                // starts the instance with no file.
                Action<string> start = path =>
                {
                    Process.Start(Application.ExecutablePath, string.IsNullOrEmpty(path) ? path : "\"" + path + "\"");
                };
                // Case 1: the model has never been saved. After the user confirms, the new
                // instance starts with no file.
                if (string.IsNullOrEmpty(Pmx.FilePath))
                {
                    // Yes/No prompt about opening the initial, unsaved state in another window.
                    var text = "这是未保存的状态.要用其他窗口打开初始状态吗？";
                    if (MessageBox.Show(text, "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        start("");
                    }
                }
                else if (IsEditValue)
                {
                    // Case 2: there are unsaved edits. The user is warned that the second window
                    // loads the saved file, which may differ from what is on screen.
                    var text = "打开被保存的文件数据."+Environment.NewLine+"说不定和现在的编辑状态有差异，这样可以可以吗？";
                    if (MessageBox.Show(text, "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        start(Pmx.FilePath);
                    }
                }
                else
                {
                    // Case 3: no unsaved edits. The saved file matches the current state, so it
                    // opens without a prompt.
                    start(Pmx.FilePath);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region テクスチャファイルおよびフォルダの更新を監視
        /// <summary>
        /// テクスチャファイルの更新を監視するマネージャ
        /// </summary>
        public TexFileUpdateManager TexFileUpdate { get; private set; }

        /// <summary>
        /// テクスチャファイルの更新監視が有効か無効か
        /// </summary>
        public bool EnableTexUpdate
        {
            // The menu check mark is the only stored state. The getter just reads it back.
            get
            {
                return MenuItem_Material_WatchTexFile.Checked;
            }
            set
            {
                if (value)
                {
                    // Watching needs a model loaded from or saved to a file. Without one the
                    // setter returns before updating the check mark, so the property keeps its old
                    // value.
                    if (m_pmx == null || string.IsNullOrEmpty(m_pmx.FilePath)) return;

                    // Each enable builds a new manager. The previous one is disposed first, so
                    // only the new manager and its handler stay attached to the model.
                    if (TexFileUpdate != null)
                    {
                        TexFileUpdate.Dispose();
                        TexFileUpdate = null;
                    }

                    TexFileUpdate = new TexFileUpdateManager();
                    // Updated may be raised off the UI thread, so the handler uses Invoke to run
                    // the texture reload and the control updates on the UI thread. Exceptions,
                    // including those from Invoke when the form is gone, are ignored.
                    TexFileUpdate.Updated += (sender, e) =>
                    {
                        try
                        {
                            Invoke(new Action(() =>
                            {
                                // The texture is reloaded only when at least one material uses the
                                // changed file. The redraw below happens in either case.
                                if (e.MaterialIndices.Length > 0)
                                {
                                    PmxView.PmxDraw.Manager.TextureManager.Reload(e.TexPath);

                                    // テクスチャ情報の画面を更新
                                    if (tabPmxData.SelectedIndex == (int)TabPage.Material &&
                                        lstMaterial.SelectedIndex >= 0)
                                    {
                                        // 画面更新させるためいったん値リセット
                                        var selected = lstMaterial.SelectedIndex;
                                        // Setting the same index again would not raise a selection
                                        // change. Going through -1 forces the material panel to
                                        // rebuild its texture preview from the reloaded texture.
                                        lstMaterial.SelectedIndex = -1;
                                        lstMaterial.SelectedIndex = selected;
                                    }
                                }

                                PmxView.PmxDraw.UpdateDraw();
                            }));
                        }
                        catch (Exception) { }
                    };

                    // The model is handed over before Enable is set, so watching starts with the
                    // model's texture paths in place.
                    TexFileUpdate.SetPMX(m_pmx);
                    TexFileUpdate.Enable = true;
                }
                else
                {
                    if (TexFileUpdate != null)
                    {
                        // Disabling only switches the existing manager off. It is kept, and a
                        // later enable replaces it with a new one anyway.
                        TexFileUpdate.Enable = false;
                    }
                }
                // The check mark is written last, so it changes only when the branch above did not
                // return early.
                MenuItem_Material_WatchTexFile.Checked = value;
            }
        }
        #endregion

        #region テクスチャ・トゥーン・スフィアテクスチャプレビュー
        /// <summary>
        /// インデックスを受けてテクスチャ、スフィアテクスチャ、トゥーンを表示する.<br/>
        /// 見える時だけ切り替える
        /// </summary>
        /// <param name="mx"></param>
        public void SetMaterial_TexView(int mx)
        {
            // A negative index, meaning no material is selected, clears all three previews whether
            // or not they are visible.
            if (mx < 0)
            {
                TexView.SetTex(null, null);
                TexSphView.SetTex(null, null);
                TexToonView.SetTex(null, null);
                return;
            }

            // Each preview is refreshed only while it is visible. A hidden preview keeps whatever
            // it showed last until this method is called again while it is shown.
            if (TexView.Visible)
            {
                Texture texture = null;
                string path = null;
                // mx indexes the draw model's per-material texture table, so it must be a valid
                // material index. A null entry for a material without a texture shows an empty
                // preview.
                var ti = PmxView.PmxDraw.PmxModel.TexInfos[mx];
                if (ti != null)
                {
                    texture = ti.Texture;
                    path = ti.Path;
                }
                TexView.SetTex(texture, path);
            }
            if (TexSphView.Visible)
            {
                Texture texture = null;
                string path = null;
                // Same lookup as above, using the sphere-texture table for the same material
                // index.
                var ti = PmxView.PmxDraw.PmxModel.SphInfos[mx];
                if (ti != null)
                {
                    texture = ti.Texture;
                    path = ti.Path;
                }
                TexSphView.SetTex(texture, path);
            }
            if (TexToonView.Visible)
            {
                Texture texture = null;
                string path = null;
                // Same lookup as above, using the toon table.
                var ti = PmxView.PmxDraw.PmxModel.ToonInfos[mx];
                if (ti != null)
                {
                    texture = ti.Texture;
                    path = ti.Path;
                }
                TexToonView.SetTex(texture, path);

                // カスタムトゥーンテクスチャなら編集可で、システムトゥーンなら読取専用
                if (PmxLib.SystemToon.IsSystemToon(Pmx.MaterialList[mx].Toon))
                {
                    // Built-in system toons cannot be edited or swapped, so both actions are
                    // switched off. The toon name comes from Pmx.MaterialList at the same index
                    // mx.
                    TexToonView.EnableEditTex = false;
                    TexToonView.EnableChangeTex = false;
                }
                else
                {
                    // A custom toon file can be edited and replaced.
                    TexToonView.EnableEditTex = true;
                    TexToonView.EnableChangeTex = true;
                }
            }
        }
        #endregion

        #region フォームイニシャライズ

        /// <summary>
        /// Wpfで作ったコントロールのListBoxを渡す
        /// </summary>
        private System.Windows.Controls.ListBox lstVertex
        {
            get
            {
                // The vertex list is a WPF ListBox inside a host control, so this property returns
                // the WPF control rather than a WinForms ListBox.
                return lstVertexHost.ListBox;
            }
        }
        /// <summary>
        /// Wpfで作ったコントロールのListBoxを渡す
        /// </summary>
        private System.Windows.Controls.ListBox lstFace
        {
            get
            {
                // Same pattern for the face list.
                return lstFaceHost.ListBox;
            }
        }
        /// <summary>
        /// Wpfで作ったコントロールのListBoxを渡す
        /// </summary>
        private System.Windows.Controls.ListBox lstMorphOffset
        {
            get
            {
                // Same pattern for the morph-offset list.
                return lstMorphOffsetHost.ListBox;
            }
        }

        /// <summary>
        /// TextBoxから親(TabPage)を得る.自動フォーカス用
        /// </summary>
        public Dictionary<TextBox, PmxForm.TabPage> TextTabTable { get; private set; }
        /// <summary>
        /// TextBoxから親(TabPage)を得る.IK処理用
        /// </summary>
        public Dictionary<TextBox, PmxForm.TabPage> IKTextTabTable { get; private set; }
        /// <summary>
        /// 各コントロールの親(TabPage)を得る.編集時RepeatMark付加用
        /// </summary>
        public Dictionary<Control, PmxForm.TabPage> CtrlToTabTable { get; private set; }

        /// <summary>
        /// 表示する位置と対象の変更を含むモーフの種類
        /// </summary>
        public List<PmxLib.PmxMorph.OffsetKind> MorphKindToList { get; private set; }
        /// <summary>
        /// 表示しないモーフのインデックス
        /// </summary>
        public List<int> MaskedNodeMorphList { get; private set; }
        /// <summary>
        /// 表示しないボーンのインデックス
        /// </summary>
        public List<int> MaskedNodeBoneList { get; private set; }

        /// <summary>
        /// 外部プラグイン等が勝手に起動してくるから保存しておく
        /// </summary>
        public Size FormStartSize { get; private set; }

        /// <summary>
        /// コントロールをまとめて初期化する.
        /// 必ずInitializeComponentより後に記述する!
        /// </summary>
        void InitializeCtrl()
        {
            // Records the size given to the form before any control setup, so the designed start
            // size can be restored later even if something else resizes the form.
            FormStartSize = Size;

            // Soft-body and joint controls are set up before the lookup tables are filled.
            // InitializeTextTabTable reads TextBoxes inside sbConfig.
            InitializeSoftBodyCtrl();
            InitializeJointExplain();

            // Extended mode lets the user select several items with Shift and Ctrl in the three
            // WPF lists, which the multi-item edits depend on.
            lstVertex.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
            lstFace.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
            lstMorphOffset.SelectionMode = System.Windows.Controls.SelectionMode.Extended;
            // The lookup tables must exist before the SetEvent_ calls below, whose handlers use
            // them.
            InitializeTextTabTable();

            // The morph-kind list and the two masked-index lists start empty here. Other code
            // fills them.
            MorphKindToList = new List<PmxLib.PmxMorph.OffsetKind>();

            MaskedNodeMorphList = new List<int>();
            MaskedNodeBoneList = new List<int>();

            InitializeJumpCtrl();
            InitializeBodyCtrlColor();
            InitializeValueCopy();

            //=============================================================
            //----------ここまでイベントを拾う対象が無いといけないアクションの前
            SetEvent_EnableSetCtrl();
            // These handler setups come after all controls and tables exist, because they attach
            // to those objects.
            SetEvent_ListSelect();
            SetEvent_ListRightClick();
            SetEvent_JECtrl();//AddHandlerを使うので早すぎるとApplyHandlerと処理が重複するかもしれない
            SetEvent_TextLabelName();
            SetEvent_TabCtrl();
            SetEvent_Color();
            SetEvent_OwnerDraw();
            //=============================================================

            //------------項目並び替え
            SetEvent_EditCtrl();
            //------------スキンモーフリスト関係、スキン差し替え一気に編集
            SetEvent_NodeElementCtrl();

            // Selecting from the 3D view is routed to the shared MultiSelectList handler.
            MenuItem_MultiSelectFromView.Click += MultiSelectList;

            //------------保存バージョン切り替え
            MenuItem_SaveVersion_Auto.Click += Event_SaveVersion(PmxLib.PmxSaveVersion.Auto);
            // Event_SaveVersion builds one handler for each save version, so each menu item
            // carries its own fixed PmxSaveVersion value.
            MenuItem_SaveVersion_20.Click += Event_SaveVersion(PmxLib.PmxSaveVersion.Ver2_0);
            MenuItem_SaveVersion_21.Click += Event_SaveVersion(PmxLib.PmxSaveVersion.Ver2_1);
            MenuItem_Save_AutoSelectUVA.CheckedChanged += (sender, e) =>
            {
                try
                {
                    // The check state is copied into a static setting on PmxLib.Pmx, so it applies
                    // to every save rather than to one model.
                    PmxLib.Pmx.AutoSelect_UVACount = MenuItem_Save_AutoSelectUVA.Checked;
                }
                catch (Exception)
                {
                }
            };

            InitializeTextCopy();
            // The lambda reads m_pmx.VertexList each time the UVA combo changes, not once at
            // setup, so it still works after the model is replaced.
            cmbVertex_UVA.SelectedIndexChanged +=
                this.SetCtrlEvent_ListPage(lstVertex, () => m_pmx.VertexList, SetCtrl_Vertex);

            // スキンの一括更新
            InitializeMultiUpdate();
        }

        /// <summary>
        /// Builds the lookup tables. Dictionary.Add throws on a repeated key, so each control may
        /// appear only once per table, and a duplicate here stops form setup with an exception.
        /// </summary>
        void InitializeTextTabTable()
        {
            // Both tables are created empty on each call. Adding a new editable TextBox means
            // adding it here with the tab it sits on.
            TextTabTable = new Dictionary<TextBox, PmxForm.TabPage>();
            IKTextTabTable = new Dictionary<TextBox, PmxForm.TabPage>();

            // Model-info fields map to the Info tab.
            TextTabTable.Add(txtInfo_ModelName, TabPage.Info);
            TextTabTable.Add(txtInfo_Comment, TabPage.Info);

            // Each vertex field maps to the Vertex tab: position, normal, UV, extra UV, the four
            // bone and weight pairs, the SDEF vectors and edge scale.
            TextTabTable.Add(txtVertex_PosX, TabPage.Vertex);
            TextTabTable.Add(txtVertex_PosY, TabPage.Vertex);
            TextTabTable.Add(txtVertex_PosZ, TabPage.Vertex);
            TextTabTable.Add(txtVertex_NormalX, TabPage.Vertex);
            TextTabTable.Add(txtVertex_NormalY, TabPage.Vertex);
            TextTabTable.Add(txtVertex_NormalZ, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UV_X, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UV_Y, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UVA_X, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UVA_Y, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UVA_Z, TabPage.Vertex);
            TextTabTable.Add(txtVertex_UVA_W, TabPage.Vertex);
            TextTabTable.Add(txtVertex_WeightBone0, TabPage.Vertex);
            TextTabTable.Add(txtVertex_WeightBone1, TabPage.Vertex);
            TextTabTable.Add(txtVertex_WeightBone2, TabPage.Vertex);
            TextTabTable.Add(txtVertex_WeightBone3, TabPage.Vertex);
            TextTabTable.Add(txtVertex_Weight0, TabPage.Vertex);
            TextTabTable.Add(txtVertex_Weight1, TabPage.Vertex);
            TextTabTable.Add(txtVertex_Weight2, TabPage.Vertex);
            TextTabTable.Add(txtVertex_Weight3, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_C_X, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_C_Y, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_C_Z, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R0_X, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R0_Y, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R0_Z, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R1_X, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R1_Y, TabPage.Vertex);
            TextTabTable.Add(txtVertex_SDEF_R1_Z, TabPage.Vertex);
            TextTabTable.Add(txtVertex_EdgeScale, TabPage.Vertex);

            // The three vertex-index fields of a face map to the Face tab.
            TextTabTable.Add(txtFace_V0, TabPage.Face);
            TextTabTable.Add(txtFace_V1, TabPage.Face);
            TextTabTable.Add(txtFace_V2, TabPage.Face);

            // Material name, colour, edge, texture, toon, sphere and memo fields all map to the
            // Material tab.
            TextTabTable.Add(txtMaterial_Name, TabPage.Material);
            TextTabTable.Add(txtMaterial_Dif_R, TabPage.Material);
            TextTabTable.Add(txtMaterial_Dif_G, TabPage.Material);
            TextTabTable.Add(txtMaterial_Dif_B, TabPage.Material);
            TextTabTable.Add(txtMaterial_Dif_A, TabPage.Material);
            TextTabTable.Add(txtMaterial_Spe_R, TabPage.Material);
            TextTabTable.Add(txtMaterial_Spe_G, TabPage.Material);
            TextTabTable.Add(txtMaterial_Spe_B, TabPage.Material);
            TextTabTable.Add(txtMaterial_Spe_Pw, TabPage.Material);
            TextTabTable.Add(txtMaterial_Amb_R, TabPage.Material);
            TextTabTable.Add(txtMaterial_Amb_G, TabPage.Material);
            TextTabTable.Add(txtMaterial_Amb_B, TabPage.Material);
            TextTabTable.Add(txtMaterial_EdgeSize, TabPage.Material);
            TextTabTable.Add(txtMaterial_EdgeCol_R, TabPage.Material);
            TextTabTable.Add(txtMaterial_EdgeCol_G, TabPage.Material);
            TextTabTable.Add(txtMaterial_EdgeCol_B, TabPage.Material);
            TextTabTable.Add(txtMaterial_EdgeCol_A, TabPage.Material);
            TextTabTable.Add(txtMaterial_Tex, TabPage.Material);
            TextTabTable.Add(txtMaterial_Toon, TabPage.Material);
            TextTabTable.Add(txtMaterial_Sph, TabPage.Material);
            TextTabTable.Add(txtMaterial_Memo, TabPage.Material);

            // Bone fields map to the Bone tab.
            TextTabTable.Add(txtBone_Name, TabPage.Bone);
            TextTabTable.Add(txtBone_PosX, TabPage.Bone);
            TextTabTable.Add(txtBone_PosY, TabPage.Bone);
            TextTabTable.Add(txtBone_PosZ, TabPage.Bone);
            TextTabTable.Add(txtBone_Parent, TabPage.Bone);
            TextTabTable.Add(txtBone_ToBone, TabPage.Bone);
            TextTabTable.Add(txtBone_ToOffsetX, TabPage.Bone);
            TextTabTable.Add(txtBone_ToOffsetY, TabPage.Bone);
            TextTabTable.Add(txtBone_ToOffsetZ, TabPage.Bone);
            TextTabTable.Add(txtBone_Level, TabPage.Bone);
            TextTabTable.Add(txtBone_AppendRatio, TabPage.Bone);
            TextTabTable.Add(txtBone_AppendParent, TabPage.Bone);
            TextTabTable.Add(txtBone_AxisX, TabPage.Bone);
            TextTabTable.Add(txtBone_AxisY, TabPage.Bone);
            TextTabTable.Add(txtBone_AxisZ, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalX_X, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalX_Y, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalX_Z, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalZ_X, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalZ_Y, TabPage.Bone);
            TextTabTable.Add(txtBone_LocalZ_Z, TabPage.Bone);
            // IK target, loop count and per-step limit are on the Bone tab, but the per-axis angle
            // limits are on the IKLink tab, so the tab differs within the IK group.
            TextTabTable.Add(txtIK_Target, TabPage.Bone);
            TextTabTable.Add(txtIK_Loop, TabPage.Bone);
            TextTabTable.Add(txtIK_LimitOnce, TabPage.Bone);
            TextTabTable.Add(txtIK_Limit_XL, TabPage.IKLink);
            TextTabTable.Add(txtIK_Limit_XH, TabPage.IKLink);
            TextTabTable.Add(txtIK_Limit_YL, TabPage.IKLink);
            TextTabTable.Add(txtIK_Limit_YH, TabPage.IKLink);
            TextTabTable.Add(txtIK_Limit_ZL, TabPage.IKLink);
            TextTabTable.Add(txtIK_Limit_ZH, TabPage.IKLink);
            TextTabTable.Add(txtBone_ExtKey, TabPage.Bone);

            // The same IK TextBoxes are also added to this second table, with the same tab
            // mapping. Being listed in both tables is intended, and each table still holds each
            // control only once.
            IKTextTabTable.Add(txtIK_Target, TabPage.Bone);
            IKTextTabTable.Add(txtIK_Loop, TabPage.Bone);
            IKTextTabTable.Add(txtIK_LimitOnce, TabPage.Bone);
            IKTextTabTable.Add(txtIK_Limit_XL, TabPage.IKLink);
            IKTextTabTable.Add(txtIK_Limit_XH, TabPage.IKLink);
            IKTextTabTable.Add(txtIK_Limit_YL, TabPage.IKLink);
            IKTextTabTable.Add(txtIK_Limit_YH, TabPage.IKLink);
            IKTextTabTable.Add(txtIK_Limit_ZL, TabPage.IKLink);
            IKTextTabTable.Add(txtIK_Limit_ZH, TabPage.IKLink);

            // Only the morph name is on the Morph tab. Index, transform values and ratio belong to
            // the MorphOffset tab.
            TextTabTable.Add(txtMorph_Name, TabPage.Morph);
            TextTabTable.Add(txtMorph_Index, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_TX, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_TY, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_TZ, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_TW, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_RX, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_RY, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_RZ, TabPage.MorphOffset);
            TextTabTable.Add(txtMorph_Ratio, TabPage.MorphOffset);

            // Display-node name maps to the Node tab.
            TextTabTable.Add(txtNode_Name, TabPage.Node);

            // Rigid-body size, position, rotation and physics parameters map to the Body tab.
            TextTabTable.Add(txtBody_Name, TabPage.Body);
            TextTabTable.Add(txtBody_Size1, TabPage.Body);
            TextTabTable.Add(txtBody_Size2, TabPage.Body);
            TextTabTable.Add(txtBody_Size3, TabPage.Body);
            TextTabTable.Add(txtBody_PosX, TabPage.Body);
            TextTabTable.Add(txtBody_PosY, TabPage.Body);
            TextTabTable.Add(txtBody_PosZ, TabPage.Body);
            TextTabTable.Add(txtBody_RotX, TabPage.Body);
            TextTabTable.Add(txtBody_RotY, TabPage.Body);
            TextTabTable.Add(txtBody_RotZ, TabPage.Body);
            TextTabTable.Add(txtBody_Mass, TabPage.Body);
            TextTabTable.Add(txtBody_PositionDamping, TabPage.Body);
            TextTabTable.Add(txtBody_RotationDamping, TabPage.Body);
            TextTabTable.Add(txtBody_Restitution, TabPage.Body);
            TextTabTable.Add(txtBody_Friction, TabPage.Body);

            // Joint position, rotation, movement and rotation limits and spring constants map to
            // the Joint tab.
            TextTabTable.Add(txtJoint_Name, TabPage.Joint);
            TextTabTable.Add(txtJoint_PosX, TabPage.Joint);
            TextTabTable.Add(txtJoint_PosY, TabPage.Joint);
            TextTabTable.Add(txtJoint_PosZ, TabPage.Joint);
            TextTabTable.Add(txtJoint_RotX, TabPage.Joint);
            TextTabTable.Add(txtJoint_RotY, TabPage.Joint);
            TextTabTable.Add(txtJoint_RotZ, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovX_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovX_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovY_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovY_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovZ_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_MovZ_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotX_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotX_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotY_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotY_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotZ_L, TabPage.Joint);
            TextTabTable.Add(txtJoint_Limit_RotZ_H, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_MovX, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_MovY, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_MovZ, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_RotX, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_RotY, TabPage.Joint);
            TextTabTable.Add(txtJoint_Cf_RotZ, TabPage.Joint);

            // Soft-body fields map to the SoftBody tab.
            TextTabTable.Add(txtSoftBody_Name, TabPage.SoftBody);
            TextTabTable.Add(txtSoftBody_Mass, TabPage.SoftBody);
            TextTabTable.Add(txtSoftBody_Margin, TabPage.SoftBody);

            // These two TextBoxes sit inside the sbConfig child control, which must already exist
            // when this runs.
            TextTabTable.Add(sbConfig.txtSoftBody_BendingLinkDistance, TabPage.SoftBody);
            TextTabTable.Add(sbConfig.txtSoftBody_ClusterCount, TabPage.SoftBody);

            // リストから飛ばせるコントロール名
            CtrlToTabTable = new Dictionary<Control, TabPage>();

            // Keys are general Controls (labels, a combo box, a picture box, radio and check
            // boxes), so this table maps items that are not TextBoxes to their tabs.
            CtrlToTabTable.Add(lblVertex_Position, TabPage.Vertex);
            CtrlToTabTable.Add(lblVertex_Normal, TabPage.Vertex);
            CtrlToTabTable.Add(lblVertex_UV, TabPage.Vertex);
            CtrlToTabTable.Add(cmbVertex_UVA, TabPage.Vertex);
            CtrlToTabTable.Add(lblVertex_SDEF_C0, TabPage.Vertex);
            CtrlToTabTable.Add(lblVertex_SDEF_R0, TabPage.Vertex);
            CtrlToTabTable.Add(lblVertex_SDEF_R1, TabPage.Vertex);
            CtrlToTabTable.Add(lblFace_Vertex, TabPage.Face);
            CtrlToTabTable.Add(lblMaterial_DifLabel, TabPage.Material);
            CtrlToTabTable.Add(lblMaterial_SpeLabel, TabPage.Material);
            CtrlToTabTable.Add(lblMaterial_AmbLabel, TabPage.Material);
            CtrlToTabTable.Add(pictMaterial_EdgeCol, TabPage.Material);
            CtrlToTabTable.Add(lblBone_Position, TabPage.Bone);
            CtrlToTabTable.Add(rdBone_ToOffset, TabPage.Bone);
            CtrlToTabTable.Add(chkBone_Axis, TabPage.Bone);
            CtrlToTabTable.Add(lblBone_LocalX, TabPage.Bone);
            CtrlToTabTable.Add(lblBone_LocalZ, TabPage.Bone);
            // IK limit labels map to the IKLink tab, matching their TextBoxes above.
            CtrlToTabTable.Add(lblIK_LimitX, TabPage.IKLink);
            CtrlToTabTable.Add(lblIK_LimitY, TabPage.IKLink);
            CtrlToTabTable.Add(lblIK_LimitZ, TabPage.IKLink);
            // Morph offset labels and the local-coordinate checkbox map to MorphOffset.
            CtrlToTabTable.Add(lblMorph_T, TabPage.MorphOffset);
            CtrlToTabTable.Add(lblMorph_R, TabPage.MorphOffset);
            CtrlToTabTable.Add(chkMorph_Local, TabPage.MorphOffset);
            CtrlToTabTable.Add(lblBody_SizeName1, TabPage.Body);
            CtrlToTabTable.Add(lblBody_Position, TabPage.Body);
            CtrlToTabTable.Add(lblBody_Rotation, TabPage.Body);
            CtrlToTabTable.Add(lblJoint_Position, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Rotation, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_MovX, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_MovY, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_MovZ, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_RotX, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_RotY, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_Limit_RotZ, TabPage.Joint);
            // Joint spring-constant labels complete the table. Controls that are not listed get no
            // tab lookup.
            CtrlToTabTable.Add(lblJoint_SpCf_Mov, TabPage.Joint);
            CtrlToTabTable.Add(lblJoint_SpCf_Rot, TabPage.Joint);
        }
        #endregion
    }
}
