/*
 * Applies edits made in the form's controls to the loaded model and refreshes the lists and the 3D
 * view after an undo or redo. UpdateFromPage_Proc takes an undo buffer for the chosen element
 * before an update procedure runs, and stores it only when that procedure reports a change.
 * UndoProc reads a buffer's type and index and then does three things: it rewrites one list entry
 * or rebuilds a whole list, puts the selection back and switches tabs. It also collects
 * UpdatedEventArgs flags, which decide between a selective model redraw and a full view update
 * request. SetEvent_CtrlUpdate wires the text boxes, check boxes, radio buttons, combos and
 * soft-body settings so each change goes to UpdateFromPage with its tab page. While m_initFlag is
 * set, these handlers return without doing anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using PmxLib;
using static PmxViewForm.PMXDraw;

namespace PmxEditor
{
    partial class PmxForm
    {
        /// <summary>
        /// Shared pattern for applying a control edit to one element of a model list. ixProc
        /// supplies the element index. updateProc edits list[ix] and returns true only if something
        /// changed. listUpdate refreshes the visible list afterwards.
        /// </summary>
        private void UpdateFromPage_Proc<T>(Func<int> ixProc, List<T> list, LegacyUndoType undoType, Func<T, bool> updateProc, Action listUpdate)
        {
            int ix = ixProc();
            // If CP.InRange rejects the index, the call ends here, with no undo entry and no
            // update attempted.
            if (!CP.InRange(list, ix)) return;

            // The buffer is taken before updateProc runs, so it is built while list[ix] still
            // holds its pre-edit values; swapping these two steps would record the edited state
            // instead.
            var ub = UndoManager.ConvertUndoBuffer(undoType, ix);
            // When updateProc returns false, the buffer is dropped and the undo history is left
            // untouched.
            if (updateProc(list[ix]))
            {
                // m_listEventSkip is raised only around registering the undo entry and refreshing
                // the list, and the finally resets it even if either call throws, so the flag
                // cannot stay set.
                try
                {
                    m_listEventSkip = true;
                    UndoManager.SetUndo(ub);
                    listUpdate();
                }
                finally { m_listEventSkip = false; }
            }
        }

        /// <summary>
        /// Refreshes the UI for the part of the model that an undo buffer names. updateView decides
        /// whether the 3D view is redrawn at the end. updateFlags lets Group buffers pass one flags
        /// object down through the recursive calls. The flags gathered by this call are returned.
        /// </summary>
        private UpdatedEventArgs UndoProc(LegacyUndoBuffer buf, bool updateView, UpdatedEventArgs updateFlags = null)
        {
            try
            {
                int ix = buf.Index;
                
                UpdatedEventArgs flags = null;
                // Reusing the caller's flags object lets nested Group calls add their flags to a
                // single set instead of each building its own.
                if (updateFlags != null)
                    flags = updateFlags;
                else
                    flags = new UpdatedEventArgs();
                
                int selectedIndex = -1;
                // tabpage stays TabPage.Null for buffer types that name no page; the tab switch
                // below only happens when its int value is non-negative.
                int ttIndex; TabPage tabpage = TabPage.Null;
                
                // m_viewUpdateFlag is false for the whole method and is set back to true in the
                // finally, even when a case throws.
                m_viewUpdateFlag = false;
                
                // The selective-redraw choice starts from the menu item; several cases below
                // override it.
                bool updateModelSelectivly = MenuItem_UpdateViewSync.Checked;

                switch (buf.Type)
                {
                    // DoNothing turns off both the selective redraw and the view update, so the
                    // call only returns the flags.
                    case LegacyUndoType.DoNothing:
                        updateModelSelectivly = false;
                        updateView = false;
                        break;
                    // All rebuilds every list. A negative index forces the selective path even
                    // when the menu item is unchecked; because this case sets no flags, the choice
                    // between UpdateModel and UpdateModel_Group below then depends on
                    // flags.IsFalse.
                    case LegacyUndoType.All:
                        UpdateList_All();
                        if (buf.Index < 0) updateModelSelectivly = true;
                        break;
                    // Header and model info changes never take the selective path; if updateView
                    // is set they always go through PmxView.RegisterUpdate.
                    case LegacyUndoType.Header:
                        tabpage = TabPage.Info;
                        SetCtrl_Header();
                        updateModelSelectivly = false;
                        break;
                    case LegacyUndoType.ModelInfo:
                        tabpage = TabPage.Info;
                        SetCtrl_ModelInfo();
                        updateModelSelectivly = false;
                        break;
                    case LegacyUndoType.Vertex:
                        tabpage = TabPage.Vertex;
                        // The bounds check is against the list box's item count, not the model
                        // list. Only that one entry is reformatted and selected, which is cheaper
                        // than a rebuild.
                        if (0 <= ix && ix < lstVertex.Items.Count)
                        {
                            lstVertex.Items[ix] = PmxListFormat.Vertex(m_pmx.VertexList[ix], ix);
                            lstVertex.SelectedIndex = ix;
                        }
                        // A vertex edit also flags Weight, so a selective redraw refreshes weights
                        // together with positions.
                        flags.Vertex = true; flags.Weight = true;
                        break;
                    case LegacyUndoType.VertexSelect:
                        flags.Vertex = true;
                        break;
                    case LegacyUndoType.VertexMaterial:
                        flags.Vertex = true; flags.Weight = true;
                        break;
                    case LegacyUndoType.VertexCollection:
                    case LegacyUndoType.VertexCollection2: 
                        // For collection changes, the vertex list is only rebuilt when the index
                        // is non-negative; a negative index only sets the flags. The selection is
                        // read before the rebuild and put back afterwards.
                        if (ix >= 0)
                        {
                            tabpage = TabPage.Vertex;
                            selectedIndex = lstVertex.SelectedIndex;
                            UpdateList_Vertex();
                            SafeSetSelectedIndices(lstVertex, selectedIndex);
                        }
                        flags.Vertex = true; flags.Weight = true;
                        break;
                    case LegacyUndoType.Face:
                        tabpage = TabPage.Face;
                        // The index points into the flat face list of vertex indices, so it is
                        // rounded down to the start of its triangle. For example, ix 7 becomes 6,
                        // ttIndex becomes 2, and entries 6, 7 and 8 are formatted as list row 2.
                        ix = (ix / 3) * 3;
                        ttIndex = ix / 3;
                        if (0 <= ttIndex && ttIndex < lstFace.Items.Count)
                        {
                            lstFace.Items[ttIndex] = PmxListFormat.Face(
                                m_pmx.FaceList[ix], m_pmx.FaceList[ix + 1], m_pmx.FaceList[ix + 2], ttIndex);
                            lstFace.SelectedIndex = ttIndex;
                        }
                        flags.Face = true;
                        break;
                    case LegacyUndoType.FaceList:
                    case LegacyUndoType.FaceSelect:
                        tabpage = TabPage.Face;
                        // The selected row is saved before UpdateList_Face rebuilds the list and
                        // is restored afterwards through SafeSetSelectedIndices; the other list
                        // types below follow the same pattern.
                        selectedIndex = lstFace.SelectedIndex;
                        UpdateList_Face();
                        SafeSetSelectedIndices(lstFace, selectedIndex);
                        flags.Face = true;
                        break;
                    // FaceCollection refreshes no list; it only flags both vertices and faces for
                    // the redraw.
                    case LegacyUndoType.FaceCollection:
                        tabpage = TabPage.Face;
                        flags.Vertex = true; flags.Face = true;
                        break;
                    // Material changes set no flags, so on the selective path they reach
                    // UpdateModel_Group or UpdateModel depending on how flags.IsFalse treats an
                    // empty set.
                    case LegacyUndoType.Material:
                        tabpage = TabPage.Material;
                        if (0 <= ix && ix < lstMaterial.Items.Count)
                        {
                            lstMaterial.Items[ix] = PmxListFormat.NXName(m_pmx.MaterialList[ix], ix);
                            lstMaterial.SelectedIndex = ix;
                        }
                        break;
                    case LegacyUndoType.MaterialList:
                    case LegacyUndoType.MaterialSelect:
                        tabpage = TabPage.Material;
                        selectedIndex = lstMaterial.SelectedIndex;
                        UpdateList_Material();
                        SafeSetSelectedIndices(lstMaterial, selectedIndex);
                        break;
                    case LegacyUndoType.Bone:
                    // BoneLocal is handled exactly like Bone: one list entry is rewritten and the
                    // Bone flag is set.
                    case LegacyUndoType.BoneLocal:
                        tabpage = TabPage.Bone;
                        if (0 <= ix && ix < lstBone.Items.Count)
                        {
                            lstBone.Items[ix] = PmxListFormat.NXName(m_pmx.BoneList[ix], ix);
                            lstBone.SelectedIndex = ix;
                        }
                        flags.Bone = true;
                        break;
                    case LegacyUndoType.BoneList:
                    case LegacyUndoType.BoneSelect:
                        tabpage = TabPage.Bone;
                        selectedIndex = lstBone.SelectedIndex;
                        UpdateList_Bone();
                        SafeSetSelectedIndices(lstBone, selectedIndex);
                        flags.Bone = true;
                        break;
                    // Morph changes never take the selective path; a requested view update goes
                    // through PmxView.RegisterUpdate.
                    case LegacyUndoType.Morph:
                        tabpage = TabPage.Morph;
                        if (0 <= ix && ix < lstMorph.Items.Count)
                        {
                            lstMorph.Items[ix] = PmxListFormat.Morph(m_pmx.MorphList[ix], ix);
                            lstMorph.SelectedIndex = ix;
                        }
                        updateModelSelectivly = false;
                        break;
                    case LegacyUndoType.MorphList:
                    case LegacyUndoType.MorphSelect:
                        tabpage = TabPage.Morph;
                        selectedIndex = lstMorph.SelectedIndex;
                        UpdateList_Morph();
                        SafeSetSelectedIndices(lstMorph, selectedIndex);
                        updateModelSelectivly = false;
                        break;
                    // Besides rewriting the node entry, this refreshes the node morph and bone
                    // combos. It then passes ix to SafeSetSelectedIndices whether or not the
                    // bounds check above passed.
                    case LegacyUndoType.Node:                        
                        tabpage = TabPage.Node;
                        if (0 <= ix && ix < lstNode.Items.Count)
                        {
                            lstNode.Items[ix] = PmxListFormat.Node(m_pmx.NodeList[ix], ix);
                            lstNode.SelectedIndex = ix;
                        }
                        UpdateCtrl_cmbNodeMorph();
                        UpdateCtrl_cmbNodeBone();
                        SafeSetSelectedIndices(lstNode, ix);
                        updateModelSelectivly = false;
                        break;
                    case LegacyUndoType.NodeList:
                    case LegacyUndoType.NodeSelect:
                        tabpage = TabPage.Node;
                        selectedIndex = lstNode.SelectedIndex;
                        UpdateList_Node();
                        SafeSetSelectedIndices(lstNode, selectedIndex);
                        UpdateCtrl_cmbNodeMorph();
                        UpdateCtrl_cmbNodeBone();
                        updateModelSelectivly = false;
                        break;
                    case LegacyUndoType.Body:
                        tabpage = TabPage.Body;
                        if (0 <= ix && ix < lstBody.Items.Count)
                        {
                            // Body entries are formatted using the bone list as well as the body
                            // itself.
                            lstBody.Items[ix] = PmxListFormat.Body(m_pmx.BodyList[ix], m_pmx.BoneList, ix);
                            lstBody.SelectedIndex = ix;
                        }
                        flags.Body = true;
                        break;
                    // Joint entries are formatted using the body list (see the Joint case), so
                    // rebuilding the body list also rebuilds the joint list to keep them in step.
                    case LegacyUndoType.BodyList:
                    case LegacyUndoType.BodySelect:
                        tabpage = TabPage.Body;
                        selectedIndex = lstBody.SelectedIndex;
                        UpdateList_Body();
                        UpdateList_Joint();
                        SafeSetSelectedIndices(lstBody, selectedIndex);
                        flags.Body = true;
                        break;
                    case LegacyUndoType.Joint:
                        tabpage = TabPage.Joint;
                        if (0 <= ix && ix < lstJoint.Items.Count)
                        {                            
                            lstJoint.Items[ix] = PmxListFormat.Joint(m_pmx.JointList[ix], m_pmx.BodyList, ix);
                            lstJoint.SelectedIndex = ix;
                        }
                        flags.Joint = true;
                        break;
                    case LegacyUndoType.JointList:
                    case LegacyUndoType.JointSelect:
                        tabpage = TabPage.Joint;
                        selectedIndex = lstJoint.SelectedIndex;
                        UpdateList_Joint();
                        SafeSetSelectedIndices(lstJoint, selectedIndex);
                        flags.Joint = true;
                        break;
                    // Soft-body entries are formatted using the material list; this case sets no
                    // flags.
                    case LegacyUndoType.SoftBody:
                        tabpage = TabPage.SoftBody;
                        if (0 <= ix && ix < lstSoftBody.Items.Count)
                        {                            
                            lstSoftBody.Items[ix] = PmxListFormat.SoftBody(m_pmx.SoftBodyList[ix], m_pmx.MaterialList, ix);
                            lstSoftBody.SelectedIndex = ix;
                        }
                        break;
                    case LegacyUndoType.SoftBodyList:
                    case LegacyUndoType.SoftBodySelect:
                        tabpage = TabPage.SoftBody;
                        selectedIndex = lstSoftBody.SelectedIndex;
                        UpdateList_SoftBody();
                        SafeSetSelectedIndices(lstSoftBody, selectedIndex);
                        break;
                    // These six anchor types only set the Anchor flag and change no list or tab.
                    // IsAnchorUndo tests the same set, so the two must be kept in step.
                    case LegacyUndoType.Anchor:
                    case LegacyUndoType.AnchorAndVertex:
                    case LegacyUndoType.AnchorAndVertexAddRemove:
                    case LegacyUndoType.AnchorAddRemove:
                    case LegacyUndoType.AnchorList:
                    case LegacyUndoType.AnchorSelect:
                        flags.Anchor = true;
                        break;
                    // For a Group buffer, Index holds the number of sub-buffers and Data holds the
                    // array of them. Each sub-buffer runs with updateView false but shares flags,
                    // and the single redraw happens here once the loop is done.
                    case LegacyUndoType.Group:
                        int count = buf.Index;
                        var bList = (LegacyUndoBuffer[])buf.Data;
                        for (int i = 0; i < count; i++)
                            UndoProc(bList[i], false, flags);
                        // A group always redraws at the end, whatever updateView the caller passed
                        // in.
                        updateView = true;
                        break;
                    case LegacyUndoType.ExData:
                        break;
                }

                // The tab is switched only when a page was chosen and this form is the active
                // form.
                if ((int)tabpage >= 0 && object.ReferenceEquals(this, Form.ActiveForm))
                    tabPmxData.SelectedIndex = (int)tabpage;

                if (updateView)
                {
                    // The full path asks PmxView to update through RegisterUpdate. The selective
                    // path redraws the whole model when flags.IsFalse holds, and otherwise redraws
                    // only the groups named in flags.
                    if (!updateModelSelectivly)
                        PmxView.RegisterUpdate();
                    else
                    {
                        if (flags.IsFalse)
                            PmxView.PmxDraw.UpdateModel();
                        else
                            PmxView.PmxDraw.UpdateModel_Group(flags);
                    }
                }

                return flags;
            }
            finally
            {
                m_viewUpdateFlag = true;
            }
        }

        /// <summary>
        /// Reports whether an undo type belongs to the anchor group; it matches the same six types
        /// as the anchor case in UndoProc.
        /// </summary>
        bool IsAnchorUndo(LegacyUndoType t)
        {
            bool isAnchorUndo = false;
            switch (t)
            {
                case LegacyUndoType.Anchor:
                case LegacyUndoType.AnchorAndVertex:
                case LegacyUndoType.AnchorAndVertexAddRemove:
                case LegacyUndoType.AnchorAddRemove:
                case LegacyUndoType.AnchorList:
                case LegacyUndoType.AnchorSelect:
                    isAnchorUndo = true;
                    break;
            }
            return isAnchorUndo;
        }

        /// <summary>
        /// Shared TextChanged handler for every text box listed in TextTabTable. It ignores changes
        /// made while m_initFlag is set and sends the edit to UpdateFromPage with the box's tab
        /// page.
        /// </summary>
        void Event_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) return;

                var tb = sender as TextBox;
                if (tb == null) return;
                // A box missing from TextTabTable makes the indexer throw; the catch below
                // discards that exception along with any thrown by the update.
                var tabPage = TextTabTable[tb];

                // On the vertex, face and morph-offset pages the caret position is saved before
                // the update and written back after it, so the caret ends up where it was.
                int selectStart = 0;
                if (tabPage == TabPage.Vertex || tabPage == TabPage.Face || tabPage == TabPage.MorphOffset)
                    selectStart = tb.SelectionStart;

                UpdateFromPage(tabPage, sender);

                if (tabPage == TabPage.Vertex || tabPage == TabPage.Face || tabPage == TabPage.MorphOffset)
                    tb.SelectionStart = selectStart;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Attaches all control-change handlers. Each UpdateEvent_CtrlChanged call creates a new
        /// delegate, so calling this method twice attaches every handler twice, and a handler
        /// cannot be removed later by building a new one for -=.
        /// </summary>
        private void SetEvent_CtrlUpdate()
        {
            // All text boxes share one handler; each box's page comes from TextTabTable when the
            // event fires.
            foreach (TextBox tb in TextTabTable.Keys)
                tb.TextChanged += Event_TextChanged;

            //Info
            cmbInfo_TextEnc.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbInfo_TextEnc, TabPage.Info);
            // Combos report through SelectedIndexChanged and check boxes through CheckedChanged;
            // both are routed to UpdateFromPage with the page given here.
            cmbInfo_UVA_Count.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbInfo_UVA_Count, TabPage.Info);

            //Vertex
            cmbVertex_Deform.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbVertex_Deform, TabPage.Vertex);

            //Material
            chkMaterial_Flag_BothDraw.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Flag_BothDraw, TabPage.Material);
            chkMaterial_Flag_Shadow.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Flag_Shadow, TabPage.Material);
            chkMaterial_Flag_SelfMap.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Flag_SelfMap, TabPage.Material);
            chkMaterial_Flag_Self.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Flag_Self, TabPage.Material);
            chkMaterial_Edge.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Edge, TabPage.Material);
            cmbMaterial_Flag_ExDraw.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbMaterial_Flag_ExDraw, TabPage.Material);
            chkMaterial_Flag_VertexColor.CheckedChanged += UpdateEvent_CtrlChanged(chkMaterial_Flag_VertexColor, TabPage.Material);
            cmbMaterial_SphMode.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbMaterial_SphMode, TabPage.Material);
            // The system toon combo does not call UpdateFromPage; it only rewrites
            // txtMaterial_Toon.Text. Nothing happens when no material is selected.
            cmbMaterial_SysToon.SelectedIndexChanged += new EventHandler(
                (sender, e) =>
                {
                    try
                    {
                        int ix = lstMaterial.SelectedIndex;
                        if (ix < 0) return;

                        int st = cmbMaterial_SysToon.SelectedIndex;
                        // Combo index 0 clears the toon name.
                        if (st == 0)
                        {
                            txtMaterial_Toon.Text = "";
                            return;
                        }
                        // The other combo indices are shifted down by one. For example, index 3
                        // becomes toon 2, and GetToonName(2) is written; results outside 0 to
                        // ToonCount - 1 are ignored.
                        st--;
                        
                        if (st < 0 || SystemToon.ToonCount <= st) return;

                        txtMaterial_Toon.Text = SystemToon.GetToonName(st);
                    }
                    catch (Exception)
                    {
                    }
                });

            //Bone
            rdBone_ToBone.CheckedChanged += UpdateEvent_CtrlChanged(rdBone_ToBone, TabPage.Bone);
            // Both radio buttons in a pair are wired; the handler drops the event from the one
            // being unchecked, so switching causes one update, not two.
            rdBone_ToOffset.CheckedChanged += UpdateEvent_CtrlChanged(rdBone_ToOffset, TabPage.Bone);
            chkBone_AfterPhysics.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_AfterPhysics, TabPage.Bone);
            chkBone_Flag_Rot.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Flag_Rot, TabPage.Bone);
            chkBone_Flag_Trans.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Flag_Trans, TabPage.Bone);
            chkBone_Flag_IK.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Flag_IK, TabPage.Bone);
            chkBone_Flag_Visible.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Flag_Visible, TabPage.Bone);
            chkBone_Flag_Enable.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Flag_Enable, TabPage.Bone);
            chkBone_AppendLocal.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_AppendLocal, TabPage.Bone);
            chkBone_AppendRot.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_AppendRot, TabPage.Bone);
            chkBone_AppendTrans.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_AppendTrans, TabPage.Bone);
            chkBone_Axis.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Axis, TabPage.Bone);
            chkBone_Local.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_Local, TabPage.Bone);
            // The IK limit check box sits among the bone controls but updates the IKLink page.
            chkIK_Limit.CheckedChanged += UpdateEvent_CtrlChanged(chkIK_Limit, TabPage.IKLink);
            chkBone_ExtKey.CheckedChanged += UpdateEvent_CtrlChanged(chkBone_ExtKey, TabPage.Bone);

            //Morph
            cmbMorph_Panel.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbMorph_Panel, TabPage.Morph);
            // The morph local check box updates the MorphOffset page, not the Morph page.
            chkMorph_Local.CheckedChanged += UpdateEvent_CtrlChanged(chkMorph_Local, TabPage.MorphOffset);
            
            //Body
            cmbBody_Bone.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbBody_Bone, TabPage.Body);
            // The body radio groups rely on the same unchecked-event filter as the bone radio pair
            // above.
            rdBody1_Bone.CheckedChanged += UpdateEvent_CtrlChanged(rdBody1_Bone, TabPage.Body);
            rdBody1_Calc.CheckedChanged += UpdateEvent_CtrlChanged(rdBody1_Calc, TabPage.Body);
            rdBody1_CalcWithBone.CheckedChanged += UpdateEvent_CtrlChanged(rdBody1_CalcWithBone, TabPage.Body);
            rdBody2_Sphere.CheckedChanged += UpdateEvent_CtrlChanged(rdBody2_Sphere, TabPage.Body);
            rdBody2_Box.CheckedChanged += UpdateEvent_CtrlChanged(rdBody2_Box, TabPage.Body);
            rdBody2_Capsule.CheckedChanged += UpdateEvent_CtrlChanged(rdBody2_Capsule, TabPage.Body);
            cmbBody_Group.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbBody_Group, TabPage.Body);
            // Each of the sixteen pass-group check boxes is wired separately; each one's change
            // goes to the Body page update.
            chkBody_PassGroup1.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup1, TabPage.Body);
            chkBody_PassGroup2.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup2, TabPage.Body);
            chkBody_PassGroup3.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup3, TabPage.Body);
            chkBody_PassGroup4.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup4, TabPage.Body);
            chkBody_PassGroup5.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup5, TabPage.Body);
            chkBody_PassGroup6.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup6, TabPage.Body);
            chkBody_PassGroup7.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup7, TabPage.Body);
            chkBody_PassGroup8.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup8, TabPage.Body);
            chkBody_PassGroup9.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup9, TabPage.Body);
            chkBody_PassGroup10.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup10, TabPage.Body);
            chkBody_PassGroup11.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup11, TabPage.Body);
            chkBody_PassGroup12.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup12, TabPage.Body);
            chkBody_PassGroup13.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup13, TabPage.Body);
            chkBody_PassGroup14.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup14, TabPage.Body);
            chkBody_PassGroup15.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup15, TabPage.Body);
            chkBody_PassGroup16.CheckedChanged += UpdateEvent_CtrlChanged(chkBody_PassGroup16, TabPage.Body);

            // Joint mode and both joint body selectors all route to the Joint page update.
            cmbJoint_Mode.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbJoint_Mode, TabPage.Joint);
            cmbJoint_BodyA.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbJoint_BodyA, TabPage.Joint);
            cmbJoint_BodyB.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbJoint_BodyB, TabPage.Joint);

            cmbSoftBody_Material.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbSoftBody_Material, TabPage.SoftBody);
            cmbSoftBody_Group.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbSoftBody_Group, TabPage.SoftBody);
            // The soft-body pass-group check boxes mirror the body ones and update the SoftBody
            // page.
            chkSoftBody_PassGroup1.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup1, TabPage.SoftBody);
            chkSoftBody_PassGroup2.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup2, TabPage.SoftBody);
            chkSoftBody_PassGroup3.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup3, TabPage.SoftBody);
            chkSoftBody_PassGroup4.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup4, TabPage.SoftBody);
            chkSoftBody_PassGroup5.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup5, TabPage.SoftBody);
            chkSoftBody_PassGroup6.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup6, TabPage.SoftBody);
            chkSoftBody_PassGroup7.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup7, TabPage.SoftBody);
            chkSoftBody_PassGroup8.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup8, TabPage.SoftBody);
            chkSoftBody_PassGroup9.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup9, TabPage.SoftBody);
            chkSoftBody_PassGroup10.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup10, TabPage.SoftBody);
            chkSoftBody_PassGroup11.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup11, TabPage.SoftBody);
            chkSoftBody_PassGroup12.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup12, TabPage.SoftBody);
            chkSoftBody_PassGroup13.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup13, TabPage.SoftBody);
            chkSoftBody_PassGroup14.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup14, TabPage.SoftBody);
            chkSoftBody_PassGroup15.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup15, TabPage.SoftBody);
            chkSoftBody_PassGroup16.CheckedChanged += UpdateEvent_CtrlChanged(chkSoftBody_PassGroup16, TabPage.SoftBody);
            cmbSoftBody_Shape.SelectedIndexChanged += UpdateEvent_CtrlChanged(cmbSoftBody_Shape, TabPage.SoftBody);
            // The controls on sbConfig are wired the same way as the form's own controls and all
            // update the SoftBody page.
            sbConfig.chkSoftBody_GenerateBendingLinks.CheckedChanged += UpdateEvent_CtrlChanged(sbConfig.chkSoftBody_GenerateBendingLinks, TabPage.SoftBody);
            sbConfig.chkSoftBody_GenerateClusters.CheckedChanged += UpdateEvent_CtrlChanged(sbConfig.chkSoftBody_GenerateClusters, TabPage.SoftBody);
            sbConfig.chkSoftBody_RandomizeConstraints.CheckedChanged += UpdateEvent_CtrlChanged(sbConfig.chkSoftBody_RandomizeConstraints, TabPage.SoftBody);
            sbConfig.cmbAeroModel.SelectedIndexChanged += UpdateEvent_CtrlChanged(sbConfig.cmbAeroModel, TabPage.SoftBody);
            // The psCtrl controls report through ValueUpdated, which is attached with the same
            // EventHandler returned by UpdateEvent_CtrlChanged.
            sbConfig.psCtrl_MT.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_MT, TabPage.SoftBody);
            sbConfig.psCtrl_DF.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_DF, TabPage.SoftBody);
            sbConfig.psCtrl_VC.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_VC, TabPage.SoftBody);
            sbConfig.psCtrl_PR.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_PR, TabPage.SoftBody);
            sbConfig.psCtrl_LF.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_LF, TabPage.SoftBody);
            sbConfig.psCtrl_DG.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_DG, TabPage.SoftBody);
            sbConfig.psCtrl_DP.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_DP, TabPage.SoftBody);
            sbConfig.psCtrl_VCF.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_VCF, TabPage.SoftBody);
            sbConfig.psCtrl_AHR.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_AHR, TabPage.SoftBody);
            sbConfig.psCtrl_SHR.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SHR, TabPage.SoftBody);
            sbConfig.psCtrl_KHR.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_KHR, TabPage.SoftBody);
            sbConfig.psCtrl_CHR.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_CHR, TabPage.SoftBody);
            sbConfig.psCtrl_C_IT.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_C_IT, TabPage.SoftBody);
            sbConfig.psCtrl_D_IT.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_D_IT, TabPage.SoftBody);
            sbConfig.psCtrl_P_IT.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_P_IT, TabPage.SoftBody);
            sbConfig.psCtrl_V_IT.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_V_IT, TabPage.SoftBody);
            sbConfig.psCtrl_SS_SPLT_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SS_SPLT_CL, TabPage.SoftBody);
            sbConfig.psCtrl_SK_SPLT_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SK_SPLT_CL, TabPage.SoftBody);
            sbConfig.psCtrl_SR_SPLT_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SR_SPLT_CL, TabPage.SoftBody);
            sbConfig.psCtrl_SSHR_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SSHR_CL, TabPage.SoftBody);
            sbConfig.psCtrl_SKHR_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SKHR_CL, TabPage.SoftBody);
            sbConfig.psCtrl_SRHR_CL.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_SRHR_CL, TabPage.SoftBody);
            sbConfig.psCtrl_LST.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_LST, TabPage.SoftBody);
            sbConfig.psCtrl_VST.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_VST, TabPage.SoftBody);
            sbConfig.psCtrl_AST.ValueUpdated += UpdateEvent_CtrlChanged(sbConfig.psCtrl_AST, TabPage.SoftBody);
        }
        
        /// <summary>
        /// Builds a handler that captures ctrl and page, so one factory serves every wired control.
        /// Any exception raised during the update is discarded inside the handler.
        /// </summary>
        EventHandler UpdateEvent_CtrlChanged(Control ctrl, TabPage page)
        {
            return new EventHandler((sender, e) =>
            {
                try
                {
                    // Events raised while m_initFlag is set, such as those caused by filling the
                    // controls, never reach UpdateFromPage.
                    if (m_initFlag) return;
                    
                    var c = sender as Control; if (c == null) return;
                    // The handler acts only when the sender is the same instance it was built for;
                    // an event from any other control is ignored.
                    if (!object.ReferenceEquals(ctrl, c)) return;

                    // A radio button fires CheckedChanged when it is unchecked too; only the newly
                    // checked button passes on to the update.
                    if (ctrl is RadioButton && !(ctrl as RadioButton).Checked) return;

                    UpdateFromPage(page, ctrl);
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
