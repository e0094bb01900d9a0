/*
 * Wires a right-click context menu that copies, pastes, reset-pastes or clipboard-pastes a group
 * of numeric text boxes, chosen by the control the menu was opened on. It also adds two static
 * helpers that branch on a list's selection state to enable or disable menu items.
 * InitializeValueCopy must run before any menu click, because every handler reads ValueCopyTable.
 * Each paste handler holds m_initFlag true while the boxes are written, clears it in a finally
 * block, and then refreshes the page through UpdateFromPage using CtrlToTabTable. Exceptions
 * inside the handlers are caught and dropped, so a failed operation changes nothing visible.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Pmx;

namespace PmxEditor
{
    partial class PmxForm : IPXPmxConnector
    {
        #region ValueCopy初期化/イベント

        /// <summary>
        /// Maps each control the menu can open on to the text boxes that hold one value. The array
        /// order is the component order that is copied and pasted: X, Y, Z for vectors, R, G, B, A
        /// for colours, and low then high for limit pairs.
        /// </summary>
        private Dictionary<Control, TextBox[]> ValueCopyTable;

        public void InitializeValueCopy()
        {
            // The table is rebuilt on every call. Dictionary.Add throws on a duplicate key, so
            // each source control may appear only once below.
            ValueCopyTable = new Dictionary<Control, TextBox[]>();

            // 頂点
            ValueCopyTable.Add(lblVertex_Position, new TextBox[] { txtVertex_PosX, txtVertex_PosY, txtVertex_PosZ });
            ValueCopyTable.Add(lblVertex_Normal, new TextBox[] { txtVertex_NormalX, txtVertex_NormalY, txtVertex_NormalZ });
            ValueCopyTable.Add(lblVertex_UV, new TextBox[] { txtVertex_UV_X, txtVertex_UV_Y });
            // Keys need not be labels. Here a combo box is a key, and below a picture box, a radio
            // button and a check box are too, so opening the menu on any of them targets their box
            // group.
            ValueCopyTable.Add(cmbVertex_UVA, new TextBox[] { txtVertex_UVA_X, txtVertex_UVA_Y, txtVertex_UVA_Z, txtVertex_UVA_W });
            ValueCopyTable.Add(lblVertex_SDEF_C0, new TextBox[] { txtVertex_SDEF_C_X, txtVertex_SDEF_C_Y, txtVertex_SDEF_C_Z });
            ValueCopyTable.Add(lblVertex_SDEF_R0, new TextBox[] { txtVertex_SDEF_R0_X, txtVertex_SDEF_R0_Y, txtVertex_SDEF_R0_Z });
            ValueCopyTable.Add(lblVertex_SDEF_R1, new TextBox[] { txtVertex_SDEF_R1_X, txtVertex_SDEF_R1_Y, txtVertex_SDEF_R1_Z });

            // 面
            ValueCopyTable.Add(lblFace_Vertex, new TextBox[] { txtFace_V0, txtFace_V1, txtFace_V2 });

            // 材質
            ValueCopyTable.Add(lblMaterial_DifLabel, new TextBox[] { txtMaterial_Dif_R, txtMaterial_Dif_G, txtMaterial_Dif_B, txtMaterial_Dif_A });
            ValueCopyTable.Add(lblMaterial_SpeLabel, new TextBox[] { txtMaterial_Spe_R, txtMaterial_Spe_G, txtMaterial_Spe_B });
            ValueCopyTable.Add(lblMaterial_AmbLabel, new TextBox[] { txtMaterial_Amb_R, txtMaterial_Amb_G, txtMaterial_Amb_B });
            ValueCopyTable.Add(pictMaterial_EdgeCol, new TextBox[] { txtMaterial_EdgeCol_R, txtMaterial_EdgeCol_G, txtMaterial_EdgeCol_B, txtMaterial_EdgeCol_A });

            // ボーン
            ValueCopyTable.Add(lblBone_Position, new TextBox[] { txtBone_PosX, txtBone_PosY, txtBone_PosZ });
            ValueCopyTable.Add(rdBone_ToOffset, new TextBox[] { txtBone_ToOffsetX, txtBone_ToOffsetY, txtBone_ToOffsetZ });
            ValueCopyTable.Add(chkBone_Axis, new TextBox[] { txtBone_AxisX, txtBone_AxisY, txtBone_AxisZ });
            ValueCopyTable.Add(lblBone_LocalX, new TextBox[] { txtBone_LocalX_X, txtBone_LocalX_Y, txtBone_LocalX_Z });
            ValueCopyTable.Add(lblBone_LocalZ, new TextBox[] { txtBone_LocalZ_X, txtBone_LocalZ_Y, txtBone_LocalZ_Z });
            // IK limits are two-box pairs, lower bound then upper bound, so the copied value has
            // two components instead of three.
            ValueCopyTable.Add(lblIK_LimitX, new TextBox[] { txtIK_Limit_XL, txtIK_Limit_XH });
            ValueCopyTable.Add(lblIK_LimitY, new TextBox[] { txtIK_Limit_YL, txtIK_Limit_YH });
            ValueCopyTable.Add(lblIK_LimitZ, new TextBox[] { txtIK_Limit_ZL, txtIK_Limit_ZH });

            // モーフ
            ValueCopyTable.Add(lblMorph_T, new TextBox[] { txtMorph_TX, txtMorph_TY, txtMorph_TZ, txtMorph_TW });
            ValueCopyTable.Add(lblMorph_R, new TextBox[] { txtMorph_RX, txtMorph_RY, txtMorph_RZ });

            // 剛体
            ValueCopyTable.Add(lblBody_SizeName1, new TextBox[] { txtBody_Size1, txtBody_Size2, txtBody_Size3 });
            ValueCopyTable.Add(lblBody_Position, new TextBox[] { txtBody_PosX, txtBody_PosY, txtBody_PosZ });
            ValueCopyTable.Add(lblBody_Rotation, new TextBox[] { txtBody_RotX, txtBody_RotY, txtBody_RotZ });

            // 拘束
            ValueCopyTable.Add(lblJoint_Position, new TextBox[] { txtJoint_PosX, txtJoint_PosY, txtJoint_PosZ });
            ValueCopyTable.Add(lblJoint_Rotation, new TextBox[] { txtJoint_RotX, txtJoint_RotY, txtJoint_RotZ });
            ValueCopyTable.Add(lblJoint_Limit_MovX, new TextBox[] { txtJoint_Limit_MovX_L, txtJoint_Limit_MovX_H });
            ValueCopyTable.Add(lblJoint_Limit_MovY, new TextBox[] { txtJoint_Limit_MovY_L, txtJoint_Limit_MovY_H });
            ValueCopyTable.Add(lblJoint_Limit_MovZ, new TextBox[] { txtJoint_Limit_MovZ_L, txtJoint_Limit_MovZ_H });
            ValueCopyTable.Add(lblJoint_Limit_RotX, new TextBox[] { txtJoint_Limit_RotX_L, txtJoint_Limit_RotX_H });
            ValueCopyTable.Add(lblJoint_Limit_RotY, new TextBox[] { txtJoint_Limit_RotY_L, txtJoint_Limit_RotY_H });
            ValueCopyTable.Add(lblJoint_Limit_RotZ, new TextBox[] { txtJoint_Limit_RotZ_L, txtJoint_Limit_RotZ_H });
            ValueCopyTable.Add(lblJoint_SpCf_Mov, new TextBox[] { txtJoint_Cf_MovX, txtJoint_Cf_MovY, txtJoint_Cf_MovZ });
            ValueCopyTable.Add(lblJoint_SpCf_Rot, new TextBox[] { txtJoint_Cf_RotX, txtJoint_Cf_RotY, txtJoint_Cf_RotZ });

            // メニュー
            CMenuItem_ValueCopy.Click += new EventHandler(Event_ValueCopy_Click);
            CMenuItem_ValuePaste.Click += new EventHandler(Event_ValuePaste_Click);
            CMenuItem_ValueResetPaste.Click += new EventHandler(Event_ValueResetPaste_Click);
            CMenuItem_ValueClipPaste.Click += new EventHandler(Event_ValueClipPaste_Click);
        }
        private void Event_ValueCopy_Click(object sender, EventArgs e)
        {
            try
            {
                // SourceControl is the control the context menu was opened on. It is null when the
                // menu was shown without one, and then nothing is done.
                Control c = this.contextValueCopy.SourceControl;
                if (c == null) return;
                if (ValueCopyTable.ContainsKey(c))
                {
                    // Controls missing from the table are ignored, so opening the menu elsewhere
                    // copies nothing.
                    PmxValueCopy.CopyFromTextCtrl(ValueCopyTable[c]);
                }
            }
            catch (System.Exception)
            {// 他は無視
            }
        }
        private void Event_ValuePaste_Click(object sender, EventArgs e)
        {
            try
            {
                Control c = this.contextValueCopy.SourceControl;
                if (c == null) return;
                if (ValueCopyTable.ContainsKey(c))
                {
                    try
                    {
                        // The flag stays true for the whole write into the boxes. The finally
                        // block clears it even if the paste throws.
                        m_initFlag = true;	// 初期化フラグ
                        PmxValueCopy.PasteToTextCtrl(ValueCopyTable[c], false);
                    }
                    finally
                    {
                        m_initFlag = false;
                        // The refresh runs in the finally block after the flag is cleared, so the
                        // page is redrawn even when the paste failed. Controls absent from
                        // CtrlToTabTable get no refresh.
                        if (CtrlToTabTable.ContainsKey(c))
                        {// 見た目更新
                            this.UpdateFromPage(CtrlToTabTable[c], c);
                        }
                    }
                }
            }
            catch (System.Exception)
            {// 他は無視
            }
        }
        private void Event_ValueResetPaste_Click(object sender, EventArgs e)
        {
            try
            {
                Control c = this.contextValueCopy.SourceControl;
                if (c == null) return;
                if (ValueCopyTable.ContainsKey(c))
                {
                    try
                    {
                        m_initFlag = true;	// 初期化フラグ
                        // This handler matches the plain paste handler except that PasteToTextCtrl
                        // receives true as its second argument.
                        PmxValueCopy.PasteToTextCtrl(ValueCopyTable[c], true);
                    }
                    finally
                    {
                        m_initFlag = false;
                        if (CtrlToTabTable.ContainsKey(c))
                        {// 見た目更新
                            this.UpdateFromPage(CtrlToTabTable[c], c);
                        }
                    }
                }
            }
            catch (System.Exception)
            {// 他は無視
            }
        }
        private void Event_ValueClipPaste_Click(object sender, EventArgs e)
        {
            try
            {
                Control c = this.contextValueCopy.SourceControl;
                if (c == null) return;
                if (ValueCopyTable.ContainsKey(c))
                {
                    try
                    {
                        m_initFlag = true;	// 初期化フラグ
                        // The paste happens only when reading the clipboard reports success.
                        // Otherwise the boxes stay untouched, but the finally block still
                        // refreshes the page.
                        if (PmxValueCopy.CopyFromClipboard())
                        {
                            PmxValueCopy.PasteToTextCtrl(ValueCopyTable[c], false);
                        }
                    }
                    finally
                    {
                        m_initFlag = false;
                        if (CtrlToTabTable.ContainsKey(c))
                        {// 見た目更新
                            this.UpdateFromPage(CtrlToTabTable[c], c);
                        }
                    }
                }
            }
            catch (System.Exception)
            {// 他は無視
            }
        }

        #endregion


        #region 静的メソッド

        // 選択リストの内容をもとに、指定の処理を行う
        public static void ListSelected_ProcSelector(dynamic list,
            Action pre, Action non, Action<int> uni, Action multi)
        {
            // A null list runs nothing, not even pre.
            if (list == null)
                return;
            // The index is read before pre runs, but SelectedItems.Count is read after it. If pre
            // changes the selection, the branch can mix old and new state.
            int ix = list.SelectedIndex;
            if (pre != null)
                pre();
            // 選択位置によってコマンド分岐
            if (ix < 0)
            {
                // A negative index means nothing is selected, so only non runs.
                if (non != null) non();
            }
            else if (list.SelectedItems.Count == 1)
            {
                // Exactly one selected item passes its index: with index 3 selected, uni(3) is
                // called.
                if (uni != null) uni(ix);
            }
            else
            {
                // This branch is reached when the index is 0 or more and the count is not 1, for
                // example two or more items selected; multi gets no index.
                if (multi != null) multi();
            }
        }

        // 選択リストの内容をもとに、関連メニューの状態を更新
        public static void SetMenuEnableAtListSelected(dynamic list, ToolStripMenuItem up, ToolStripMenuItem down, ToolStripMenuItem remove, ToolStripMenuItem add)
        {
            // The list is dynamic, so this call is bound at run time, and lambdas can't be passed
            // to a dynamically bound call without the explicit Action casts. pre is null, so
            // nothing runs before the branch.
            ListSelected_ProcSelector(list, null, (Action)(() =>
            {
                // With no selection, only add is enabled, since there is nothing to move or
                // remove.
                if (up != null) up.Enabled = false;
                if (down != null) down.Enabled = false;
                if (remove != null) remove.Enabled = false;
                if (add != null) add.Enabled = true;
            }), (Action<int>)((sx) =>
            {
                // With one item selected, all four items are enabled, and the index sx is not
                // used.
                if (up != null) up.Enabled = true;
                if (down != null) down.Enabled = true;
                if (remove != null) remove.Enabled = true;
                if (add != null) add.Enabled = true;
            }), (Action)(() =>
            {
                // With several items selected, add is disabled and remove enabled. Up and down are
                // left in whatever state they already had.
                if (add != null) add.Enabled = false;
                if (remove != null) remove.Enabled = true;
            }));
        }
        #endregion


    }
}
