/*
 * Connects the model's 3D view and three texture viewer windows to the form's lists and menus, and
 * passes material, bone, IK link and morph edits to PmxEdit. Selection changes in the view go
 * through the SelectedChanged handler into the list controls. Multi-selections are copied by the
 * MultiSelect_* helpers while m_listEventSkip is held true. Most edit wrappers call PmxEdit with
 * the UndoManager and return early when it reports no change. Otherwise they rebuild the affected
 * lists, restore a selection, and either redraw at once or register a deferred view update.
 * InitializeView creates PmxView and the texture views, and every member that uses them relies on
 * it having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;

using PmxLib;



using SlimDX;
using SlimDX.Direct3D9;


namespace PmxEditor
{
    partial class PmxForm : IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        #region PMX編集関連
        #region ソフトボディ
        #region 変更時
        /// <summary>
        /// Acts only while the material-selector checkbox is on, and limits the view to the
        /// vertices of one material. The combo index is shifted down by one, so combo entry 0
        /// becomes -1 and entry 3 becomes material 2. InRange checks the result against
        /// MaterialList before the view is touched.
        /// </summary>
        public void SetSoftBody_SelectMaterial()
        {
            if (!this.chkSoftBody_MaterialSelector.Checked)
                return;

            int matIx = this.cmbSoftBody_Material.SelectedIndex - 1;
            if (!m_pmx.MaterialList.InRange(matIx)) return;

            // A single-element array holds the one material whose vertices the view shows.
            this.PmxView.SelectView.SetShowState(PmxViewForm.PmxViewSelector.VertexShowType.Material, new int[] { matIx }, true);
        }
        #endregion
        #endregion
        #endregion

        #region リスト選択
        #region 自动复数选择列表
        /// <summary>
        /// Copies the view's vertex selection into lstVertex and puts the first selected index in
        /// the jump box. An empty selection leaves the list as it is. m_listEventSkip stays true
        /// while the list changes, and finally resets it even when an exception is swallowed.
        /// </summary>
        void MultiSelect_VertexList()
        {
            try
            {
                m_listEventSkip = true;

                int[] ix = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Vertex, true);
                if (ix.Length > 0)
                {
                    SetSelectedIndices(this.lstVertex, ix);
                    this.txtVertex_Jump.Text = ix[0].ToString();
                }
            }
            catch (Exception) { }
            finally
            {
                m_listEventSkip = false;
            }
        }

        /// <summary>
        /// Copies the view's face selection into lstFace. The view reports faces as vertex-index
        /// slots, three per triangle, so every third entry divided by 3 gives the face number. For
        /// example, ix = {6,7,8,15,16,17} selects faces 2 and 5, and the jump box shows 2.
        /// </summary>
        void MultiSelect_FaceList()
        {
            try
            {
                m_listEventSkip = true;

                int[] ix = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Face, true);
                if (ix.Length > 0)
                {
                    // Capacity is one slot per triangle, which is the number of entries the loop
                    // adds.
                    List<int> temp = new List<int>(ix.Length / 3);
                    for (int i = 0; i < ix.Length; i += 3)
                        temp.Add(ix[i] / 3);

                    SetSelectedIndices(this.lstFace, temp.ToArray());
                    this.txtFace_Jump.Text = (ix[0] / 3).ToString();
                }
            }
            catch (Exception) { }
            finally
            {
                m_listEventSkip = false;
            }
        }

        /// <summary>
        /// Same pattern as the vertex copy: mirrors the view's bone selection into lstBone and
        /// shows the first index in the jump box.
        /// </summary>
        void MultiSelect_BoneList()
        {
            try
            {
                m_listEventSkip = true;

                int[] ix = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Bone, true);
                if (ix.Length > 0)
                {
                    SetSelectedIndices(this.lstBone, ix);
                    this.txtBone_Jump.Text = ix[0].ToString();
                }
            }
            catch (Exception) { }
            finally
            {
                m_listEventSkip = false;
            }
        }

        /// <summary>
        /// Mirrors the view's body selection into lstBody and shows the first index in the jump
        /// box. Nothing changes when the view reports no selection.
        /// </summary>
        void MultiSelect_BodyList()
        {
            try
            {
                m_listEventSkip = true;

                int[] ix = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Body, true);
                if (ix.Length > 0)
                {
                    SetSelectedIndices(this.lstBody, ix);
                    this.txtBody_Jump.Text = ix[0].ToString();
                }
            }
            catch (Exception) { }
            finally
            {
                m_listEventSkip = false;
            }
        }

        /// <summary>
        /// Mirrors the view's joint selection into lstJoint and shows the first index in the jump
        /// box. Nothing changes when the view reports no selection.
        /// </summary>
        void MultiSelect_JointList()
        {
            try
            {
                m_listEventSkip = true;

                int[] ix = PmxView.PmxDraw.GetSelectedIndices(PmxViewForm.PMXDraw.SelectObjectType.Joint, true);
                if (ix.Length > 0)
                {
                    SetSelectedIndices(this.lstJoint, ix);
                    this.txtJoint_Jump.Text = ix[0].ToString();
                }
            }
            catch (Exception) { }
            finally
            {
                m_listEventSkip = false;
            }
        }

        /// <summary>
        /// Event handler that copies all five kinds of view selection into their lists in one pass.
        /// Each helper clears m_listEventSkip in its own finally. The flag set here therefore stays
        /// true only until the first helper returns, and the outer finally clears it again.
        /// </summary>
        void MultiSelectList(object sender, EventArgs e)
        {
            try
            {
                m_listEventSkip = true;

                MultiSelect_VertexList();
                MultiSelect_FaceList();
                MultiSelect_BoneList();

                MultiSelect_BodyList();
                MultiSelect_JointList();
            }
            catch (Exception) { }
            finally
            {
                m_listEventSkip = false;
            }
        }
        #endregion

        #region 保存バージョン
        /// <summary>
        /// Builds one click handler per save version, so the three menu items act as a radio group.
        /// The handler stores the version in Pmx.SaveVersion, clears all three checks, then checks
        /// the item that matches. A version outside the three cases leaves every item unchecked.
        /// </summary>
        EventHandler Event_SaveVersion(PmxSaveVersion ver)
        {
            return new EventHandler((sender, e) =>
            {
                try
                {
                    Pmx.SaveVersion = ver;
                    this.MenuItem_SaveVersion_Auto.Checked = false;
                    this.MenuItem_SaveVersion_20.Checked = false;
                    this.MenuItem_SaveVersion_21.Checked = false;
                    switch(ver)
                    {
                        case PmxSaveVersion.AutoSelect: this.MenuItem_SaveVersion_Auto.Checked = true; break;
                        case PmxSaveVersion.Ver20: this.MenuItem_SaveVersion_20.Checked = true; break;
                        case PmxSaveVersion.Ver21: this.MenuItem_SaveVersion_21.Checked = true; break;
                    }
                }
                catch (Exception) { }
            });
        }
        #endregion
        #endregion
    }

    #region 子Form
    partial class PmxForm
    {
        /// <summary>
        /// Main 3D view of the model, created in InitializeView and shared with the texture views
        /// through its Direct3D device.
        /// </summary>
        public PmxViewForm.PMXView PmxView { get; private set; }

        /// <summary>
        /// テクスチャビューワ
        /// </summary>
        public PmxViewForm.TexView TexView { get; private set; }
        /// <summary>
        /// スフィアテクスチャビューワー
        /// </summary>
        public PmxViewForm.TexView TexSphView { get; private set; }
        /// <summary>
        /// Toonテクスチャビューワー
        /// </summary>
        public PmxViewForm.TexView TexToonView { get; private set; }

        /// <summary>
        /// Per-kind switches set from the EnableMultiListSelect menu items. The SelectedChanged
        /// handler reads them to decide whether a selection of more than one item is copied into
        /// the matching list.
        /// </summary>
        public ViewMultiSelectFlags MultiSelectFlags { get; private set; }

        /// <summary>
        /// 表示状態をメニューのチェックに同期する
        /// </summary>
        public static void SetEvent_SyncVisibleMenu(Control ctrl, ToolStripMenuItem menu)
        {
            // The check mark follows visibility however it changes, including when a texture view
            // hides itself from its FormClosing handler.
            ctrl.VisibleChanged += new EventHandler((sender, e) =>
            {
                try { menu.Checked = ctrl.Visible; }
                catch (Exception) { }
            });
        }

        /// <summary>
        /// メニューのクリックで表示を切り替える
        /// </summary>
        public static void SetEvent_ClickOnVisible(Control ctrl, ToolStripMenuItem menu)
        {
            // Used together with SetEvent_SyncVisibleMenu: the click flips visibility, and the
            // VisibleChanged handler then updates the check mark.
            menu.Click += new EventHandler((sender, e) =>
            {
                try { ctrl.Visible = !ctrl.Visible; }
                catch (Exception) { }
            });
        }

        /// <summary>
        /// ビューを初期化
        /// </summary>
        private void InitializeView()
        {
            // MultiSelectFlags is created before any handler below can read it.
            MultiSelectFlags = new ViewMultiSelectFlags();
            PmxView = new PmxViewForm.PMXView();
            this.PmxView.PmxDraw.FormShowMode = true;
            SetEvent_SyncVisibleMenu(this.PmxView, this.MenuItem_View_ShowView);
            SetEvent_ClickOnVisible(this.PmxView, this.MenuItem_View_ShowView);
            
            // Refreshes the form title whenever the view's operate mode changes.
            PmxView.PmxDraw.OperateModeChanged += new EventHandler((sender, e) => { this.SetFormText_EditSymbol(); });
            // Mirrors a selection made in the view into the list of the tab now shown. The tab
            // indices tested are 1 for vertices, 2 for faces, 4 for bones, 7 for bodies and 8 for
            // joints. The handler does nothing while m_listUpdateFlag is false. m_viewUpdateFlag
            // is false while the lists are changed here, and finally sets it back to true.
            PmxView.PmxDraw.SelectedChanged += new EventHandler<PmxViewForm.PMXDraw.SelectedChangedEventArgs>((sender, e) =>
            {
                try
                {
                    if (!m_listUpdateFlag) return;

                    m_viewUpdateFlag = false;

                    int tabix = tabPmxData.SelectedIndex;
                    // More than one item is copied only when that kind's multi-select flag is on.
                    // With exactly one item, the list is changed only if it does not already hold
                    // that single index. A count of 0 changes nothing.
                    if (e.SelectObject == PmxViewForm.PMXDraw.SelectObjectType.Vertex && tabix == 1)
                    {
                        int count = PmxView.PmxDraw.GetSelectedCount(PmxViewForm.PMXDraw.SelectObjectType.Vertex);
                        if (count > 1)
                        {
                            if(this.MultiSelectFlags.Vertex)
                                MultiSelect_VertexList();
                        }
                        else if (count == 1)
                        {
                            int new_item = PmxView.PmxDraw.GetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Vertex);

                            if (this.lstVertex.SelectedItems.Count != 1 || (this.lstVertex.SelectedIndex != new_item))
                            {
                                // The index is range-checked against the list before being
                                // assigned. Clearing first drops the other items of a multi-select
                                // list.
                                if (0 <= new_item && new_item < this.lstVertex.Items.Count)
                                {
                                    this.lstVertex.SelectedItems.Clear();
                                    this.lstVertex.SelectedIndex = new_item;
                                }
                            }
                        }
                    }
                    else if (e.SelectObject == PmxViewForm.PMXDraw.SelectObjectType.Face && tabix == 2)
                    {
                        // Face counts arrive as vertex slots, three per face. Six slots give count
                        // 2 and take the multi branch, while three slots give count 1.
                        int count = PmxView.PmxDraw.GetSelectedCount(PmxViewForm.PMXDraw.SelectObjectType.Face) / 3;
                        if (count > 1)
                        {
                            if (this.MultiSelectFlags.Face)
                                MultiSelect_FaceList();
                        }
                        else if (count == 1)
                        {
                            // Converts the slot index to a face number, so slot 9 becomes face 3.
                            int new_item = PmxView.PmxDraw.GetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Face) / 3;

                            if (this.lstFace.SelectedItems.Count != 1 || (this.lstFace.SelectedIndex != new_item))
                            {
                                if (0 <= new_item && new_item < this.lstFace.Items.Count)
                                {
                                    this.lstFace.SelectedItems.Clear();
                                    this.lstFace.SelectedIndex = new_item;
                                }
                            }
                        }
                    }
                    else if (e.SelectObject == PmxViewForm.PMXDraw.SelectObjectType.Bone && tabix == 4)
                    {
                        // Bone branch, same rules as vertices: more than one item is copied only
                        // when MultiSelectFlags.Bone is set, and a single item is applied only if
                        // it differs and is in range.
                        int count = PmxView.PmxDraw.GetSelectedCount(PmxViewForm.PMXDraw.SelectObjectType.Bone);
                        if (count > 1)
                        {
                            if (this.MultiSelectFlags.Bone)
                                MultiSelect_BoneList();
                        }
                        else if (count == 1)
                        {
                            int new_item = PmxView.PmxDraw.GetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Bone);

                            if (this.lstBone.SelectedItems.Count != 1 || (this.lstBone.SelectedIndex != new_item))
                            {
                                if (0 <= new_item && new_item < this.lstBone.Items.Count)
                                {
                                    this.lstBone.SelectedItems.Clear();
                                    this.lstBone.SelectedIndex = new_item;
                                }
                            }
                        }
                    }
                    else if (e.SelectObject == PmxViewForm.PMXDraw.SelectObjectType.Body && tabix == 7)
                    {
                        // Body branch: more than one item is copied only when
                        // MultiSelectFlags.Body is set, and a single item is applied only if it
                        // differs and is in range.
                        int count = PmxView.PmxDraw.GetSelectedCount(PmxViewForm.PMXDraw.SelectObjectType.Body);
                        if (count > 1)
                        {
                            if (this.MultiSelectFlags.Body)
                                MultiSelect_BodyList();
                        }
                        else if (count == 1)
                        {
                            int new_item = PmxView.PmxDraw.GetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Body);

                            if (this.lstBody.SelectedItems.Count != 1 || (this.lstBody.SelectedIndex != new_item))
                            {
                                if (0 <= new_item && new_item < this.lstBody.Items.Count)
                               {
                                    this.lstBody.SelectedItems.Clear();
                                    this.lstBody.SelectedIndex = new_item;
                                }
                            }
                        }
                    }
                    else if (e.SelectObject == PmxViewForm.PMXDraw.SelectObjectType.Joint && tabix == 8)
                    {
                        // Joint branch: more than one item is copied only when
                        // MultiSelectFlags.Joint is set, and a single item is applied only if it
                        // differs and is in range.
                        int count = PmxView.PmxDraw.GetSelectedCount(PmxViewForm.PMXDraw.SelectObjectType.Joint);
                        if (count > 1)
                        {
                            if (this.MultiSelectFlags.Joint)
                                MultiSelect_JointList();
                        }
                        else if (count == 1)
                        {
                            int new_item = PmxView.PmxDraw.GetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Joint);

                            if (this.lstJoint.SelectedItems.Count != 1 || (this.lstJoint.SelectedIndex != new_item))
                            {
                                if (0 <= new_item && new_item < this.lstJoint.Items.Count)
                                {
                                    this.lstJoint.SelectedItems.Clear();
                                    this.lstJoint.SelectedIndex = new_item;
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
                finally
                {
                    m_viewUpdateFlag = true;
                }
            });
            // A material change made from the view rebuilds the material list.
            PmxView.MaterialChanged += new EventHandler((sender, e) => { this.UpdateList_Material(); });
            // 複数選択 警告
            bool wanningFlag = false;
            // Asks the user to confirm turning on automatic list multi-select for vertices or
            // faces. It returns true when the user declines, so true means cancel the enable.
            Func<bool> warnningProc = () =>
            {
                string msg = "頂点／面列表的自动复数选择有成为非常繁重处理的可能性.要有效化吗?";
                if (MessageBox.Show(msg, "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    return false;
                }
                return true;
            };
            // wanningFlag is a local captured by both the vertex and the face handler, so one
            // confirmation covers both and neither asks again. When the user declines, setting
            // Checked to false raises this handler again. That second pass skips the warning
            // because Checked is false, and it stores false into MultiSelectFlags.Vertex.
            this.MenuItem_EnableMultiListSelect_Vertex.CheckedChanged += new EventHandler((sender, e) =>
            {
                try
                {
                    if (!wanningFlag && this.MenuItem_EnableMultiListSelect_Vertex.Checked)
                    {
                        if (warnningProc())
                        {
                            this.MenuItem_EnableMultiListSelect_Vertex.Checked = false;
                            return;
                        }
                        wanningFlag = true;
                    }
                    this.MultiSelectFlags.Vertex = this.MenuItem_EnableMultiListSelect_Vertex.Checked;
                }
                catch (Exception) { }
            });
            // Same confirmation logic as the vertex item, sharing the same wanningFlag.
            this.MenuItem_EnableMultiListSelect_Face.CheckedChanged += new EventHandler((sender, e) =>
            {
                try
                {
                    if (!wanningFlag && this.MenuItem_EnableMultiListSelect_Face.Checked)
                    {
                        if (warnningProc())
                        {
                            this.MenuItem_EnableMultiListSelect_Face.Checked = false;
                            return;
                        }
                        wanningFlag = true;
                    }
                    this.MultiSelectFlags.Face = this.MenuItem_EnableMultiListSelect_Face.Checked;
                }
                catch (Exception) { }
            });
            // Bone, body and joint lists need no confirmation; their flags follow the menu check
            // directly.
            this.MenuItem_EnableMultiListSelect_Bone.CheckedChanged += new EventHandler((sender, e) =>
            {
                try { this.MultiSelectFlags.Bone = this.MenuItem_EnableMultiListSelect_Bone.Checked; }
                catch (Exception) { }
            });
            this.MenuItem_EnableMultiListSelect_Body.CheckedChanged += new EventHandler((sender, e) =>
            {
                try { this.MultiSelectFlags.Body = this.MenuItem_EnableMultiListSelect_Body.Checked; }
                catch (Exception) { }
            });
            this.MenuItem_EnableMultiListSelect_Joint.CheckedChanged += new EventHandler((sender, e) =>
            {
                try { this.MultiSelectFlags.Joint = this.MenuItem_EnableMultiListSelect_Joint.Checked; }
                catch (Exception) { }
            });
            // 其他
            this.PmxView.SetUndoManager(this.UndoManager);
            // Files dropped on the view, or passed by its TransView's OnDragFiles event, go
            // through the form's own drag handlers.
            this.PmxView.DragEnter += new DragEventHandler(Event_DragEnter);
            this.PmxView.DragDrop += new DragEventHandler(Event_DragDrop);
            this.PmxView.AllowDrop = true;
            this.PmxView.TransView.OnDragFiles += new DragEventHandler(Event_DragDrop);
            this.PmxView.OptionVisible = true;

            // テクスチャビュー
            this.TexView = new PmxViewForm.TexView(this.PmxView.PmxDraw.Manager.Direct3DDevice);
            // Owning the viewer keeps it tied to this form's window.
            this.TexView.Owner = this;
            // Appends a suffix to the viewer's title to mark it as the material texture viewer.
            this.TexView.Text += " - 材质质地";
            // All three viewers read the same editor-path configuration from
            // CommonDataPath.TexEditPath.
            this.TexView.LoadEditAppPathConfig(CommonDataPath.TexEditPath);
            // A user close is cancelled and the window only hidden, so the one TexView instance is
            // reused for the form's lifetime. Closes with any other reason proceed normally.
            this.TexView.FormClosing += new FormClosingEventHandler((sender, e) =>
            {
                try
                {
                    if (e.CloseReason == CloseReason.UserClosing)
                    {
                        e.Cancel = true;
                        this.TexView.Visible = false;
                    }
                }
                catch (Exception) { }
            });
            // Clicking the texture picture toggles the viewer. When it becomes visible, it loads
            // the selected material through SetMaterial_TexView, or stays as it is when no
            // material is selected (index -1).
            this.pictTex.Click += new EventHandler((sender, e) =>
            {
                try
                {
                    this.TexView.Visible = !this.TexView.Visible;
                    if (this.TexView.Visible)
                    {
                        int matIx = this.lstMaterial.SelectedIndex;
                        if (matIx >= 0)
                            this.SetMaterial_TexView(matIx);
                    }
                }
                catch (Exception) { }
            });
            SetEvent_SyncVisibleMenu(this.TexView, this.MenuItem_Material_ShowTexture);
            SetEvent_ClickOnVisible(this.TexView, this.MenuItem_Material_ShowTexture);

            // Redraws at once when MenuItem_UpdateViewSync is checked and otherwise only registers
            // a deferred update, the same choice the material edit wrappers make.
            Action<int> updateMaterial = (matIx) =>
            {
                if (this.MenuItem_UpdateViewSync.Checked)
                    this.UpdateView();
                else
                    this.PmxView.RegisterUpdate();
            };
            // Yes/No confirmation; only Yes lets a texture change go ahead.
            Func<bool> isChangeTex = () =>
            {
                return MessageBox.Show("可以改变现在的材质质地吗？", "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            };
            // Factory for the three viewers' TexChangeEvent handlers, which differ only in which
            // material field texSetProc writes. Each handler needs a selected material and a Yes
            // answer. It then records undo for that material, converts the texture path against
            // the model's folder, applies the setter, updates the view and reselects the material.
            Func<Action<string, int>, EventHandler<PmxViewForm.TexView.TexChangeEventArgs>> createTexChangeHandler = (texSetProc) =>
            {
                return new EventHandler<PmxViewForm.TexView.TexChangeEventArgs>((sender, e) =>
                {
                    try
                    {
                        int matIx = this.lstMaterial.SelectedIndex;
                        if (matIx < 0) return;
                        if (!isChangeTex()) return;

                        // With no saved file path, root stays empty and the path is converted with
                        // an empty root.
                        string root = "";
                        if (!string.IsNullOrEmpty(m_pmx.FilePath))
                            root = System.IO.Path.GetDirectoryName(m_pmx.FilePath);

                        // Undo is recorded before texSetProc changes the material, so undoing
                        // restores the previous texture name.
                        this.UndoManager.SetUndo(LegacyUndoType.Material, matIx);
                        texSetProc(CE.GetPathNameFromRoot(e.TexPath, root), matIx);
                        updateMaterial(matIx);
                        // A ListBox raises SelectedIndexChanged only when the index actually
                        // changes. Going through -1 makes the same index fire again, so the
                        // material controls reload with the new texture name.
                        this.lstMaterial.SelectedIndex = -1;
                        this.lstMaterial.SelectedIndex = matIx;
                    }
                    catch (Exception) { }
                });
            };
            // The material texture viewer writes the chosen path into Tex.
            this.TexView.TexChangeEvent += createTexChangeHandler((name, ix) => { m_pmx.MaterialList[ix].Tex = name; });

            // スフィアテクスチャビュー
            this.TexSphView = new PmxViewForm.TexView(this.PmxView.PmxDraw.Manager.Direct3DDevice);
            // Sphere viewer, set up the same way as the material texture viewer.
            this.TexSphView.Owner = this;
            this.TexSphView.Text += " - 高光贴图";
            this.TexSphView.LoadEditAppPathConfig(CommonDataPath.TexEditPath);
            // Hides instead of closing on a user close, so this instance is reused like TexView.
            this.TexSphView.FormClosing += new FormClosingEventHandler((sender, e) =>
            {
                try
                {
                    if (e.CloseReason == CloseReason.UserClosing)
                    {
                        e.Cancel = true;
                        this.TexSphView.Visible = false;
                    }
                }
                catch (Exception) { }
            });
            // Toggles the sphere viewer and loads the selected material when it becomes visible.
            this.pictSph.Click += new EventHandler((sender, e) =>
            {
                try
                {
                    this.TexSphView.Visible = !this.TexSphView.Visible;
                    if (this.TexSphView.Visible)
                    {
                        int matIx = this.lstMaterial.SelectedIndex;
                        if (matIx >= 0)
                            this.SetMaterial_TexView(matIx);
                    }
                }
                catch (Exception) { }
            });
            // Keeps the sphere menu check and the viewer's visibility in step.
            SetEvent_SyncVisibleMenu(this.TexSphView, this.MenuItem_Material_ShowSphereTexture);
            SetEvent_ClickOnVisible(this.TexSphView, this.MenuItem_Material_ShowSphereTexture);
            // Besides storing the sphere path, derives SphereMode from the file name through
            // PMD_Material.GetSphereMode. Only Mul and Add are mapped, so any other result leaves
            // the existing SphereMode as it was.
            this.TexSphView.TexChangeEvent += createTexChangeHandler((name, ix) =>
            {
                m_pmx.MaterialList[ix].Sphere = name;
                switch (PMD_Material.GetSphereMode(name))
                {
                    case PMD_Material.SphereModeType.Mul: m_pmx.MaterialList[ix].SphereMode = PmxMaterial.SphereModeType.Mul; break;
                    case PMD_Material.SphereModeType.Add: m_pmx.MaterialList[ix].SphereMode = PmxMaterial.SphereModeType.Add; break;
                }
            });

            // Toonテクスチャビュー
            this.TexToonView = new PmxViewForm.TexView(this.PmxView.PmxDraw.Manager.Direct3DDevice);
            // Toon viewer, set up the same way as the other two viewers.
            this.TexToonView.Owner = this;
            this.TexToonView.Text += " - Toon";
            this.TexToonView.LoadEditAppPathConfig(CommonDataPath.TexEditPath);
            // Hides instead of closing on a user close, so this instance is reused.
            this.TexToonView.FormClosing += new FormClosingEventHandler((sender, e) =>
            {
                try
                {
                    if (e.CloseReason == CloseReason.UserClosing)
                    {
                        e.Cancel = true;
                        this.TexToonView.Visible = false;
                    }
                }
                catch (Exception) { }
            });
            // Toggles the Toon viewer and loads the selected material when it becomes visible.
            this.pictToon.Click += new EventHandler((sender, e) =>
            {
                try
                {
                    this.TexToonView.Visible = !this.TexToonView.Visible;
                    if (this.TexToonView.Visible)
                    {
                        int matIx = this.lstMaterial.SelectedIndex;
                        if (matIx >= 0)
                            this.SetMaterial_TexView(matIx);
                    }
                }
                catch (Exception) { }
            });
            // Keeps the Toon menu check and the viewer's visibility in step.
            SetEvent_SyncVisibleMenu(this.TexToonView, this.MenuItem_Material_ShowToonTexture);
            SetEvent_ClickOnVisible(this.TexToonView, this.MenuItem_Material_ShowToonTexture);
            // The Toon viewer writes the chosen path into Toon.
            this.TexToonView.TexChangeEvent += createTexChangeHandler((name, ix) => { m_pmx.MaterialList[ix].Toon = name; });

            // Each click flips EnableTexUpdate.
            this.MenuItem_Material_WatchTexFile.Click += new EventHandler((sender, e) =>
            {
                try { this.EnableTexUpdate = !this.EnableTexUpdate; }
                catch (Exception) { }
            });
        }

        /// <summary>
        /// Rebuilds the whole drawn model, as opposed to the group updates below, which flag a
        /// single part.
        /// </summary>
        private void UpdateView()
        {
            PmxView.PmxDraw.UpdateModel();
        }
        /// <summary>
        /// Group update with only the Vertex flag set.
        /// </summary>
        private void UpdateView_Vertex()
        {
            PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs() { Vertex = true });
        }
        private void UpdateView_Bone()
        {
            PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs() { Bone = true });
        }
        private void UpdateView_Body()
        {
            PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs() { Body = true });
        }
        private void UpdateView_Joint()
        {
            PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs() { Joint = true });
        }
        private void UpdateView_Anchor()
        {
            PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs() { Anchor = true });
        }
        /// <summary>
        /// Requests the same Body group update as UpdateView_Body.
        /// </summary>
        private void UpdateView_SoftBody()
        {
            PmxView.PmxDraw.UpdateModel_Group(new PmxViewForm.PMXDraw.UpdatedEventArgs() { Body = true });
        }
        /// <summary>
        /// 次に確定したときにView描画の更新をする
        /// </summary>
        private void RegisterViewUpdate()
        {
            // Defers the redraw to the view rather than drawing now.
            PmxView.RegisterUpdate();
        }

        /// <summary>
        /// 材質をマージする
        /// </summary>
        public void JoinMaterials(int[] ix)
        {
            // PmxEdit returns false when nothing was merged, and the form is then left untouched.
            // Otherwise the material list is rebuilt, and the view is redrawn now or later
            // depending on MenuItem_UpdateViewSync.
            if (!PmxEdit.JoinMaterials(m_pmx, ix, this.UndoManager))
                return;

            this.UpdateList_Material();
            if(this.MenuItem_UpdateViewSync.Checked)
                this.UpdateView();
            else
                this.RegisterViewUpdate();
        }

        /// <summary>
        /// 同一材質を纏める
        /// </summary>
        public void JoinSameMaterial(float col, bool msg = true)
        {
            // col and msg are passed through unchanged. The refresh runs only when PmxEdit reports
            // that materials were joined.
            if (!PmxEdit.JoinSameMaterial(m_pmx, col, msg, this.UndoManager))
                return;

            UpdateList_Material();
            if (this.MenuItem_UpdateViewSync.Checked)
                this.UpdateView();
            else
                this.RegisterViewUpdate();
        }
        /// <summary>
        /// 指定の材質を削除する
        /// </summary>
        public void RemoveMaterials(int[] ix)
        {
            // Removing materials also rebuilds the morph and node lists, before the material list,
            // and then redraws now or later according to the sync menu item.
            if (!PmxEdit.RemoveMaterials(m_pmx, ix, true, this.UndoManager))
                return;

            this.UpdateList_Morph();
            this.UpdateList_Node();
            this.UpdateList_Material();

            if (this.MenuItem_UpdateViewSync.Checked)
                this.UpdateView();
            else
                this.RegisterViewUpdate();
        }

        /// <summary>
        /// 材質を入れ換える
        /// </summary>
        public void SwapMaterial(int ix1, int ix2)
        {
            // After a successful swap, ix2 becomes the selected material. Only a deferred view
            // update is registered, never an immediate redraw.
            if (!PmxEdit.SwapMaterial(m_pmx, ix1, ix2, this.UndoManager))
                return;

            this.UpdateList_Material();
            lstMaterial.SelectedIndex = ix2;
            this.RegisterViewUpdate();
        }

        /// <summary>
        /// Moves a block of materials up or down. An empty ix returns at once. PmxEdit returns the
        /// new first index of the block, or a negative value when nothing moved. The same number of
        /// items is reselected from there, so 3 items with i = 5 select 5, 6 and 7.
        /// </summary>
        public void SwapRangeMaterial(int[] ix, bool up, bool edge)
        {
            if (ix.Length <= 0) return;

            int i = PmxEdit.SwapRangeMaterial(m_pmx, ix, up, edge, this.UndoManager);
            if (i < 0) return;

            this.UpdateList_Material();
            SetSelectedIndices(this.lstMaterial, Enumerable.Range(i, ix.Length).ToArray());
            this.RegisterViewUpdate();
        }

        /// <summary>
        /// No success result is checked here, so the material and face lists are always rebuilt.
        /// The vertex and morph lists are rebuilt only when their flags are set.
        /// </summary>
        public void DuplicateMaterialParts(int[] mx, bool vertex, bool morph)
        {
            PmxEdit.DuplicateMaterialParts(m_pmx, mx, vertex, morph, this.UndoManager);

            this.UpdateList_Material();
            this.UpdateList_Face();
            if (vertex) this.UpdateList_Vertex();
            if (morph) this.UpdateList_Morph();
            this.RegisterViewUpdate();
        }

        /// <summary>
        /// ボーンをInsertで挿入する
        /// </summary>
        /// <param name="bone"></param>
        /// <param name="index"></param>
        public void InsertBone(PmxBone bone, int index)
        {
            // After insertion, the new bone at index is selected. The bone group is updated and a
            // full deferred update is also registered.
            if (!PmxEdit.InsertBone(m_pmx, bone, index, this.UndoManager))
                return;

            this.UpdateList_Bone();
            this.lstBone.SelectedIndex = index;
            this.UpdateView_Bone();
            this.RegisterViewUpdate();
        }

        /// <summary>
        /// 指定のボーンを削除
        /// </summary>
        /// <param name="ix">削除するボーンのインデックス</param>
        /// <param name="transWeight">自動ウエイト置換をするか</param>
        /// <param name="undo">Undoに登録するか</param>
        public void RemoveBones(int[] ix, bool transWeight = true, bool undo = true)
        {
            // With undo false, a null manager is passed so nothing is recorded. Selection is
            // placed by SetListSelected_AfterRemove around the first removed index. lstNode's
            // selection is then applied again after the bone list changes.
            if (!PmxEdit.RemoveBones(m_pmx, ix, transWeight, undo ? this.UndoManager : null))
                return;

            this.UpdateList_Bone();
            SetListSelected_AfterRemove(this.lstBone, ix[0]);
            ReSelectListCtrl(this.lstNode);

            this.UpdateView_Bone();
            this.RegisterViewUpdate();
        }

        /// <summary>
        /// ボーンを入れ換え
        /// </summary>
        /// <param name="ix1"></param>
        /// <param name="ix2"></param>
        public void SwapBone(int ix1, int ix2)
        {
            // Selects ix2 after the swap and applies the node list selection again.
            if (!PmxEdit.SwapBone(m_pmx, ix1, ix2, this.UndoManager))
                return;

            this.UpdateList_Bone();
            this.lstBone.SelectedIndex = ix2;
            ReSelectListCtrl(this.lstNode);

            this.RegisterViewUpdate();
        }
        /// <summary>
        /// Same block-move and reselect rule as SwapRangeMaterial, plus a node list reselect after
        /// the bone list rebuild.
        /// </summary>
        public void SwapRangeBone(int[] ix, bool up, bool edge)
        {
            if (ix.Length <= 0) return;

            int i = PmxEdit.SwapRangeBone(m_pmx, ix, up, edge, this.UndoManager);
            if (i < 0) return;

            this.UpdateList_Bone();
            SetSelectedIndices(this.lstBone, Enumerable.Range(i, ix.Length).ToArray());
            ReSelectListCtrl(this.lstNode);
            this.RegisterViewUpdate();
        }

        /// <summary>
        /// ボーンの種別を変更する
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="kind"></param>
        public void SetFromPmdBoneKind(int[] ix, PMD_Bone.KindType kind)
        {
            // Rebuilds the bone list and selects the first bone of ix.
            if (!PmxEdit.SetFromPmdBoneKind(m_pmx, ix, kind, this.UndoManager))
                return;

            this.UpdateList_Bone();
            this.lstBone.SelectedIndex = ix[0];
            ReSelectListCtrl(this.lstNode);
            this.RegisterViewUpdate();
        }


        /// <summary>
        /// IKリンクを削除
        /// </summary>
        public void RemoveIKLinks(int boneIx, int[] ix)
        {
            // SetCtrl_Bone reloads the bone editor controls from the model for boneIx, which
            // refills the IK link list before selection is placed around the first removed link.
            if (!PmxEdit.RemoveIKLinks(m_pmx, boneIx, ix, this.UndoManager))
                return;

            SetCtrl_Bone(m_pmx.BoneList[boneIx], boneIx);
            SetListSelected_AfterRemove(this.lstIKLink, ix[0]);
            
            this.UpdateView_Bone();
            this.RegisterViewUpdate();
        }

        /// <summary>
        /// IKリンクを入れ換える
        /// </summary>
        public void SwapIKLink(int boneIx, int ix1, int ix2)
        {
            // Only the IK link list of that bone is rebuilt, and ix2 is selected in it.
            if (!PmxEdit.SwapIKLink(m_pmx, boneIx, ix1, ix2, this.UndoManager))
                return;

            this.UpdateList_IKLink(m_pmx.BoneList[boneIx]);
            this.lstIKLink.SelectedIndex = ix2;

            this.RegisterViewUpdate();
        }
        /// <summary>
        /// Block move inside one bone's IK links. It returns on empty input or a negative PmxEdit
        /// result, and otherwise reselects ix.Length links starting at the returned index.
        /// </summary>
        public void SwapRangeIKLink(int boneIx, int[] ix, bool up, bool edge)
        {
            if (ix.Length <= 0) return;

            int i = PmxEdit.SwapRangeIKLink(m_pmx, boneIx, ix, up, edge, this.UndoManager);
            if (i < 0) return;

            this.UpdateList_IKLink(m_pmx.BoneList[boneIx]);
            SetSelectedIndices(this.lstIKLink, Enumerable.Range(i, ix.Length).ToArray());
            this.RegisterViewUpdate();
        }

        /// <summary>
        /// 指定のボーンをリンクに追加する
        /// </summary>
        public void AddIKLinkFromIndex(int boneIx, int[] ix)
        {
            // The whole bone list is rebuilt and boneIx reselected, which also refreshes that
            // bone's IK links.
            if (!PmxEdit.AddIKLinkFromIndex(m_pmx, boneIx, ix, this.UndoManager))
                return;

            this.UpdateList_Bone();
            this.lstBone.SelectedIndex = boneIx;

            this.UpdateView_Bone();
            this.RegisterViewUpdate();
        }

        /// <summary>
        /// Opens the modal morph editor for morph index, or for a new morph when index is negative.
        /// Both undo buffers are captured before the dialog opens, so they hold the state before
        /// the edit. They are pushed together as one group only when the dialog returns OK, so a
        /// cancel records nothing.
        /// </summary>
        public void EditVertexMorph(int index)
        {
            // Also raised by the dialog's ContinueCreate event, so the morph list refreshes while
            // the dialog is still open.
            EventHandler updateProc = (sender, e) =>
                {
                    try
                    {
                        this.UpdateList_Morph();
                        this.RegisterViewUpdate();
                    }
                    catch (Exception) { }
                };

            try
            {
                // The using block disposes the dialog whichever way it closes.
                using (var dialog = new MorphEditForm())
                {
                    dialog.Initialize(m_pmx, index);
                    dialog.ContinueCreate += updateProc;
                    LegacyUndoBuffer buffer1 = this.UndoManager.ConvertUndoBuffer(LegacyUndoType.MorphBool, 0);
                    LegacyUndoBuffer buffer2 = null;
                    // A negative index records an AddMorph undo, and an existing index records a
                    // MorphText undo for that morph.
                    if (index < 0)
                        buffer2 = this.UndoManager.ConvertUndoBuffer(LegacyUndoType.AddMorph, 0);
                    else
                        buffer2 = this.UndoManager.ConvertUndoBuffer(LegacyUndoType.MorphText, index);

                    if (dialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        this.UndoManager.SetUndo(this.UndoManager.CreateGroupBuffer(buffer1, buffer2));
                        updateProc(this, EventArgs.Empty);
                        // For a new morph, index is -1, and this clears the list selection.
                        this.lstMorph.SelectedIndex = index;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// モーフを挿入する
        /// </summary>
        /// <param name="morph"></param>
        /// <param name="index"></param>
        public void InsertMorph(PmxMorph morph, int index)
        {
            // Selects the inserted morph at index once the list is rebuilt.
            if (!PmxEdit.InsertMorph(m_pmx, morph, index, this.UndoManager))
                return;

            this.UpdateList_Morph();
            this.lstMorph.SelectedIndex = index;
            this.RegisterViewUpdate();
        }

        /// <summary>
        /// グループモーフに纏める
        /// </summary>
        /// <param name="ix"></param>
        public void JoinToGroupMorph(int[] ix, bool table)
        {
            // After joining, the last entry of the rebuilt morph list is selected.
            if (!PmxEdit.JoinToGroupMorph(m_pmx, ix, table, this.UndoManager))
                return;

            this.UpdateList_Morph();
            this.lstMorph.SelectedIndex = this.lstMorph.Items.Count-1;
            this.RegisterViewUpdate();
        }

        /// <summary>
        /// Returns PmxEdit's count unchanged. Zero or a negative value skips every refresh.
        /// </summary>
        public int JoinMorph(int[] ix, bool add = true)
        {
            int n = PmxEdit.JoinMorph(m_pmx, ix, add, this.UndoManager);
            if (n <= 0)
                return n;

            this.UpdateList_Morph();
            ReSelectListCtrl(this.lstNode);
            this.RegisterViewUpdate();
            return n;
        }

        /// <summary>
        /// Null or empty input does nothing. lastIx holds the morph count before duplication.
        /// Several copies select the range from lastIx up to the new count, so 10 morphs plus 3
        /// copies select 10, 11 and 12. A single copy is selected through
        /// SetListSelected_AfterRemove at ix[0]+1.
        /// </summary>
        public void DuplicateMorph(int[] ix)
        {
            if (ix == null || ix.Length <= 0) return;

            bool dupFlag = false;
            int lastIx = m_pmx.MorphList.Count;
            if (ix.Length == 1)
            {
                if (!PmxEdit.DuplicateMorph(m_pmx, ix[0], this.UndoManager))
                    return;
            }
            else
            {
                if (!PmxEdit.DuplicateMorph(m_pmx, ix, this.UndoManager))
                    return;
                dupFlag = true;
            }

            this.UpdateList_Morph();
            if (dupFlag)
                SetSelectedIndices(this.lstMorph, Enumerable.Range(lastIx, m_pmx.MorphList.Count - lastIx).ToArray());
            else
                SetListSelected_AfterRemove(this.lstMorph, ix[0]+1);
            // Applies the node list selection again after the morph list changes.
            ReSelectListCtrl(this.lstNode);
            this.RegisterViewUpdate();
        }
    }
    #endregion
}
