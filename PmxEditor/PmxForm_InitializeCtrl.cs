/*
 * Sets up and resets controls on the PMX editor form, and provides static helpers that read, set
 * and restore list box selections for both Windows Forms and WPF lists. The setup methods color
 * the body group labels, build the soft-body settings panel and the joint explanation box, fill
 * the soft-body preset combo, and attach click handlers whose exceptions are caught and discarded.
 * The jump handlers built by JumpCtrlProc move a list's selection to an index taken from a text
 * box, using the same selection helpers. The re-select helpers save a selection, run an update
 * callback, then put the selection back so change events fire again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using SlimDX;

using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PmxLib;

namespace PmxEditor
{
    partial class PmxForm
    {
        #region 初期化・リセット関連

        /// <summary>
        /// Colors the three body-mode swatches and sixteen group labels from the shared color
        /// tables; rigid-body label Gn and soft-body label Gn both get color n-1, so the two tabs
        /// show each group in the same color.
        /// </summary>
        private void InitializeBodyCtrlColor()
        {
            pictBodyMode1.BackColor = ListItemColor_BodyMode.GetColor(0);
            pictBodyMode2.BackColor = ListItemColor_BodyMode.GetColor(1);
            pictBodyMode3.BackColor = ListItemColor_BodyMode.GetColor(2);
            lblSoftBodyG1.BackColor =
            lblBodyG1.BackColor = ListItemColor_BodyGroup.GetColor(0);
            lblSoftBodyG2.BackColor =
            lblBodyG2.BackColor = ListItemColor_BodyGroup.GetColor(1);
            lblSoftBodyG3.BackColor =
            lblBodyG3.BackColor = ListItemColor_BodyGroup.GetColor(2);
            lblSoftBodyG4.BackColor =
            lblBodyG4.BackColor = ListItemColor_BodyGroup.GetColor(3);
            lblSoftBodyG5.BackColor =
            lblBodyG5.BackColor = ListItemColor_BodyGroup.GetColor(4);
            lblSoftBodyG6.BackColor =
            lblBodyG6.BackColor = ListItemColor_BodyGroup.GetColor(5);
            lblSoftBodyG7.BackColor =
            lblBodyG7.BackColor = ListItemColor_BodyGroup.GetColor(6);
            lblSoftBodyG8.BackColor =
            lblBodyG8.BackColor = ListItemColor_BodyGroup.GetColor(7);
            lblSoftBodyG9.BackColor =
            lblBodyG9.BackColor = ListItemColor_BodyGroup.GetColor(8);
            lblSoftBodyG10.BackColor =
            lblBodyG10.BackColor = ListItemColor_BodyGroup.GetColor(9);
            lblSoftBodyG11.BackColor =
            lblBodyG11.BackColor = ListItemColor_BodyGroup.GetColor(10);
            lblSoftBodyG12.BackColor =
            lblBodyG12.BackColor = ListItemColor_BodyGroup.GetColor(11);
            lblSoftBodyG13.BackColor =
            lblBodyG13.BackColor = ListItemColor_BodyGroup.GetColor(12);
            lblSoftBodyG14.BackColor =
            lblBodyG14.BackColor = ListItemColor_BodyGroup.GetColor(13);
            lblSoftBodyG15.BackColor =
            lblBodyG15.BackColor = ListItemColor_BodyGroup.GetColor(14);
            lblSoftBodyG16.BackColor =
            lblBodyG16.BackColor = ListItemColor_BodyGroup.GetColor(15);
        }

        /// <summary>
        /// Builds the soft-body settings panel disabled and hidden on tabPage11, fills the preset
        /// combo, and then wires the preset context-menu items, so the combo has content before any
        /// menu handler can run.
        /// </summary>
        private void InitializeSoftBodyCtrl()
        {
            sbConfig = new SoftBodyConfig();
            sbConfig.Enabled = false;
            sbConfig.Visible = false;
            sbConfig.Location = new Point(176, 307);
            sbConfig.Size = new Size(454, 350);
            sbConfig.Anchor =
                AnchorStyles.Top |
                AnchorStyles.Right;
            tabPage11.Controls.Add(sbConfig);

            LoadSoftBodyPreset();

            // Reloading rebuilds the combo from scratch, and any failure is dropped, leaving the
            // form as it is.
            CMenuItem_SoftBodyPreset_Reload.Click += (sender, e) =>
            {
                try
                {
                    LoadSoftBodyPreset();
                }
                catch (Exception)
                {
                }
            };

            CMenuItem_SoftBodyPreset_Open.Click += (sender, e) =>
            {
                try
                {
                    string path = CommonDataPath.TemplatePath_SoftBody;
                    // Opens the preset file with its associated program only if a path is set and
                    // the file exists; otherwise a warning box says the file could not be opened.
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        Process.Start(path);
                    }
                    else
                    {
                        MessageBox.Show("文件打开失败了.", "错误",
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                catch (Exception)
                {
                }
            };

            CMenuItem_SoftBodyPreset_Copy.Click += (sender, e) =>
            {
                try
                {
                    // Indices come back sorted, so with several rows selected only the
                    // lowest-indexed soft body is copied. For example, a selection of rows 4 and 1
                    // copies row 1.
                    int[] selectIndices = GetSelectedIndices(lstSoftBody, true);
                    if (selectIndices.Length <= 0)
                    {
                        return;
                    }

                    // SafeGet gives null here and the handler stops, so nothing is put on the
                    // clipboard.
                    var softBody = m_pmx.SoftBodyList.SafeGet(selectIndices[0]);
                    if (softBody == null)
                    {
                        return;
                    }

                    // The template takes its name from the soft body itself, and its text form
                    // replaces the current clipboard text.
                    System.Windows.Forms.Clipboard.SetText(
                        SoftBodyTemplate.ToText(
                            SoftBodyTemplate.Create(softBody.Name, softBody)));
                }
                catch (Exception)
                {
                }
            };
        }

        /// <summary>
        /// Adds a read-only, multi-line explanation box to the joint tab. It starts with zero
        /// height and is anchored to the top and bottom, so its height follows the form when the
        /// button below makes the form taller.
        /// </summary>
        private void InitializeJointExplain()
        {
            // Initialize
            txtJointExplain = new TextBox();
            txtJointExplain.Enabled = true;
            txtJointExplain.Visible = true;
            txtJointExplain.ReadOnly = true;
            txtJointExplain.Location = new Point(186, 316);
            txtJointExplain.Size = new Size(447, 0);
            txtJointExplain.Multiline = true;
            txtJointExplain.ScrollBars =
                ScrollBars.Vertical;
            txtJointExplain.Anchor =
                AnchorStyles.Top |
                AnchorStyles.Bottom |
                AnchorStyles.Right;
            tabPage10.Controls.Add(txtJointExplain);

            // Data
            if (File.Exists(CommonDataPath.JointExplainPath))
            {
                // The file is decoded as Shift_JIS; if it is missing, the box stays empty.
                var lines = File.ReadAllLines(CommonDataPath.JointExplainPath, Encoding.GetEncoding("shift_jis"));
                txtJointExplain.Lines = lines;
            }

            // Event
            btnJoint_Explain.Click += (sender, e) =>
            {
                try
                {
                    // Toggles the form between its start height and 200 pixels more. For example,
                    // with a start height of 600, any height below 800 becomes 800, and 800 or
                    // more goes back to 600.
                    if (Height < FormStartSize.Height + 200)
                    {
                        Height = FormStartSize.Height + 200;
                    }
                    else
                    {
                        Height = FormStartSize.Height;
                    }
                }
                catch (Exception)
                {
                }
            };
        }

        /// <summary>
        /// Rebuilds the preset combo. The "-" entry always sits at index 0, so preset j in
        /// PmxTemplateManagerS.SoftBody appears at combo index j + 1.
        /// </summary>
        private void LoadSoftBodyPreset()
        {
            cmbSoftBody_Preset.Items.Clear();
            cmbSoftBody_Preset.Items.Add("-");

            // The templates are reloaded before they are read, so the combo reflects the current
            // template data rather than what was loaded earlier.
            PmxTemplateManagerS.Reload();
            for (int i = PmxTemplateManagerS.SoftBody.Count, j = 0; j < i; j++)
            {
                cmbSoftBody_Preset.Items.Add(PmxTemplateManagerS.SoftBody[j].Name);
            }

            CE.AdjustDropWidth(cmbSoftBody_Preset);
        }

        /// <summary>
        /// Empties every text box used as a key in TextTabTable; the values in the table are left
        /// alone.
        /// </summary>
        private void ClearTextCtrl()
        {
            foreach (TextBox ctrl in TextTabTable.Keys)
            {
                ctrl.Text = "";
            }
        }

        /// <summary>
        /// Empties the IK text boxes and shows "-" as the link label, the same placeholder the
        /// preset combo uses for no entry.
        /// </summary>
        private void ClearIKTextCtrl()
        {
            foreach (TextBox ctrl in IKTextTabTable.Keys)
            {
                ctrl.Text = "";
            }
            lblIK_Link.Text = "-";
        }

        #endregion

        #region ボーン・モーフインデックス相互変換プロセス

        /// <summary>
        /// Pmdの選択面インデックスに変換します
        /// </summary>
        /// <param name="listSelect">Pmxの選択面インデックス</param>
        /// <returns>Pmdの選択索引</returns>
        public static int[] ToPmdFaceIndices(int[] listSelect)
        {
            // Each face becomes three consecutive entries starting at three times its index. For
            // example, faces [2, 5] give [6, 7, 8, 15, 16, 17].
            int[] result = new int[listSelect.Length * 3];
            for (int i = 0; i < listSelect.Length; i++)
            {
                int resultIndex = i * 3;
                result[resultIndex] = listSelect[i] * 3;
                result[resultIndex + 1] = result[resultIndex] + 1;
                result[resultIndex + 2] = result[resultIndex] + 2;
            }
            return result;
        }

        /// <summary>
        /// Returns an empty array when nothing is selected; with sort set, indices come back in
        /// ascending order whatever the order in which rows were selected.
        /// </summary>
        public static int[] GetSelectedIndices(ListBox lstCtrl, bool sort = true)
        {
            int selCount = lstCtrl.SelectedIndices.Count;
            int[] result = new int[selCount];
            if (selCount > 0)
            {
                lstCtrl.SelectedIndices.CopyTo(result, 0);
            }
            if (sort)
            {
                List<int> list = new List<int>(result);
                list.Sort();
                result = list.ToArray();
            }
            return result;
        }

        /// <summary>
        /// The WPF list exposes selected items rather than indices, so each item's position is
        /// found by looking it up in Items.
        /// </summary>
        public static int[] GetSelectedIndices(System.Windows.Controls.ListBox lstCtrl, bool sort = true)
        {
            int selCount = lstCtrl.SelectedItems.Count;
            if (selCount <= 0)
            {
                return new int[0];
            }
            List<int> list = new List<int>(selCount);

            foreach (var item in lstCtrl.SelectedItems)
            {
                list.Add(lstCtrl.Items.IndexOf(item));
            }

            if (sort)
            {
                list.Sort();
            }
            return list.ToArray();
        }

        /// <summary>
        /// An index outside 0 to Count-1 clears the selection instead of throwing; any other
        /// exception from the set is dropped.
        /// </summary>
        public static void SafeSetSelectedIndices(ListBox lstCtrl, int ix)
        {
            try
            {
                if (0 <= ix && ix < lstCtrl.Items.Count)
                {
                    lstCtrl.SelectedIndex = ix;
                }
                else
                {
                    lstCtrl.SelectedIndex = -1;
                }
            }
            catch (Exception)
            {
            }
        }

        public static void SafeSetSelectedIndices(System.Windows.Controls.ListBox lstCtrl, int ix)
        {
            try
            {
                if (0 <= ix && ix < lstCtrl.Items.Count)
                {
                    lstCtrl.SelectedIndex = ix;
                }
                else
                {
                    lstCtrl.SelectedIndex = -1;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// BeginUpdate and EndUpdate batch the changes into one repaint. Indices that fail the
        /// CP.InRange check are skipped rather than stopping the loop.
        /// </summary>
        public static void SetSelectedIndices(ListBox lstCtrl, int[] ix)
        {
            lstCtrl.BeginUpdate();
            lstCtrl.ClearSelected();
            for (int i = 0; i < ix.Length; i++)
            {
                if (CP.InRange(0, lstCtrl.Items.Count - 1, ix[i]))
                {
                    lstCtrl.SetSelected(ix[i], true);
                }
            }
            lstCtrl.EndUpdate();
        }

        /// <summary>
        /// Selects items by looking up each index in Items; indices that fail the CP.InRange check
        /// are skipped.
        /// </summary>
        public static void SetSelectedIndices(System.Windows.Controls.ListBox lstCtrl, int[] ix)
        {
            lstCtrl.SelectedItems.Clear();
            for (int i = 0; i < ix.Length; i++)
            {
                if (CP.InRange(0, lstCtrl.Items.Count - 1, ix[i]))
                {
                    lstCtrl.SelectedItems.Add(lstCtrl.Items[ix[i]]);
                }
            }
        }

        /// <summary>
        /// After a row is deleted, clamps the old index into the list so a neighbor stays selected.
        /// For example, with 5 items left, index 7 becomes 4 and index -2 becomes 0; on an empty
        /// list it becomes -1. Because the parameter is dynamic, the same code serves both list
        /// types, and members are resolved at run time.
        /// </summary>
        public static void SetListSelected_AfterRemove(dynamic lstCtrl, int index)
        {
            try
            {
                int i = index;
                if (i < 0)
                {
                    i = 0;
                }
                else if (i >= lstCtrl.Items.Count)
                {
                    i = lstCtrl.Items.Count - 1;
                }

                lstCtrl.SelectedIndex = i;
            }
            catch
            {
                // If setting the clamped index throws, the previous row is tried next, and if that
                // also throws, the selection is cleared.
                try
                {
                    lstCtrl.SelectedIndex = index - 1;
                }
                catch
                {
                    lstCtrl.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// With nothing selected, neither branch runs, so listUpdate is not called either.
        /// </summary>
        public static void ReSelectListCtrl(ListBox lstCtrl, Action listUpdate = null)
        {
            if (lstCtrl.SelectedItems.Count == 1)
            {
                int index = lstCtrl.SelectedIndex;
                if (listUpdate != null)
                {
                    listUpdate();
                }
                // Clearing first and then restoring the same index makes the selection change
                // events fire even though the index is unchanged, so the detail view reloads after
                // listUpdate.
                lstCtrl.SelectedIndex = -1;
                lstCtrl.SelectedIndex = index;
            }
            else if (lstCtrl.SelectedItems.Count >= 1)
            {
                int[] index = GetSelectedIndices(lstCtrl); // 選択リスト退避
                if (listUpdate != null)
                {
                    listUpdate();
                }
                lstCtrl.ClearSelected();            // 選択リスト初期化
                SetSelectedIndices(lstCtrl, index); // 選択リスト挿入
            }
        }

        /// <summary>
        /// Unlike the ListBox overload, this version always calls listUpdate and restores only the
        /// single SelectedIndex. afterProc runs last, after the restored selection has raised its
        /// events.
        /// </summary>
        public static void ReSelectListCtrl(dynamic lstCtrl, Action listUpdate = null, Action afterProc = null)
        {
            int index = lstCtrl.SelectedIndex;
            if (listUpdate != null)
            {
                listUpdate();
            }
            lstCtrl.SelectedIndex = -1;
            lstCtrl.SelectedIndex = index;
            if (afterProc != null)
            {
                afterProc();
            }
        }
        #endregion

        private void InitializeJumpCtrl()
        {
            // Each jump box gets its own handler bound to its list. The soft-body list uses the
            // WPF overload if it is a WPF ListBox.
            txtVertex_Jump.KeyDown_Enter += JumpCtrlProc(txtVertex_Jump, lstVertex);
            txtFace_Jump.KeyDown_Enter += JumpCtrlProc(txtFace_Jump, lstFace);
            txtMaterial_Jump.KeyDown_Enter += JumpCtrlProc(txtMaterial_Jump, lstMaterial);
            txtBone_Jump.KeyDown_Enter += JumpCtrlProc(txtBone_Jump, lstBone);
            txtMorph_Jump.KeyDown_Enter += JumpCtrlProc(txtMorph_Jump, lstMorph);
            txtMorphOffset_Jump.KeyDown_Enter += JumpCtrlProc(txtMorphOffset_Jump, lstMorphOffset);
            txtNode_Jump.KeyDown_Enter += JumpCtrlProc(txtNode_Jump, lstNode);
            txtNodeElement_Jump.KeyDown_Enter += JumpCtrlProc(txtNodeElement_Jump, lstNodeElement);
            txtBody_Jump.KeyDown_Enter += JumpCtrlProc(txtBody_Jump, lstBody);
            txtJoint_Jump.KeyDown_Enter += JumpCtrlProc(txtJoint_Jump, lstJoint);
            txtSoftBody_Jump.KeyDown_Enter += JumpCtrlProc(txtSoftBody_Jump, lstSoftBody);
        }

        #region JumpCtrlProc
        /// <summary>
        /// Builds the Enter-key handler for a jump box. A non-negative TextCount is the target
        /// index; a negative one with IsMultiText re-applies the current selection, and otherwise
        /// the key does nothing.
        /// </summary>
        private EventHandler<KeyEventArgs> JumpCtrlProc(ETextBox txtCtrl, ListBox lstCtrl)
        {
            return (sender, e) =>
            {
                try
                {
                    int count = lstCtrl.Items.Count;
                    if (count <= 0)
                    {
                        return;
                    }

                    int[] selectIndexs = null;
                    bool multiIndices = false;
                    int seekIndex = txtCtrl.TextCount;
                    if (seekIndex < 0)
                    {
                        if (txtCtrl.IsMultiText)
                        {
                            selectIndexs = GetSelectedIndices(lstCtrl, true);
                            if (selectIndexs.Length <= 0)
                            {
                                return;
                            }
                            // In the multi-text case, the lowest selected index only serves for
                            // the range check; the whole saved selection is restored below.
                            seekIndex = selectIndexs[0];
                            multiIndices = true;
                        }
                        else
                        {
                            return;
                        }
                    }

                    // Indices past the end land on the last row. For example, with 10 items, 25
                    // becomes 9.
                    if (count <= seekIndex)
                    {
                        seekIndex = count - 1;
                    }

                    if (0 <= seekIndex && seekIndex < count)
                    {
                        if (!multiIndices)
                        {
                            // Clearing first makes the selection change fire even when the target
                            // row is already selected.
                            lstCtrl.SelectedIndex = -1;
                            lstCtrl.SelectedIndex = seekIndex;
                        }
                        else
                        {
                            SetSelectedIndices(lstCtrl, selectIndexs);
                        }
                    }
                }
                catch (Exception)
                {
                }
            };
        }

        /// <summary>
        /// Same flow as the Windows Forms version, but uses UnselectAll to clear. After a jump it
        /// scrolls to SelectedItem, so the target row comes into view.
        /// </summary>
        private EventHandler<KeyEventArgs> JumpCtrlProc(ETextBox txtCtrl, System.Windows.Controls.ListBox lstCtrl)
        {
            return (sender, e) =>
            {
                try
                {
                    int count = lstCtrl.Items.Count;
                    if (count <= 0)
                    {
                        return;
                    }

                    bool multiIndices = false;
                    int seekIndex = txtCtrl.TextCount;
                    if (seekIndex < 0)
                    {
                        if (txtCtrl.IsMultiText)
                        {
                            var selectIndexs = GetSelectedIndices(lstCtrl, true);
                            if (selectIndexs.Length <= 0)
                            {
                                return;
                            }
                            seekIndex = selectIndexs[0];
                            multiIndices = true;
                        }
                        else
                        {
                            return;
                        }
                    }

                    if (count <= seekIndex)
                    {
                        seekIndex = count - 1;
                    }

                    if (0 <= seekIndex && seekIndex < count)
                    {
                        if (!multiIndices)
                        {
                            lstCtrl.UnselectAll();
                            lstCtrl.SelectedIndex = seekIndex;
                        }
                        lstCtrl.ScrollIntoView(lstCtrl.SelectedItem);
                    }

                }
                catch (Exception)
                {
                }
            };
        }
        #endregion
    }
}
