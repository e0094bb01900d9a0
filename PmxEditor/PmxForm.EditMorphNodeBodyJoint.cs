/*
 * Connects the editor form to model edits for morphs and their offsets, display nodes and their
 * elements, rigid bodies, joints, soft bodies and soft-body anchor bodies. Each public method
 * hands its arguments to the matching PmxEdit call, together with the shared model m_pmx and
 * UndoManager. If that call reports that nothing was done, the method returns without touching the
 * form. Otherwise it rebuilds the affected list control, sets the selection again and then asks
 * for a view refresh. Body and joint edits can refresh the view at once when the sync menu item is
 * checked. Dispose runs FormDispose before the designer components are released.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Linq;

using PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Pmd;
using PEPlugin.Form;
using PMX = PmxLib.Pmx;

namespace PmxEditor
{
    internal partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        #region
        #region
        /// <summary>
        /// ˥°
        /// </summary>
        /// <param name="ix"></param>
        public void RemoveMorphs(int[] ix)
        {
            // A false result from PmxEdit means no edit was applied, so the lists and selection
            // stay as they were. Every method below follows the same order: edit the model first,
            // then rebuild the list, then select.
            if (!PmxEdit.RemoveMorphs(m_pmx, ix, UndoManager))
                return;
            // The morph list is rebuilt before any selection is set, because the indices to select
            // refer to the rebuilt items.
            UpdateList_Morph();
            // ix[0] is read only after the edit succeeded. It is the first index passed in, and
            // SetListSelected_AfterRemove uses it to choose which row is selected after the
            // removal.
            SetListSelected_AfterRemove(lstMorph, ix[0]);
            // The offset list depends on the selected morph, so its selection is applied again
            // after the morph list changes.
            ReSelectListCtrl(lstMorphOffset);

            // The view is not redrawn here; RegisterViewUpdate is asked for the refresh instead.
            RegisterViewUpdate();
        }
        /// <summary>
        /// Morphξ
        /// </summary>
        /// <param name="ix1"></param>
        /// <param name="ix2"></param>
        public void SwapMorph(int ix1, int ix2)
        {
            if (!PmxEdit.SwapMorph(m_pmx, ix1, ix2, UndoManager))
                return;
            UpdateList_Morph();
            // The selection follows the moved item to its new slot. For example, swapping 3 and 5
            // leaves row 5 selected.
            lstMorph.SelectedIndex = ix2;
            ReSelectListCtrl(lstNode);

            RegisterViewUpdate();
        }
        /// <summary>
        /// Morph֤ʲ¤˹
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="up"></param>
        /// <param name="edge"></param>
        public void SwapRangeMorph(int[] ix, bool up, bool edge)
        {
            // An empty selection returns before PmxEdit is called, so the model is not touched.
            if (ix.Length <= 0) return;
            // soft is the index where the moved block now starts. A negative value means PmxEdit
            // made no move.
            int soft = PmxEdit.SwapRangeMorph(m_pmx, ix, up, edge, UndoManager);
            if (soft < 0)
                return;
            UpdateList_Morph();
            // The moved block stays selected as one contiguous run. For example, soft = 4 with
            // three indices selects rows 4, 5 and 6.
            SetSelectedIndices(lstMorph, Enumerable.Range(soft, ix.Length).ToArray());
            ReSelectListCtrl(lstNode);

            RegisterViewUpdate();
        }
        /// <summary>
        /// morphOffset
        /// </summary>
        /// <param name="morphIx"></param>
        public void AddMorphOffsets(int morphIx)
        {
            if (!PmxEdit.AddMorphOffsets(m_pmx, morphIx, UndoManager))
                return;
            // The morph panel controls are refreshed first, then the offset list is rebuilt from
            // the same morph in m_pmx.MorphList.
            SetCtrl_Morph(m_pmx.MorphList[morphIx], morphIx);
            UpdateList_MorphOffset(m_pmx.MorphList[morphIx]);
            // After the rebuild, the last row of the offset list is selected.
            lstMorphOffset.SelectedIndex = lstMorphOffset.Items.Count - 1;

            RegisterViewUpdate();
        }
        /// <summary>
        /// morphʣ
        /// </summary>
        /// <param name="morphIx"></param>
        /// <param name="ix"></param>
        public void DuplicateMorphOffsets(int morphIx, int[] ix)
        {
            if (!PmxEdit.DuplicateMorphOffsets(m_pmx, morphIx, ix, UndoManager))
                return;
            // Duplicating changes the offset count, so the morph panel is refreshed from the model
            // before the selection is set.
            SetCtrl_Morph(m_pmx.MorphList[morphIx], morphIx);
            // The first source index ix[0] serves as the anchor for the new selection.
            SetListSelected_AfterRemove(lstMorphOffset, ix[0]);

            RegisterViewUpdate();
        }
        /// <summary>
        /// morpȡ
        /// </summary>
        /// <param name="morphIx"></param>
        /// <param name="ix"></param>
        public void RemoveMorphOffsets(int morphIx, int[] ix)
        {
            if (!PmxEdit.RemoveMorphOffsets(m_pmx, morphIx, ix, UndoManager))
                return;
            SetCtrl_Morph(m_pmx.MorphList[morphIx], morphIx);
            // The first removed index is clamped to the shortened list. For example, if ix[0] = 3
            // and two rows remain, pos becomes 1.
            int pos = ix[0];
            if (pos >= lstMorphOffset.Items.Count)
                pos = lstMorphOffset.Items.Count - 1;
            SetListSelected_AfterRemove(lstMorphOffset, pos);

            RegisterViewUpdate();
        }
        /// <summary>
        /// MorphOffsetξ
        /// </summary>
        /// <param name="morphIx"></param>
        /// <param name="ix1"></param>
        /// <param name="ix2"></param>
        public void SwapMorphOffset(int morphIx, int ix1, int ix2)
        {
            if (!PmxEdit.SwapMorphOffset(m_pmx, morphIx, ix1, ix2, UndoManager))
                return;
            // A swap does not change the offset count, so only the offset list is rebuilt; the
            // morph panel is left alone.
            UpdateList_MorphOffset(m_pmx.MorphList[morphIx]);
            lstMorphOffset.SelectedIndex = ix2;

            RegisterViewUpdate();
        }
        /// <summary>
        /// MorphOffsetξ
        /// </summary>
        /// <param name="morphIx"></param>
        /// <param name="ix"></param>
        /// <param name="up"></param>
        /// <param name="edge"></param>
        public void SwapRangeMorphOffset(int morphIx, int[] ix, bool up, bool edge)
        {
            if (ix.Length <= 0) return;
            int soft = PmxEdit.SwapRangeMorphOffset(m_pmx, morphIx, ix, up, edge, UndoManager);
            if (soft < 0)
                return;
            UpdateList_MorphOffset(m_pmx.MorphList[morphIx]);
            // The moved offsets are selected again from their new start soft, running for as many
            // rows as were moved.
            SetSelectedIndices(lstMorphOffset, Enumerable.Range(soft, ix.Length).ToArray());

            RegisterViewUpdate();
        }
        /// <summary>
        /// morph˥offset
        /// </summary>
        /// <param name="morphIx"></param>
        /// <param name="ix"></param>
        /// <param name="kind">1:bone 2:uv(ʹʤ)</param>
        public void AddMorphOffsetFromIndex(int morphIx, int[] ix, int kind)
        {
            // Unlike the other morph edits, this method redraws the bones directly with
            // UpdateView_Bone and does not call RegisterViewUpdate.
            if (!PmxEdit.AddMorphOffsetFromIndex(m_pmx, morphIx, ix, kind, UndoManager))
                return;
            UpdateList_MorphOffset(m_pmx.MorphList[morphIx]);
            UpdateView_Bone();
        }
        #endregion
        #region
        /// <summary>
        /// The node is inserted at index, and that same index is then selected in the rebuilt node
        /// list.
        /// </summary>
        public void InsertNode(PmxLib.PmxNode node, int index)
        {
            if (!PmxEdit.InsertNode(m_pmx, node, index, UndoManager))
                return;
            UpdateList_Node();
            lstNode.SelectedIndex = index;

            RegisterViewUpdate();
        }
        /// <summary>
        /// ȡ
        /// </summary>
        /// <param name="ix"></param>
        public void RemoveNodes(int[] ix)
        {
            if (!PmxEdit.RemoveNodes(m_pmx, ix, false, UndoManager))
                return;
            UpdateList_Node();
            // The selection falls back to the position of the first removed node, ix[0].
            SetListSelected_AfterRemove(lstNode, ix[0]);

            RegisterViewUpdate();
        }
        /// <summary>
        /// ξ
        /// </summary>
        /// <param name="ix1"></param>
        /// <param name="ix2"></param>
        public void SwapNode(int ix1, int ix2)
        {
            if (!PmxEdit.SwapNode(m_pmx, ix1, ix2, UndoManager))
                return;
            UpdateList_Node();
            lstNode.SelectedIndex = ix2;

            RegisterViewUpdate();
        }
        /// <summary>
        /// 䳽 
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="up"></param>
        /// <param name="edge"></param>
        public void SwapRangeNode(int[] ix, bool up, bool edge)
        {
            if (ix.Length <= 0) return;
            int soft = PmxEdit.SwapRangeNode(m_pmx, ix, up, edge, UndoManager);
            if (soft < 0)
                return;
            UpdateList_Node();
            // The selected node block is restored from soft; for example, soft = 2 with two
            // indices selects rows 2 and 3.
            SetSelectedIndices(lstNode, Enumerable.Range(soft, ix.Length).ToArray());

            RegisterViewUpdate();
        }
        /// <summary>
        /// ڵɸ
        /// </summary>
        /// <param name="nodeIx"></param>
        /// <param name="ix"></param>
        /// <param name="elType"></param>
        public void AddNodeElements(int nodeIx, int[] ix, PmxLib.PmxNode.ElementType elType)
        {
            if (!PmxEdit.AddNodeElements(m_pmx, nodeIx, ix, elType, UndoManager))
                return;
            // Adding elements changes the node's contents, so the node panel is refreshed from
            // m_pmx.NodeList before the morph and bone combo boxes are updated.
            SetCtrl_Node(m_pmx.NodeList[nodeIx], nodeIx);
            UpdateCtrl_cmbNodeMorph();
            UpdateCtrl_cmbNodeBone();

            RegisterViewUpdate();
        }
        /// <summary>
        /// ڵȡ
        /// </summary>
        /// <param name="nodeIx"></param>
        /// <param name="ix"></param>
        public void RemoveNodeElements(int nodeIx, int[] ix)
        {
            if (!PmxEdit.RemoveNodeElements(m_pmx, nodeIx, ix, UndoManager))
                return;
            SetCtrl_Node(m_pmx.NodeList[nodeIx], nodeIx);
            UpdateCtrl_cmbNodeMorph();
            UpdateCtrl_cmbNodeBone();
            // The element list selection is set last, after SetCtrl_Node and both combo box
            // updates have run.
            SetListSelected_AfterRemove(lstNodeElement, ix[0]);

            RegisterViewUpdate();
        }
        /// <summary>
        /// ڵőõ
        /// </summary>
        /// <param name="nodeIx"></param>
        /// <param name="ix1"></param>
        /// <param name="ix2"></param>
        public void SwapNodeElement(int nodeIx, int ix1, int ix2)
        {
            if (!PmxEdit.SwapNodeElement(m_pmx, nodeIx, ix1, ix2, UndoManager))
                return;
            // A swap rebuilds only the element list of this node, and the selection then follows
            // the moved element to ix2.
            UpdateList_NodeElement(m_pmx.NodeList[nodeIx]);
            lstNodeElement.SelectedIndex = ix2;

            RegisterViewUpdate();
        }
        /// <summary>
        /// ڵőõ
        /// </summary>
        /// <param name="nodeIx"></param>
        /// <param name="ix"></param>
        /// <param name="up"></param>
        /// <param name="edge"></param>
        public void SwapRangeNodeElement(int nodeIx, int[] ix, bool up, bool edge)
        {
            if (ix.Length <= 0) return;
            int soft = PmxEdit.SwapRangeNodeElement(m_pmx, nodeIx, ix, up, edge, UndoManager);
            if (soft < 0)
                return;
            UpdateList_NodeElement(m_pmx.NodeList[nodeIx]);
            // The moved elements are selected again as the run that starts at soft.
            SetSelectedIndices(lstNodeElement, Enumerable.Range(soft, ix.Length).ToArray());

            RegisterViewUpdate();
        }
        #endregion
        #region
        public void InsertBody(PmxLib.PmxBody body, int index)
        {
            if (!PmxEdit.InsertBody(m_pmx, body, index, UndoManager))
                return;
            UpdateList_Body();
            lstBody.SelectedIndex = index;
            // When MenuItem_UpdateViewSync is checked, the bodies are redrawn at once with
            // UpdateView_Body; otherwise the refresh is left to RegisterViewUpdate.
            if (MenuItem_UpdateViewSync.Checked)
                UpdateView_Body();
            else
                RegisterViewUpdate();
        }
        /// <summary>
        /// 嶨ȡ
        /// </summary>
        /// <param name="ix"></param>
        public void RemoveBodys(int[] ix)
        {
            if (!PmxEdit.RemoveBodys(m_pmx, ix, UndoManager))
                return;
            UpdateList_Body();
            SetListSelected_AfterRemove(lstBody, ix[0]);
            // After the body list changes, the joint list selection is applied again.
            ReSelectListCtrl(lstJoint);
            if (MenuItem_UpdateViewSync.Checked)
                UpdateView_Body();
            else
                RegisterViewUpdate();
        }
        /// <summary>
        /// 嶨ξ
        /// </summary>
        /// <param name="ix1"></param>
        /// <param name="ix2"></param>
        public void SwapBody(int ix1, int ix2)
        {
            if (!PmxEdit.SwapBody(m_pmx, ix1, ix2, UndoManager))
                return;
            UpdateList_Body();
            lstBody.SelectedIndex = ix2;
            // The joint list is reselected after a body swap, the same as after a removal.
            ReSelectListCtrl(lstJoint);
            if (MenuItem_UpdateViewSync.Checked)
                UpdateView_Body();
            else
                RegisterViewUpdate();
        }
        /// <summary>
        /// 嶨䳽
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="up"></param>
        /// <param name="edge"></param>
        public void SwapRangeBody(int[] ix, bool up, bool edge)
        {
            if (ix.Length <= 0) return;
            int soft = PmxEdit.SwapRangeBody(m_pmx, ix, up, edge, UndoManager);
            if (soft < 0)
                return;
            UpdateList_Body();
            SetSelectedIndices(lstBody, Enumerable.Range(soft, ix.Length).ToArray());
            // After a range move, the body list selection and then the joint list selection are
            // set before the view update.
            ReSelectListCtrl(lstJoint);
            if (MenuItem_UpdateViewSync.Checked)
                UpdateView_Body();
            else
                RegisterViewUpdate();
        }
        #endregion
        #region
        /// <summary>
        /// Խڵ
        /// </summary>
        /// <param name="joint"></param>
        /// <param name="index"></param>
        public void InsertJoint(PmxLib.PmxJoint joint, int index)
        {
            if (!PmxEdit.InsertJoint(m_pmx, joint, index, UndoManager))
                return;
            UpdateList_Joint();
            // Inserting a joint sets the selection through SetListSelected_AfterRemove at index,
            // not through SelectedIndex.
            SetListSelected_AfterRemove(lstJoint, index);
            if (MenuItem_UpdateViewSync.Checked)
                UpdateView_Joint();
            else
                RegisterViewUpdate();

        }
        /// <summary>
        /// Խڵȡ
        /// </summary>
        /// <param name="ix"></param>
        public void RemoveJoints(int[] ix)
        {
            if (!PmxEdit.RemoveJoints(m_pmx, ix, UndoManager))
                return;
            UpdateList_Joint();
            SetListSelected_AfterRemove(lstJoint, ix[0]);
            // Joint edits use the same sync choice as bodies, but redraw with UpdateView_Joint.
            if (MenuItem_UpdateViewSync.Checked)
                UpdateView_Joint();
            else
                RegisterViewUpdate();
        }
        /// <summary>
        /// Խڵξ
        /// </summary>
        /// <param name="ix1"></param>
        /// <param name="ix2"></param>
        public void SwapJoint(int ix1, int ix2)
        {
            if (!PmxEdit.SwapJoint(m_pmx, ix1, ix2, UndoManager))
                return;
            UpdateList_Joint();
            lstJoint.SelectedIndex = ix2;
            if (MenuItem_UpdateViewSync.Checked)
                UpdateView_Joint();
            else
                RegisterViewUpdate();
        }
        /// <summary>
        /// Խڵ䳽 
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="up"></param>
        /// <param name="edge"></param>
        public void SwapRangeJoint(int[] ix, bool up, bool edge)
        {
            if (ix.Length <= 0) return;
            int soft = PmxEdit.SwapRangeJoint(m_pmx, ix, up, edge, UndoManager);
            if (soft < 0)
                return;
            UpdateList_Joint();
            // The moved joints are selected again as the run of ix.Length rows that starts at
            // soft.
            SetSelectedIndices(lstJoint, Enumerable.Range(soft, ix.Length).ToArray());
            if (MenuItem_UpdateViewSync.Checked)
                UpdateView_Joint();
            else
                RegisterViewUpdate();
        }
        #endregion
        #region
        /// <summary>
        /// The soft-body methods here rebuild lists and selection only. None of them calls
        /// RegisterViewUpdate or an UpdateView method.
        /// </summary>
        public void InsertSoftBody(PmxLib.PmxSoftBody sbody, int index)
        {
            if (!PmxEdit.InsertSoftBody(m_pmx, sbody, index, UndoManager))
                return;
            UpdateList_SoftBody();
            lstSoftBody.SelectedIndex = index;
        }
        /// <summary>
        /// ˥ȡ
        /// </summary>
        /// <param name="ix"></param>
        public void RemoveSoftBodys(int[] ix)
        {
            if (!PmxEdit.RemoveSoftBodys(m_pmx, ix, UndoManager))
                return;
            UpdateList_SoftBody();
            // The position of the first removed soft body, ix[0], decides which row is selected
            // after the list is rebuilt.
            SetListSelected_AfterRemove(lstSoftBody, ix[0]);
        }
        /// <summary>
        /// ξ
        /// </summary>
        /// <param name="ix1"></param>
        /// <param name="ix2"></param>
        public void SwapSoftBody(int ix1, int ix2)
        {
            if (!PmxEdit.SwapSoftBody(m_pmx, ix1, ix2, UndoManager))
                return;
            UpdateList_SoftBody();
            lstSoftBody.SelectedIndex = ix2;
        }
        /// <summary>
        /// 䳽
        /// </summary>
        /// <param name="ix"></param>
        /// <param name="up"></param>
        /// <param name="edge"></param>
        public void SwapRangeSoftBody(int[] ix, bool up, bool edge)
        {
            if (ix.Length <= 0) return;
            int soft = PmxEdit.SwapRangeSoftBody(m_pmx, ix, up, edge, UndoManager);
            if (soft < 0)
                return;
            // After a range move, the soft-body list is rebuilt, and this method sets no selection
            // itself.
            UpdateList_SoftBody();
        }
        #endregion
        #region
        /// <summary>
        /// AnchorBody
        /// </summary>
        /// <param name="sbodyIx"></param>
        /// <param name="ac"></param>
        public void AddSoftBody_AnchorBody(int sbodyIx, PmxLib.PmxSoftBody.BodyAnchor[] ac)
        {
            if (!PmxEdit.AddSoftBody_AnchorBody(m_pmx, sbodyIx, ac, UndoManager))
                return;
            // Adding anchors refreshes the whole panel for that soft body from m_pmx.SoftBodyList.
            SetCtrl_SoftBody(m_pmx.SoftBodyList[sbodyIx], sbodyIx);
        }
        /// <summary>
        /// AnchorBodyȡ
        /// </summary>
        /// <param name="sbodyIx"></param>
        /// <param name="ix"></param>
        public void RemoveSoftBody_AnchorBody(int sbodyIx, int[] ix)
        {
            if (!PmxEdit.RemoveSoftBody_AnchorBody(m_pmx, sbodyIx, ix, UndoManager))
                return;
            SetCtrl_SoftBody(m_pmx.SoftBodyList[sbodyIx], sbodyIx);
            // After the panel refresh, the anchor list selection falls back to the first removed
            // index.
            SetListSelected_AfterRemove(lstSoftBody_AnchorBody, ix[0]);
        }
        /// <summary>
        /// AnchorBodyξ
        /// </summary>
        /// <param name="sbodyIx"></param>
        /// <param name="ix1"></param>
        /// <param name="ix2"></param>
        public void SwapSoftBody_AnchorBody(int sbodyIx, int ix1, int ix2)
        {
            if (!PmxEdit.SwapSoftBody_AnchorBody(m_pmx, sbodyIx, ix1, ix2, UndoManager))
                return;
            // Only the anchor list of this soft body is rebuilt, and the selection then moves to
            // ix2.
            UpdateList_SoftBody_AnchorBody(m_pmx.SoftBodyList[sbodyIx]);
            lstSoftBody_AnchorBody.SelectedIndex = ix2;
        }
        /// <summary>
        /// AnchorBody䳽
        /// </summary>
        /// <param name="sbodyIx"></param>
        /// <param name="ix"></param>
        /// <param name="up"></param>
        /// <param name="edge"></param>
        public void SwapRangeSoftBody_AnchorBody(int sbodyIx, int[] ix, bool up, bool edge)
        {
            if (ix.Length <= 0) return;
            int soft = PmxEdit.SwapRangeSoftBody_AnchorBody(m_pmx, sbodyIx, ix, up, edge, UndoManager);
            if (soft < 0)
                return;
            UpdateList_SoftBody_AnchorBody(m_pmx.SoftBodyList[sbodyIx]);
            // The moved anchors are selected again from soft. For example, soft = 0 with two
            // indices selects rows 0 and 1.
            SetSelectedIndices(lstSoftBody_AnchorBody, Enumerable.Range(soft, ix.Length).ToArray());
        }
        #endregion
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // FormDispose runs before the designer components and the base form are disposed.
            FormDispose();

            // components is disposed only on an explicit dispose and only when it is not null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Base disposal comes last, after the form's own cleanup.
            base.Dispose(disposing);
        }
        #endregion
    }
}
