/*
 * Tool window for a PMXDraw viewer that runs its knife and extension-edit modes. The user's
 * toggles, radio buttons, combo boxes and text boxes push settings into PMXDraw, and PMXDraw's
 * events flow back to refresh labels, lists and check states. Initialize must run once with the
 * viewer before the window is used, because nearly every handler reads m_pmxDraw. While
 * PMXDraw-driven events rewrite controls, m_initFlag is raised so the controls' own change
 * handlers return instead of echoing the value back. The m_exMode table maps each radio button to
 * an extension mode, and its index ranges follow the three tab pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SlimDX;

namespace PmxViewForm {
    internal partial class PmxViewEditExtension : Form, PEPlugin.View.IPEExtensionEditConnector, PEPlugin.View.IPEBaseWindowConnector {

        /// <summary>
        /// Pairs a radio button with the PMXDraw extension mode it selects and the caption shown in
        /// lblExtensionText while that mode is active; Text starts empty and is copied from the
        /// button's caption in InitializeExMode.
        /// </summary>
        private class ExModeData {
            public RadioButton RB { get; set; }
            public PMXDraw.ExtensionModeType Mode { get; set; }
            public string Text { get; set; }
        }

        /// <summary>
        /// The viewer this window drives; it stays null until Initialize assigns it.
        /// </summary>
        PMXDraw m_pmxDraw;

        /// <summary>
        /// Raised while code, not the user, changes check states, so the CheckedChanged handlers
        /// skip writing the same value back into PMXDraw; the PMXDraw event delegates clear it in
        /// finally so an exception cannot leave it set.
        /// </summary>
        bool m_initFlag = false;

        /// <summary>
        /// Background colors for the owner-drawn combo items, indexed by item index in the DrawItem
        /// handlers; an array shorter than its combo's item list makes drawing that item throw, and
        /// the catch swallows it.
        /// </summary>
        System.Drawing.Color[] m_boneTypeCol;
        System.Drawing.Color[] m_bodyModeCol;
        System.Drawing.Color[] m_bodyKindCol;
        System.Drawing.Color[] m_bodyGroupCol;

        /// <summary>
        /// Body size read from PMXDraw during Initialize; Shift+right-click on the size label puts
        /// this value back into the boxes and applies it.
        /// </summary>
        Vector3 m_initBodySize;

        /// <summary>
        /// Fifteen entries in fixed order: 0–2 for the vertex/face page, 3–6 for the bone page and
        /// 7–14 for the body/joint page; tabObjectType_SelectedIndexChanged relies on these ranges.
        /// </summary>
        ExModeData[] m_exMode;

        public PmxViewEditExtension() {
            // Only the controls are built here; the window is inert until Initialize supplies a
            // PMXDraw.
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the designer's component container when managed resources are released.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the window to pmxDraw: button colors, key handlers, combo contents, the mode table
        /// and the event subscriptions, then copies the cursor origin and body size into the text
        /// boxes. Assigning ExtensionMode to itself lets PMXDraw's setter run once with the current
        /// mode; if that raises ExtensionModeChanged, the handler walks m_exMode, which
        /// InitializeExMode has already built by then.
        /// </summary>
        public void Initialize(PMXDraw pmxDraw) {
            // Stored first because Initialize_cmbBox sets each combo's selection to 0, and the
            // resulting SelectedIndexChanged handlers write those indices into this viewer.
            this.m_pmxDraw = pmxDraw;
            
            // KnifeEdit
            this.SetColor_KnifeStartCheck();

            // Extension
            this.SetColor_ExtensionStartCheck();

            // Cursor
            this.txtOrgX.KeyDown += new KeyEventHandler(this.Event_CursorTextKeyDown);
            // The three cursor boxes share one handler, so Enter in any of them applies all three
            // values together.
            this.txtOrgY.KeyDown += new KeyEventHandler(this.Event_CursorTextKeyDown);
            this.txtOrgZ.KeyDown += new KeyEventHandler(this.Event_CursorTextKeyDown);
            
            // cmb
            this.Initialize_cmbBox();

            // rb
            this.InitializeExMode();

            // Body Size
            this.txtBodySizeX.KeyDown += new KeyEventHandler(this.Event_BodySizeTextKeyDown);
            // As with the cursor boxes, Enter in any size box applies all three sizes together.
            this.txtBodySizeY.KeyDown += new KeyEventHandler(this.Event_BodySizeTextKeyDown);
            this.txtBodySizeZ.KeyDown += new KeyEventHandler(this.Event_BodySizeTextKeyDown);

            // Event

            // ツール系
            this.m_pmxDraw.OperateModeChanged += delegate(object sender, EventArgs e) {
                // When PMXDraw leaves the knife or extension mode, the matching toggle is
                // unchecked with m_initFlag raised, so its handler only recolors the button and
                // does not force OperateMode to Select. For example, starting extension editing
                // sets EditExtension, and this event then clears the knife toggle without undoing
                // that mode.
                try {
                    if (this.m_pmxDraw.OperateMode != PMXDraw.OperateModeType.EditKnife) {
                        this.m_initFlag = true;
                        this.chkKnifeStart.Checked = false;
                    }
                    if (this.m_pmxDraw.OperateMode != PMXDraw.OperateModeType.EditExtension) {
                        this.m_initFlag = true;
                        this.chkExtensionStart.Checked = false;
                    }

                } finally {
                    // Cleared in finally so the toggles react to the user again even if an
                    // assignment above throws.
                    this.m_initFlag = false;
                }
            };
            this.m_pmxDraw.ExtensionModeChanged += delegate(object sender, EventArgs e) {
                // Finds the entry whose Mode equals PMXDraw's current mode, shows its caption
                // framed by dashes and checks its radio button, with m_initFlag raised so
                // Event_ExtensionMode_CheckedChanged does not write the mode back. If no entry
                // matches, the label and buttons keep their previous state.
                try {
                    this.m_initFlag = true;
                    for (int i = 0; i < this.m_exMode.Length; i++) {
                        if (this.m_pmxDraw.ExtensionMode != this.m_exMode[i].Mode) continue;
                        this.lblExtensionText.Text = "- " + this.m_exMode[i].Text + " -";
                        this.m_exMode[i].RB.Checked = true;
                    }
                } finally {
                    this.m_initFlag = false;
                }
            };
            this.m_pmxDraw.VCursorLocationChanged += delegate(object sender , EventArgs e) {
                // Shows the virtual cursor's live position to two decimals; for example (1.234, 0,
                // -5) becomes "( 1.23, 0.00, -5.00 )".
                Vector3 vc = this.m_pmxDraw.VCursorLocation;
                this.lblPosImag.Text = "( " 
                    + vc.X.ToString("0.00") + ", "
                    + vc.Y.ToString("0.00") + ", "
                    + vc.Z.ToString("0.00") + " )";
            };

            // PMX操作
            this.m_pmxDraw.InitializedModel += delegate(object sender, PMXDraw.PmxEventArgs e) {
                // A newly initialized model gets a fresh material list.
                InitializeMaterialList();
            };
            this.m_pmxDraw.UpdatedModel += delegate(object sender, PMXDraw.UpdatedEventArgs e) {
                try {
                    // An update flagged for vertices, bones, weights, bodies or joints returns
                    // without touching the list; any other update rebuilds it.
                    if (e.Vertex || e.Bone || e.Weight || e.Body || e.Joint) return;
                    this.InitializeMaterialList();
                } catch(Exception) {
                }
            };

            this.m_pmxDraw.ExtensionEdit_EditFaceVertexChanged += delegate(object sender, PMXDraw.ExtensionEditEventArgs e) {
                try {
                    // Replaces the list with the vertex indices collected so far for the face
                    // being built, one per row.
                    this.lstExVertex.Items.Clear();
                    var lst = e.Indeices;
                    for (int i = 0; i < lst.Length; i++) {
                        this.lstExVertex.Items.Add(lst[i].ToString());
                    }
                } catch (Exception) {
                }
            };
            this.m_pmxDraw.ExtensionEdit_EditBoneSeriesChanged += delegate(object sender, PMXDraw.ExtensionEditEventArgs e) {
                try {
                    // Shows the bone names for the pending series indices and selects the last row
                    // so the newest bone is highlighted; an index outside BoneList throws, and the
                    // list is left partly filled.
                    this.lstExBone.Items.Clear();
                    var lst = e.Indeices;
                    for (int i = 0; i < lst.Length; i++) {
                        this.lstExBone.Items.Add(this.m_pmxDraw.Pmx.BoneList[lst[i]].Name);
                    }
                    if(this.lstExBone.Items.Count > 0)this.lstExBone.SelectedIndex = this.lstExBone.Items.Count - 1;
                } catch (Exception) {
                }
            };
            this.m_pmxDraw.ExtensionEdit_SelectBoneChanged += delegate(object sender , EventArgs e) {
                try {
                    // "-" stands for no selection, which ExtensionEdit_SelectedBone reports as a
                    // negative index.
                    string nx = "-";
                    int n = this.m_pmxDraw.ExtensionEdit_SelectedBone;
                    if (n>=0) nx = this.m_pmxDraw.Pmx.BoneList[n].Name;
                    this.lblExSelectbone.Text = nx;
                } catch (Exception) {
                }
            };

            // その他

            // Cursor
            try {
                // Cursor
                Vector3 v = this.m_pmxDraw.VCursorOrigin;
                // "#0.0###" keeps at least one and at most four decimals: 2 shows as "2.0" and
                // 1.23456 as "1.2346".
                this.txtOrgX.Text = v.X.ToString("#0.0###");
                this.txtOrgY.Text = v.Y.ToString("#0.0###");
                this.txtOrgZ.Text = v.Z.ToString("#0.0###");

                // Body Size
                m_initBodySize = this.m_pmxDraw.ExtensionEdit_BodySize;
                // Shown to one decimal, while m_initBodySize, assigned above, keeps the exact
                // value for the Shift+right-click reset.
                this.txtBodySizeX.Text = this.m_pmxDraw.ExtensionEdit_BodySize.X.ToString("0.0");
                this.txtBodySizeY.Text = this.m_pmxDraw.ExtensionEdit_BodySize.Y.ToString("0.0");
                this.txtBodySizeZ.Text = this.m_pmxDraw.ExtensionEdit_BodySize.Z.ToString("0.0");

                // ModeFirstCall
                this.m_pmxDraw.ExtensionMode = this.m_pmxDraw.ExtensionMode;

                // Contextを割り当て
                PmxEditor.ValueCopyContextMenuS.AddCtrlTable(this.lblImagPosOrg, new System.Windows.Forms.TextBox[] { this.txtOrgX, this.txtOrgY, this.txtOrgZ });
                // Each label gets the shared value-copy context menu, tied to its own X/Y/Z boxes
                // by the AddCtrlTable call before it.
                PmxEditor.ValueCopyContextMenuS.RegisterContextMenu(this.lblImagPosOrg);
                PmxEditor.ValueCopyContextMenuS.AddCtrlTable(this.lblBodySize, new System.Windows.Forms.TextBox[] { this.txtBodySizeX, this.txtBodySizeY, this.txtBodySizeZ });
                PmxEditor.ValueCopyContextMenuS.RegisterContextMenu(this.lblBodySize);

            } finally {
            }
        }

        /// <summary>
        /// Rebuilds the list from the model's materials and tries to keep the previous selection.
        /// Setting SelectedIndex fires lstMaterial_SelectedIndexChanged, which forwards the index
        /// to ExtensionEdit_MaterialIndex.
        /// </summary>
        private void InitializeMaterialList() {
            // Read before Clear, which discards the selection.
            int selectMaterialID = this.lstMaterial.SelectedIndex;
            this.lstMaterial.Items.Clear();

            // BeginUpdate/EndUpdate suppress repainting while the rows are added one by one.
            this.lstMaterial.BeginUpdate();
            // 行名をリストに挿入
            for (int i = 0; i < this.m_pmxDraw.Pmx.MaterialList.Count; i++) {
                string d = PmxEditor.PmxListFormat.NXName(this.m_pmxDraw.Pmx.MaterialList[i], i);
                this.lstMaterial.Items.Add(d);
            }
            this.lstMaterial.EndUpdate();

            int len = this.lstMaterial.Items.Count;
            // With 3 materials, a previous index of 1 is kept and a previous -1 stays unselected
            // (-1 < 3), while a previous index of 5 falls to the else branch and selects row 0.
            if (0 <= len && selectMaterialID < len) {
                this.lstMaterial.SelectedIndex = selectMaterialID;
            } else if (len > 0) {
                this.lstMaterial.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Showing the window turns the virtual cursor on; hiding it turns the cursor off only when
        /// extension editing is not active, so the cursor stays for an edit in progress.
        /// </summary>
        private void PmxViewEditExtension_VisibleChanged(object sender, EventArgs e) {
            try {
                if (this.Visible) {
                    this.m_pmxDraw.EnableVCursor = true;
                } else {
                    if (!this.m_pmxDraw.EnableExtensionEdit) {
                        this.m_pmxDraw.EnableVCursor = false;
                    }
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// A user close is cancelled and the window hidden, so this instance and its PMXDraw
        /// subscriptions persist and can be shown again; any other close reason goes ahead.
        /// </summary>
        private void PmxViewEditAddition_FormClosing(object sender , FormClosingEventArgs e) {
            if (e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        #region ツールデータ
        /// <summary>
        /// Blue while checked, gray text otherwise; called from Initialize and from every
        /// CheckedChanged, including changes made by code.
        /// </summary>
        private void SetColor_KnifeStartCheck() {
            if (this.chkKnifeStart.Checked) {
                this.chkKnifeStart.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Blue);
            } else {
                this.chkKnifeStart.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.GrayText);
            }
        }
        #endregion ツールデータ

        #region ツール操作
        /// <summary>
        /// Forwards to the viewer's undo manager when one exists; the Ctrl+Z shortcut comes from
        /// the menu item.
        /// </summary>
        private void MenuItem_Undo_Click(object sender, EventArgs e) {
            try {
                if (this.m_pmxDraw.UndoManager != null) {
                    this.m_pmxDraw.UndoManager.Undo();
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Redo counterpart of the handler above, bound to Ctrl+Y.
        /// </summary>
        private void MenuItem_Redo_Click(object sender, EventArgs e) {
            try {
                if (this.m_pmxDraw.UndoManager != null) {
                    this.m_pmxDraw.UndoManager.Redo();
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// The color is set before the m_initFlag check so a programmatic uncheck still grays the
        /// button; a user toggle switches OperateMode between EditKnife and Select.
        /// </summary>
        private void chkKnifeStart_CheckedChanged(object sender, EventArgs e) {
            try {
                SetColor_KnifeStartCheck();
                if (this.m_initFlag) return;
                
                if (chkKnifeStart.Checked) {
                    this.m_pmxDraw.OperateMode = PMXDraw.OperateModeType.EditKnife;
                } else {
                    this.m_pmxDraw.OperateMode = PMXDraw.OperateModeType.Select;
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Passes the front-facing-only option to the knife tool; skipped while code is setting the
        /// box.
        /// </summary>
        private void chkKnife_Faced_CheckedChanged(object sender, EventArgs e) {
            try {
                if (this.m_initFlag) return;
                this.m_pmxDraw.KnifeEdit_OnlyFaced = this.chkKnife_Faced.Checked;
            } catch (Exception) {
            }
        }

        private void Event_CursorTextKeyDown(object sender , KeyEventArgs e) {
            try {
                if (e.KeyCode == Keys.Enter) {
                    this.ReferCursorOrigin();
                }
            } catch (Exception) {
            }
        }
        /// <summary>
        /// Each axis starts as the current origin, but float.TryParse writes 0 to its out argument
        /// on failure, so an unparsable box sets that axis to 0, not to its old value; for example
        /// "abc" in X gives x = 0. Parsing uses the current culture.
        /// </summary>
        private void ReferCursorOrigin() {
            float x = this.m_pmxDraw.VCursorOrigin.X;
            float y = this.m_pmxDraw.VCursorOrigin.Y;
            float z = this.m_pmxDraw.VCursorOrigin.Z;
            float.TryParse(this.txtOrgX.Text, out x);
            float.TryParse(this.txtOrgY.Text, out y);
            float.TryParse(this.txtOrgZ.Text, out z);
            this.m_pmxDraw.VCursorOrigin = new Vector3(x, y, z);
        }

        /// <summary>
        /// Shift+right-click writes "0.0" into all three boxes and simulates Enter, which applies
        /// an origin of (0, 0, 0); any other click does nothing here.
        /// </summary>
        private void lblImagPosOrg_MouseDown(object sender, MouseEventArgs e) {
            try {
                if (e.Button != MouseButtons.Right) return;
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
                    this.txtOrgX.Text = "0.0";
                    this.txtOrgY.Text = "0.0";
                    this.txtOrgZ.Text = "0.0";
                    var eRet = new KeyEventArgs(Keys.Enter);
                    this.Event_CursorTextKeyDown(this, eRet);
                }
            } catch (Exception) {
            }
        }

        #endregion ツール操作

        #region 追加／設定操作

        /// <summary>
        /// Same coloring rule as the knife toggle: blue when on, gray text when off.
        /// </summary>
        private void SetColor_ExtensionStartCheck() {
            if (this.chkExtensionStart.Checked) {
                this.chkExtensionStart.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Blue);
            } else {
                this.chkExtensionStart.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.GrayText);
            }
        }

        /// <summary>
        /// User toggles switch OperateMode between EditExtension and Select; programmatic unchecks
        /// from OperateModeChanged only recolor the button.
        /// </summary>
        private void chkExtensionStart_CheckedChanged(object sender, EventArgs e) {
            try {
                SetColor_ExtensionStartCheck();
                if (this.m_initFlag) return;

                if (chkExtensionStart.Checked) {
                    this.m_pmxDraw.OperateMode = PMXDraw.OperateModeType.EditExtension;
                } else {
                    this.m_pmxDraw.OperateMode = PMXDraw.OperateModeType.Select;
                }
            } catch (Exception) {
            }
        }

        #endregion 追加／設定操作

        #region 選択データ

        /// <summary>
        /// Colors first, then items, then selection 0 in each combo; each SelectedIndex assignment
        /// fires its handler with m_initFlag false, so index 0 is written into PMXDraw. The body
        /// mode and kind items come from the designer.
        /// </summary>
        private void Initialize_cmbBox() {
            this.Initialize_cmbColor();
            this.Initialze_cmbBoneType();
            this.Initialize_cmbBodyGroup();

            this.cmbBoneType.SelectedIndex = 0;
            this.cmbBodyMode.SelectedIndex = 0;
            this.cmbBodyKind.SelectedIndex = 0;
            this.cmbBodyGroup.SelectedIndex = 0;
        }

        /// <summary>
        /// Bone, body-mode and body-group colors come from shared tables; the body-kind colors are
        /// three local entries, one per shape item in cmbBodyKind.
        /// </summary>
        private void Initialize_cmbColor() {
            this.m_boneTypeCol = PmxEditor.ListItemColor_Bone.Col;
            this.m_bodyModeCol = PmxEditor.ListItemColor_BodyMode.Col;
            
            // 刚体形状
            this.m_bodyKindCol = new System.Drawing.Color[3];
            this.m_bodyKindCol[0] = System.Drawing.Color.FromArgb(200 , 255 , 200);
            this.m_bodyKindCol[1] = System.Drawing.Color.FromArgb(255 , 200 , 200);
            this.m_bodyKindCol[2] = System.Drawing.Color.FromArgb(200 , 200 , 255);

            this.m_bodyGroupCol = PmxEditor.ListItemColor_BodyGroup.Col;
        }

        /// <summary>
        /// Builds "index : text" items from KindText, so item i is kind i;
        /// MenuItem_Bone_SetType_Click relies on this when it casts the combo index to KindType.
        /// </summary>
        private void Initialze_cmbBoneType() {
            int c = PmxEditor.PMD_Bone.KindText.Length;
            string[] s = new string[c];
            for (int i = 0; i < c; i++) {
                s[i] = i.ToString() + " : " + PmxEditor.PMD_Bone.KindText[i];
            }

            this.cmbBoneType.Items.Clear();
            this.cmbBoneType.Items.AddRange(s);
        }

        private void cmbBoneType_DrawItem(object sender, DrawItemEventArgs e) {
            try {
                // Index -1 arrives when there is no item to draw, for example the empty edit area,
                // and is skipped.
                if (e.Index < 0) return;
                var c = this.m_boneTypeCol[e.Index];
                
                string s = (sender as ComboBox).Items[e.Index].ToString();
                CommonLib.Control.ListDrawItem.ColBox(s, e, c);
            } catch (Exception) {
            }
        }


        /// <summary>
        /// Sixteen items, G1 to G16; item index 0–15 is what reaches ExtensionEdit_BodyGroup and
        /// PmxBody.Group, so G1 is 0, and m_bodyGroupCol must have at least 16 entries.
        /// </summary>
        private void Initialize_cmbBodyGroup() {
            this.cmbBodyGroup.Items.Clear();
            for (int i = 1; i <= 16; i++) {
                this.cmbBodyGroup.Items.Add("G" + i.ToString());
            }
        }

        /// <summary>
        /// Same parsing rule as ReferCursorOrigin: each axis starts as PMXDraw's current size, and
        /// any box that fails to parse sets that axis to 0.
        /// </summary>
        private void Event_BodySizeTextKeyDown(object sender, KeyEventArgs e) {
            try {
                if (e.KeyCode == Keys.Enter) {
                    float x = this.m_pmxDraw.ExtensionEdit_BodySize.X;
                    float y = this.m_pmxDraw.ExtensionEdit_BodySize.Y;
                    float z = this.m_pmxDraw.ExtensionEdit_BodySize.Z;
                    float.TryParse(this.txtBodySizeX.Text, out x);
                    float.TryParse(this.txtBodySizeY.Text, out y);
                    float.TryParse(this.txtBodySizeZ.Text, out z);
                    this.m_pmxDraw.ExtensionEdit_BodySize = new Vector3(x, y, z);
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// Colors each body-mode item from m_bodyModeCol by its index.
        /// </summary>
        private void cmbBodyMode_DrawItem(object sender, DrawItemEventArgs e) {
            try {
                if (e.Index < 0) return;
                var c = this.m_bodyModeCol[e.Index];
                string s = (sender as ComboBox).Items[e.Index].ToString();
                CommonLib. Control.ListDrawItem.ColBox(s, e, c);
            } catch (Exception) {
            }
        }
        /// <summary>
        /// Colors the three shape items from the local m_bodyKindCol table.
        /// </summary>
        private void cmbBodyKind_DrawItem(object sender , DrawItemEventArgs e) {
            try {
                if (e.Index < 0) return;
                var c = this.m_bodyKindCol[e.Index];
                string s = (sender as ComboBox).Items[e.Index].ToString();
                CommonLib.Control.ListDrawItem.ColBox(s , e , c);
            } catch (Exception) {
            }
        }
        /// <summary>
        /// Colors each group item from m_bodyGroupCol by its index.
        /// </summary>
        private void cmbBodyGroup_DrawItem(object sender , DrawItemEventArgs e) {
            try {
                if( e.Index < 0 ) return;
                var c = this.m_bodyGroupCol[e.Index];
                string s = (sender as ComboBox).Items[e.Index].ToString();
                CommonLib.Control.ListDrawItem.ColBox(s , e , c);
            } catch (Exception) {
            }
        }

        #endregion 選択データ

        #region 追加／設定指示操作

        /// <summary>
        /// Changing the page re-applies the radio button checked on that page as PMXDraw's mode.
        /// The buttons are grouped by their parent page, so each page keeps its own checked button.
        /// For example, the bone page (1) scans entries 3–6, and if rdEX_Bone3 is checked the mode
        /// becomes BoneRelation. A page index above 2 leaves s = ed = 0.
        /// </summary>
        private void tabObjectType_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                int iPage = this.tabObjectType.SelectedIndex;
                if (iPage < 0) return;

                int s = 0;
                int ed = 0;
                // Vertex
                if (iPage == 0) {
                    s = 0; ed = 2;
                }
                // Bone
                else if (iPage == 1) {
                    s = 3; ed = 6;
                }
                // Body
                else if (iPage == 2) {
                    s = 7; ed = 14;
                }

                for (int i = s; i <= ed; i++) {
                    if (!this.m_exMode[i].RB.Checked) continue;
                    this.m_pmxDraw.ExtensionMode = this.m_exMode[i].Mode;
                }

            } catch (Exception) {
            }
        }

        /// <summary>
        /// Fires both for the button being unchecked and for the one being checked, and only the
        /// checked one sets the mode; skipped while ExtensionModeChanged is syncing the buttons.
        /// </summary>
        private void Event_ExtensionMode_CheckedChanged(object sender, EventArgs e) {
            try {
                if (this.m_initFlag) return;
                var rb = sender as RadioButton;
                if (rb == null) return;

                for (int i = 0; i < this.m_exMode.Length; i++) {
                    if (rb != this.m_exMode[i].RB) continue;
                    if (!rb.Checked) continue;
                    this.m_pmxDraw.ExtensionMode = this.m_exMode[i].Mode;
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// The entry order fixes the index ranges used by tabObjectType_SelectedIndexChanged. The
        /// loop copies each button's caption into Text for the mode label and attaches the shared
        /// CheckedChanged handler.
        /// </summary>
        private void InitializeExMode() {
            this.m_exMode = new ExModeData[15];
            this.m_exMode[0] = new ExModeData() { RB = this.rdEX_VF1, Mode = PMXDraw.ExtensionModeType.VertexFace, Text = "" };
            this.m_exMode[1] = new ExModeData() { RB = this.rdEX_VF2, Mode = PMXDraw.ExtensionModeType.Vertex, Text = "" };
            this.m_exMode[2] = new ExModeData() { RB = this.rdEX_VF3, Mode = PMXDraw.ExtensionModeType.Face, Text = "" };
            this.m_exMode[3] = new ExModeData() { RB = this.rdEX_Bone1, Mode = PMXDraw.ExtensionModeType.BoneSeries, Text = "" };
            this.m_exMode[4] = new ExModeData() { RB = this.rdEX_Bone2, Mode = PMXDraw.ExtensionModeType.Bone, Text = "" };
            this.m_exMode[5] = new ExModeData() { RB = this.rdEX_Bone3, Mode = PMXDraw.ExtensionModeType.BoneRelation, Text = "" };
            this.m_exMode[6] = new ExModeData() { RB = this.rdEX_Bone4, Mode = PMXDraw.ExtensionModeType.BoneType, Text = "" };
            this.m_exMode[7] = new ExModeData() { RB = this.rdEX_Body0_ChainBody, Mode = PMXDraw.ExtensionModeType.BodyJoint, Text = "" };
            this.m_exMode[8] = new ExModeData() { RB = this.rdEX_Body1, Mode = PMXDraw.ExtensionModeType.Body, Text = "" };
            this.m_exMode[9] = new ExModeData() { RB = this.rdEX_Body2, Mode = PMXDraw.ExtensionModeType.BodyToBone, Text = "" };
            this.m_exMode[10] = new ExModeData() { RB = this.rdEX_Body3_Mode, Mode = PMXDraw.ExtensionModeType.BodyMode, Text = "" };
            this.m_exMode[11] = new ExModeData() { RB = this.rdEX_Body4_Kind, Mode = PMXDraw.ExtensionModeType.BodyKind, Text = "" };
            this.m_exMode[12] = new ExModeData() { RB = this.rdEX_Body5_Group, Mode = PMXDraw.ExtensionModeType.BodyGroup, Text = "" };
            this.m_exMode[13] = new ExModeData() { RB = this.rdEX_Joint1, Mode = PMXDraw.ExtensionModeType.Joint, Text = "" };
            this.m_exMode[14] = new ExModeData() { RB = this.rdEX_Joint2, Mode = PMXDraw.ExtensionModeType.JointToBody, Text = "" };

            for (int i = 0; i < this.m_exMode.Length; i++) {
                this.m_exMode[i].Text = this.m_exMode[i].RB.Text;
                this.m_exMode[i].RB.CheckedChanged += new EventHandler(this.Event_ExtensionMode_CheckedChanged);
            }
        }

        private void lstMaterial_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                // The null guard covers selection changes before Initialize; -1, meaning no
                // selection, is not forwarded.
                if (this.m_initFlag || this.m_pmxDraw == null) return;
                int i = this.lstMaterial.SelectedIndex;
                if (i < 0) return;
                this.m_pmxDraw.ExtensionEdit_MaterialIndex = i;
            } catch (Exception) {
            }
        }

        private void cmbBoneType_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                // Forwards the chosen bone kind index to PMXDraw; skipped during syncing or before
                // Initialize, and for -1.
                if( this.m_initFlag == true || this.m_pmxDraw == null ) return;
                if( this.cmbBoneType.SelectedIndex<0 ) return;
                int i = this.cmbBoneType.SelectedIndex;
                if( i<0 ) return;
                this.m_pmxDraw.ExtensionEdit_BoneType = i;
            } catch( Exception ) {
            }
        }

        private void cmbBodyMode_SelectedIndexChanged(object sender , EventArgs e) {
            try {
                // Forwards body mode index 0–2 to PMXDraw; skipped while m_initFlag is raised or
                // with no selection.
                if( this.m_initFlag == true ) return;
                if( this.cmbBodyMode.SelectedIndex<0 ) return;
                int i = this.cmbBodyMode.SelectedIndex;
                if( i<0 ) return;
                this.m_pmxDraw.ExtensionEdit_BodyMode = i;
            } catch( Exception ) {
            }
        }

        private void cmbBodyKind_SelectedIndexChanged(object sender , EventArgs e) {
            try {
                // Forwards body shape index 0–2 to PMXDraw; skipped while m_initFlag is raised.
                if( this.m_initFlag == true ) return;
                if( this.cmbBoneType.SelectedIndex<0 ) return;
                int i = this.cmbBodyKind.SelectedIndex;
                if( i<0 ) return;
                this.m_pmxDraw.ExtensionEdit_BodyKind = i;
            } catch( Exception ) {
            }
        }

        private void cmbBodyGroup_SelectedIndexChanged(object sender , EventArgs e) {
            try {
                // Forwards group index 0–15 (G1–G16) to PMXDraw; skipped while m_initFlag is
                // raised or with no selection.
                if( this.m_initFlag == true ) return;
                if( this.cmbBodyGroup.SelectedIndex<0 ) return;
                int i = this.cmbBodyGroup.SelectedIndex;
                if( i<0 ) return;
                this.m_pmxDraw.ExtensionEdit_BodyGroup = i;
            } catch( Exception ) {
            }
        }

        private void chkRunFace_CheckedChanged(object sender, EventArgs e) {
            try {
                // Tells PMXDraw whether collected vertices should be joined into faces.
                if (this.m_initFlag) return;
                this.m_pmxDraw.ExtensionEdit_RunCreateFace = this.chkRunFace.Checked;
            } catch (Exception) {
            }
        }

        private void btnAddNewMaterial_Click(object sender, EventArgs e) {
            try {
                // Syncs the join-faces setting, then appends a white material with edge enabled
                // and a power of 5, named by GetNewMaterialName from the existing list. The undo
                // entry is recorded before the list changes. Selecting Count - 1 makes the new
                // material the target through lstMaterial_SelectedIndexChanged, which needs the
                // list box to already hold that row; if it does not, the assignment throws and is
                // swallowed.
                this.m_pmxDraw.ExtensionEdit_RunCreateFace = this.chkRunFace.Checked;
                
                PmxLib.PmxMaterial material = new PmxLib.PmxMaterial();
                material.Name = PmxEditor.CE.GetNewMaterialName(this.m_pmxDraw.Pmx.MaterialList);
                material.Diffuse = new PEPlugin.SDX.V4(1f, 1f, 1f, 1f);
                material.Ambient = new PEPlugin.SDX.V3(1f, 1f, 1f);
                
                // 比較的取り扱いやすい設定にしておこう
                material.Power = 5.0f;
                material.SetFlag(PmxLib.PmxMaterial.MaterialFlags.Edge, true);

                this.m_pmxDraw.UndoManager.SetUndo(PmxEditor.LegacyUndoType.材質追加, -1);
                this.m_pmxDraw.Pmx.MaterialList.Add(material);
                this.m_pmxDraw.UpdateModel();
                this.m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Matetial, true);

                this.lstMaterial.SelectedIndex = this.m_pmxDraw.Pmx.MaterialList.Count - 1;
            } catch (Exception) {
            }
        }

        private void btnExVertexReset_Click(object sender, EventArgs e) {
            try {
                // Drops the pending face vertices and redraws the viewport.
                this.m_pmxDraw.ExtensionEdit_CancelCreateFace();
                this.m_pmxDraw.UpdateDraw();
            } catch (Exception) {
            }
        }

        #endregion 追加／設定指示操作

        #region 骨追加／設定

        private void btnExBoneSeriesSet_Click(object sender, EventArgs e) {
            try {
                // Commits the pending bone series and redraws.
                this.m_pmxDraw.ExtensionEdit_SetBoneSeries();
                this.m_pmxDraw.UpdateDraw();
            } catch (Exception) {
            }
        }

        private void btnExBoneReset_Click(object sender, EventArgs e) {
            try {
                // Discards the pending bone series and redraws.
                this.m_pmxDraw.ExtensionEdit_CancelBoneSeries();
                this.m_pmxDraw.UpdateDraw();
            } catch (Exception) {
            }
        }

        private void btnExBoneRemoveTail_Click(object sender, EventArgs e) {
            try {
                // Removes the last bone of the pending series and redraws.
                this.m_pmxDraw.ExtensionEdit_BoneSeries_RemoveTail();
                this.m_pmxDraw.UpdateDraw();
            } catch (Exception) {
            }
        }
        #endregion 骨追加／設定

        #region 刚体追加／設定

        private void lblBodySize_MouseDown(object sender, MouseEventArgs e) {
            try {
                // Shift+right-click restores the size captured during Initialize into the boxes
                // and simulates Enter to apply it.
                if (e.Button != MouseButtons.Right) return;
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
                    this.txtBodySizeX.Text = this.m_initBodySize.X.ToString("0.0");
                    this.txtBodySizeY.Text = this.m_initBodySize.Y.ToString("0.0");
                    this.txtBodySizeZ.Text = this.m_initBodySize.Z.ToString("0.0");
                    var eRet = new KeyEventArgs(Keys.Enter);
                    this.Event_BodySizeTextKeyDown(this, eRet);
                }
            } catch (Exception) {
            }
        }

        private void rdEX_Body3_Mode_MouseDown(object sender, MouseEventArgs e) {
            try {
                // Shift+right-click on this button resets the combo to item 0; the combo's
                // SelectedIndexChanged handler then forwards 0 to PMXDraw. The three handlers
                // below work the same way.
                if (e.Button != MouseButtons.Right) return;
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
                    this.cmbBodyMode.SelectedIndex = 0;
                }
            } catch (Exception) {
            }
        }

        private void rdEX_Body4_Kind_MouseDown(object sender, MouseEventArgs e) {
            try {
                // Resets the body shape combo to item 0.
                if (e.Button != MouseButtons.Right) return;
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
                    this.cmbBodyKind.SelectedIndex = 0;
                }
            } catch (Exception) {
            }
        }

        private void rdEX_Body5_Group_MouseDown(object sender, MouseEventArgs e) {
            try {
                // Resets the body group combo to G1 (index 0).
                if (e.Button != MouseButtons.Right) return;
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
                    this.cmbBodyGroup.SelectedIndex = 0;
                }
            } catch (Exception) {
            }
        }

        private void rdEX_Bone4_MouseDown(object sender, MouseEventArgs e) {
            try {
                // Resets the bone kind combo to item 0.
                if (e.Button != MouseButtons.Right) return;
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
                    this.cmbBoneType.SelectedIndex = 0;
                }
            } catch (Exception) {
            }
        }

        private void btnExBodyReset_Click(object sender, EventArgs e) {
            try {
                // Cancels the pending body edit and redraws.
                this.m_pmxDraw.ExtensionEdit_CancelBodyEdit();
                this.m_pmxDraw.UpdateDraw();
            } catch (Exception) {
            }
        }
        #endregion 刚体追加／設定

        #region 骨・刚体一括操作

        private void MenuItem_Bone_SetType_Click(object sender , EventArgs e) {
            try {
                // Does nothing with no bones selected; otherwise records undo first, then applies
                // the combo's kind (clamped to 0 if -1) to every selected bone. For example, with
                // three bones selected and item 2 chosen, each bone is set from kind 2. The model
                // update and Bone flag follow.
                if (this.m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Bone) <= 0) return;

                this.m_pmxDraw.UndoManager.SetUndo(PmxEditor.LegacyUndoType.骨設定_色, -1);
                
                var idxs = this.m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                int nr = Math.Max(this.cmbBoneType.SelectedIndex, 0);
                for (int i = 0; i < idxs.Length; i++) {
                    PmxEditor.PmxConvert.SetPmxBoneFromKind(this.m_pmxDraw.Pmx.BoneList[idxs[i]], (PmxEditor.PMD_Bone.KindType)nr);
                }
                this.m_pmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Bone = true });
                this.m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
            } catch (Exception) {
            }
        }

        private void MenuItem_Body_SetMode_Click(object sender , EventArgs e) {
            try {
                // Sets every selected body's Mode from the combo index, clamped to 0 and cast to
                // ModeType, after recording undo; nothing happens with no bodies selected.
                if (this.m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) <= 0) return;
                this.m_pmxDraw.UndoManager.SetUndo(PmxEditor.LegacyUndoType.刚体変更, -1);

                var idxs = this.m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
                var md = (PmxLib.PmxBody.ModeType)Math.Max(this.cmbBodyMode.SelectedIndex, 0);
                for (int i = 0; i < idxs.Length; i++) {
                    this.m_pmxDraw.Pmx.BodyList[idxs[i]].Mode = md;
                }
                this.m_pmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() {Body = true});
                this.m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
            } catch( Exception ) {
            }
        }
        private void MenuItem_Body_SetKind_Click(object sender , EventArgs e) {
            try {
                // Same flow as the mode command, writing BoxType from the shape combo.
                if (this.m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) <= 0) return;
                this.m_pmxDraw.UndoManager.SetUndo(PmxEditor.LegacyUndoType.刚体変更, -1);

                var idxs = this.m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
                var kd = (PmxLib.PmxBody.BoxKind)Math.Max(this.cmbBodyKind.SelectedIndex, 0);
                for( int i = 0; i < idxs.Length; i++ ) {
                    this.m_pmxDraw.Pmx.BodyList[idxs[i]].BoxType = kd;
                }
                this.m_pmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Body = true });
                this.m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
            } catch( Exception ) {
                
            }
        }
        private void MenuItem_Body_SetGroup_Click(object sender , EventArgs e) {
            try {
                // Same flow, writing Group as the combo index, so G1 stores 0 and G16 stores 15.
                if (this.m_pmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) <= 0) return;
                this.m_pmxDraw.UndoManager.SetUndo(PmxEditor.LegacyUndoType.刚体変更, -1);

                var idxs = this.m_pmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
                var gp = Math.Max(this.cmbBodyGroup.SelectedIndex, 0);
                for( int i = 0; i < idxs.Length; i++ ) {
                    this.m_pmxDraw.Pmx.BodyList[idxs[i]].Group = gp;
                }
                this.m_pmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs() { Body = true });
                this.m_pmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
            } catch( Exception ) {
                
            }
        }



        #endregion 骨・刚体一括操作

        #region IPEExtensionEditConnector メンバー

        /// <summary>
        /// Explicit interface members forward to the Form, so plugin code can show, move and focus
        /// the window; setting Visible runs VisibleChanged, which toggles the virtual cursor.
        /// </summary>
        bool PEPlugin.View.IPEBaseWindowConnector.Visible {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        System.Drawing.Point PEPlugin.View.IPEBaseWindowConnector.Location{
            // Reads and writes the form's own Location.
            get { return base.Location;  }
            set { base.Location = value; }
        }

        bool PEPlugin.View.IPEBaseWindowConnector.Focus() {
            // Returns the result of the form's Focus call.
            return this.Focus();
        }
        #endregion
    }
}
