/*
 * Holds the toolbar and menu handlers of the PMX model view form. Toolbar buttons choose which
 * object kinds can be selected, which region shape selection uses, and which tool panels are
 * shown. Menu items edit the selected vertices, bones, bodies, joints and anchors of the model
 * held by PmxDraw. Most editing commands run in the same order: check that a model is loaded and
 * something is selected, ask for confirmation, record an undo snapshot through m_undoManager,
 * change the PMX data, then tell PmxDraw which parts changed so it rebuilds and redraws them. The
 * decal UV range in m_decalSt, m_decalEd and m_uvLoadImage is shared between the range dialog and
 * the decal command, and every event handler catches and discards exceptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using PEPlugin;
using PEPlugin.View;

using SlimDX;
using SlimDX.Direct3D9;

using PmxLib;

using PmxEditor;


namespace PmxViewForm
{
    internal partial class PMXView : Form, IPXPmxViewConnector, IPEPMDViewConnector, IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
    {
        #region TOOLSTRIP_EVENT

        /// <summary>
        /// Copies the checked state of whichever object-kind button raised the event into the
        /// matching PmxDraw.EnableSelect_ flag. A sender that is not one of the five buttons
        /// changes nothing.
        /// </summary>
        private void Event_tbObj_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // While m_initFlag is set, toggles are ignored, so Checked changes made in that
                // state leave PmxDraw untouched.
                if (m_initFlag) { return; }

                // The cast yields null for any sender that is not a ToolStripButton, and the
                // handler then returns without effect.
                var item = sender as ToolStripButton;
                if (item == null) { return; }

                if (item == tbObj1_Vertex)
                {
                    PmxDraw.EnableSelect_Vertex = tbObj1_Vertex.Checked;
                }
                else
                if (item == tbObj2_Face)
                {
                    PmxDraw.EnableSelect_Face = tbObj2_Face.Checked;
                }
                else
                if (item == tbObj3_Bone)
                {
                    PmxDraw.EnableSelect_Bone = tbObj3_Bone.Checked;
                }
                else
                if (item == tbObj4_Body)
                {
                    PmxDraw.EnableSelect_Body = tbObj4_Body.Checked;
                }
                else
                if (item == tbObj5_Joint)
                {
                    PmxDraw.EnableSelect_Joint = tbObj5_Joint.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Makes the six region buttons behave as a radio group: all are unchecked first, then only
        /// the clicked one is checked again and its shape becomes PmxDraw.SelectMode.
        /// </summary>
        private void Event_tbRegion_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) { return; }

                var item = sender as ToolStripButton;
                if (item == null) { return; }

                // Because every button is cleared before the match, a ToolStripButton that matches
                // none of the six leaves all of them unchecked while SelectMode keeps its previous
                // value.
                tbRegion0_Point.Checked = false;
                tbRegion1_Box.Checked = false;
                tbRegion2_Arc.Checked = false;
                tbRegion3_Face.Checked = false;
                tbRegion4_Phi.Checked = false;
                tbRegion5_Free.Checked = false;

                if (item == tbRegion0_Point)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Point;
                    tbRegion0_Point.Checked = true;
                }
                else
                if (item == tbRegion1_Box)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Box;
                    tbRegion1_Box.Checked = true;
                }
                else
                if (item == tbRegion2_Arc)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Arc;
                    tbRegion2_Arc.Checked = true;
                }
                else
                if (item == tbRegion3_Face)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Face;
                    tbRegion3_Face.Checked = true;
                }
                else
                if (item == tbRegion4_Phi)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Phi;
                    tbRegion4_Phi.Checked = true;
                }
                else
                if (item == tbRegion5_Free)
                {
                    PmxDraw.SelectMode = PMXDraw.SelectModeType.Free;
                    tbRegion5_Free.Checked = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows or hides the tool panel tied to the toggled button by copying the button's Checked
        /// state to the panel's Visible. The nine buttons map one-to-one to nine panels.
        /// </summary>
        private void Event_tbOp_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_initFlag) { return; }

                var item = sender as ToolStripButton;
                if (item == null) { return; }

                if (item == tbOp1_Setting)
                {
                    SettingView.Visible = tbOp1_Setting.Checked;
                }
                else
                if (item == tbOp2_Object)
                {
                    ObjectSelect.Visible = tbOp2_Object.Checked;
                }
                else
                if (item == tbOp3_Mask)
                {
                    SelectView.Visible = tbOp3_Mask.Checked;
                }
                else
                if (item == tbOp4_Edit)
                {
                    EditView.Visible = tbOp4_Edit.Checked;
                }
                else
                if (item == tbOp5_Weight)
                {
                    MappingView.Visible = tbOp5_Weight.Checked;
                }
                else
                if (item == tbOp6_Guide)
                {
                    GuideView.Visible = tbOp6_Guide.Checked;
                }
                else
                if (item == tbOp7_Sub)
                {
                    SubView.Visible = tbOp7_Sub.Checked;
                }
                else
                if (item == tbOp8_Transform)
                {
                    TransView.Visible = tbOp8_Transform.Checked;
                }
                else
                if (item == tbOp9_EditExtension)
                {
                    EditExtensionView.Visible = tbOp9_EditExtension.Checked;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps each small control cmCtrl1 to cmCtrl4 pinned to the top-right corner of its
        /// picture box pict1 to pict4 whenever that box changes size.
        /// </summary>
        private void Event_ViewSizeChanged(object sender, EventArgs e)
        {
            try
            {
                Control b = null;
                var v = sender as Control;
                if (v == pict1) { b = cmCtrl1; }
                else
                if (v == pict2) { b = cmCtrl2; }
                else
                if (v == pict3) { b = cmCtrl3; }
                else
                if (v == pict4) { b = cmCtrl4; }

                // Senders other than the four picture boxes have no paired control, so they are
                // ignored.
                if (b == null) { return; }

                int x, y;
                // Right-aligns the control inside the box. For example, a box at X = 100 with
                // width 400 and a control 24 wide gives x = 100 + 400 - 24 = 476, with y at the
                // box's top edge.
                x = v.Location.X + v.Size.Width - b.Size.Width;
                y = v.Location.Y;
                b.Location = new Point(x, y);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region MENU_EVENT

        /// <summary>
        /// Assigns decal UVs to the selected vertices. It passes the model, the selected indices,
        /// the current Direct3D transform and viewport, and the range m_decalSt to m_decalEd from
        /// the range dialog to CE.DecalUVMapping.
        /// </summary>
        private void DecalUV()
        {
            // Does nothing when no vertex is selected, and asks for confirmation before any
            // change.
            if (PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) <= 0) { return; }

            if (MessageBox.Show("用现在的选择対象／UV范围来进行特殊UV绘制." +
                                Environment.NewLine + "可以吗？",
                "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            int[] vertices = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
            m_undoManager.CreateVertexsBuffer(vertices, false);
            // The snapshot of the selected vertices is recorded as an undo entry before
            // CE.DecalUVMapping changes them.
            m_undoManager.SetUndo(m_undoManager.CreateVertexsBuffer(vertices, false));

            var dev = PmxDraw.Manager.Direct3DDevice;
            var v = dev.Viewport;
            // World * View * Projection is the row-vector order Direct3D 9 uses to take model
            // space to clip space. The viewport then maps clip space to pixels, so both describe
            // the camera as it currently shows the model.
            var m = dev.GetTransform(TransformState.World) *
                    dev.GetTransform(TransformState.View) *
                    dev.GetTransform(TransformState.Projection);

            PmxEditor.CE.DecalUVMapping(PmxDraw.Pmx, vertices, m, v, m_decalSt, m_decalEd);

            // Only the vertex group is flagged as updated after the mapping.
            PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Vertex = true });
        }

        private void MenuItem_UV_CreateDecal_Click(object sender, EventArgs e)
        {
            try
            {
                DecalUV();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the decal range dialog preloaded with the current U and V limits and the last
        /// image. Values are copied back only when the dialog returns OK, so any other result
        /// leaves the stored range unchanged.
        /// </summary>
        private void MenuItem_UV_SetDecalRange_Click(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new DecalUVView())
                {
                    dlg.SetDXDevice(PmxDraw.Manager.Direct3DDevice);
                    dlg.UMin = m_decalSt.X;
                    dlg.VMin = m_decalSt.Y;
                    dlg.UMax = m_decalEd.X;
                    dlg.VMax = m_decalEd.Y;
                    if (m_uvLoadImage != "") { dlg.LoadImage(m_uvLoadImage);}

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        m_decalSt.X = dlg.UMin;
                        m_decalSt.Y = dlg.VMin;
                        m_decalEd.X = dlg.UMax;
                        m_decalEd.Y = dlg.VMax;
                        // The image path is stored alongside the range, so the next time the
                        // dialog opens it loads the same picture again.
                        m_uvLoadImage = dlg.LoadImagePath;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Flips PmxDraw.CancelNonBoneSelect and keeps the menu item's check mark in step with the
        /// new value. Without a loaded model it does nothing.
        /// </summary>
        private void MenuItem_Bone_Selecting_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || PmxDraw.Pmx == null) { return; }

                PmxDraw.CancelNonBoneSelect = !PmxDraw.CancelNonBoneSelect;
                MenuItem_Bone_Selecting.Checked = PmxDraw.CancelNonBoneSelect;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Delegates to PmxDraw.SelectBone_Child, behind the same loaded-model check used by the
        /// other bone commands.
        /// </summary>
        private void MenuItem_Bone_ChildSelect_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || PmxDraw.Pmx == null) { return; }

                PmxDraw.SelectBone_Child();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves each selected bone to its mirror position through CE.SetBoneValue_MirrorPosition,
        /// then makes the mirror bones it reports the new bone selection.
        /// </summary>
        private void MenuItem_Bone_Mirror_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || PmxDraw.Pmx == null) { return; }

                int[] sel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (sel.Length <= 0) { return; }

                // The whole bone list is snapshotted once before the loop, so one undo reverts
                // every mirrored bone.
                m_undoManager.SetUndo(LegacyUndoType.BoneList, 0);

                var selist = new List<int>();
                for (int i = 0; i < sel.Length; i++)
                {
                    int index = sel[i];

                    int mirrorIndex = PmxEditor.CE.SetBoneValue_MirrorPosition(PmxDraw.Pmx.BoneList, index);
                    // A negative result means no mirror bone was reported for that index, so it is
                    // skipped. Contains keeps the new selection free of duplicates: results 5, 5
                    // and -1 give a selection of just {5}.
                    if (mirrorIndex >= 0 && !selist.Contains(mirrorIndex))
                    {
                        selist.Add(mirrorIndex);
                    }
                }
                PmxDraw.SetSelectedIndices(PMXDraw.SelectObjectType.Bone, selist.ToArray(), true);

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Bone = true });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the selected bones, bodies, joints and anchor vertices after a single
        /// confirmation. It records one combined undo entry first, then removes each kind in turn.
        /// </summary>
        private void MenuItem_RemoveBBJ_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || PmxDraw.Pmx == null) { return; }

                int boneCount = PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Bone);
                int bodyCount = PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body);
                int jointCount = PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Joint);
                int anchorCount = PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.AnchorVertex);

                // When nothing of any of the four kinds is selected, the command returns without
                // asking.
                if (boneCount <= 0 && bodyCount <= 0 && jointCount <= 0 && anchorCount <= 0)
                {
                    return;
                }

                if (MessageBox.Show("真要删除选择中的物体吗？",
                    "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }

                // All snapshots are taken before anything is removed, each of a whole list (Rigid
                // is the whole body list). Removing bones or bodies renumbers what refers to them,
                // so those lists are snapshotted too: vertex weights, morphs, display frames and
                // bodies for bones; joints, morphs and soft bodies for bodies.
                var undoList = new List<LegacyUndoBuffer>();
                if (boneCount > 0)
                {
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.MaterialList, 0));
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.FaceList, 0));
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.BoneList, 0));
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.VertexList, 0));
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.MorphList, 0));
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.NodeList, 0));
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.BodyList, 0));
                }
                if (bodyCount > 0)
                {
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.Rigid, 0));
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.Body, 0));
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.JointList, 0));
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.MorphList, 0));
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.SoftBodyList, 0));
                }
                if (jointCount > 0)
                {
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.JointList, 0));
                }
                // Anchors are snapshotted only when the model has a skeleton, the same condition
                // that gates their removal below.
                if (PmxDraw.Pmx.Skeleton != null && anchorCount > 0)
                {
                    undoList.Add(m_undoManager.ConvertUndoBuffer(LegacyUndoType.AnchorList, 0));
                }

                // Every snapshot goes into one undo entry. The Count check skips recording in the
                // one case where the list stays empty: only anchors are selected on a model with
                // no skeleton.
                if (undoList.Count > 0)
                {
                    m_undoManager.SetUndo(undoList.ToArray());
                }

                var pmx = PmxDraw.Pmx;
                // Anchors are removed through SkeletonView using the selected anchor indices.
                if (PmxDraw.Pmx.Skeleton != null && anchorCount > 0)
                {
                    int[] anchors = PmxDraw.GetSelectedAnchorIndices(true);
                    SkeletonView.RemoveAnchors(anchors, false);
                }
                // Removal runs in the order anchors, joints, bodies, bones. Each kind's selected
                // indices are read just before that kind is removed.
                if (jointCount > 0)
                {
                    int[] jointIndex = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true);
                    PmxEditor.PmxEdit.RemoveJoints(pmx, jointIndex, null, null);
                }
                if (bodyCount > 0)
                {
                    int[] bodyIndex = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
                    PmxEditor.PmxEdit.RemoveBodys(pmx, bodyIndex, null, null);
                }
                if (boneCount > 0)
                {
                    int[] boneIndex = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                    PmxEditor.PmxEdit.RemoveBones(pmx, boneIndex, true, null, null);
                }

                // After removal the whole model is updated rather than a group, HideHandle is
                // called, the view is redrawn, and the bone, body and joint update flags are
                // raised.
                PmxDraw.UpdateModel();
                PmxDraw.HideHandle(false);
                PmxDraw.UpdateDraw();
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Joint, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds an IK chain on the one IK bone among the selected bones. The visible selected
        /// bone nearest to it becomes the target, and the remaining visible selected bones become
        /// its links.
        /// </summary>
        private void MenuItem_Bone_CreateIK_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || PmxDraw.Pmx == null) { return; }

                int[] boneSel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                // At least two bones must be selected: the IK bone and at least one other.
                if (boneSel.Length <= 1) { return; }

                var pmx = PmxDraw.Pmx;
                var ikSel = new List<int>();
                for (int i = 0; i < boneSel.Length; i++)
                {
                    int a = boneSel[i];
                    // Collects the selected bones that carry the IK flag. The checks below require
                    // exactly one of them.
                    if (pmx.BoneList[a].GetFlag(PmxLib.PmxBone.BoneFlags.IK)) { ikSel.Add(a); }
                }

                bool isError = false;

                string errMsg = "";
                int resId = 0;
                int ikMainSel = -1;
                if (ikSel.Count <= 0)
                {
                    isError = true;
                    errMsg = "选择的骨骼中并没有包含IK骨骼.";
                }
                else if (ikSel.Count > 1)
                {
                    isError = true;
                    errMsg = "请只选择1个IK骨骼.";
                }
                else
                {
                    ikMainSel = ikSel[0];
                    if (resId == 0)
                    {
                        errMsg = "要从选择的骨骼列中制作IK吗？";
                    }
                    else
                    {
                        errMsg = "要在已经注册IK上面追加制作吗？";
                    }
                }

                if (isError)
                {
                    MessageBox.Show(errMsg, "错误",
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // The confirmation reuses errMsg, which at this point holds the question text
                // rather than an error.
                if (MessageBox.Show(errMsg, "确认",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                                    != System.Windows.Forms.DialogResult.Yes) { return; }

                var list = new List<int>();
                int rootSel = -1;
                // Squared distance is enough to find the nearest bone and avoids a square root.
                float distance = float.MaxValue;
                var ikPos = pmx.BoneList[ikMainSel].Position;
                for (int i = 0; i < boneSel.Length; i++)
                {
                    int a = boneSel[i];
                    if (a == ikMainSel) { continue; }
                    // Bones without the Visible flag take part neither as the target nor as a
                    // link.
                    if (!pmx.BoneList[a].GetFlag(PmxLib.PmxBone.BoneFlags.Visible)) { continue; }
                    var pos = pmx.BoneList[a].Position;
                    float dis = Vector3.DistanceSquared(pos, ikPos);
                    // The strict less-than keeps the earliest bone in selection order when two are
                    // equally close.
                    if (dis < distance)
                    {
                        distance = dis;
                        rootSel = a;
                    }
                    list.Add(a);
                }
                // If no visible bone other than the IK bone is selected, there is no target, and
                // the method returns after the confirmation without changing anything.
                if (rootSel < 0) { return; }
                // The target is taken out of the link list. For example, selecting IK bone 10 with
                // bones 3, 7 and 12, where 12 is nearest, gives target 12 and links 3 and 7.
                list.Remove(rootSel);

                // The links are passed through CP.SortIndexForRemove and added in the order it
                // returns.
                var linkIndex = PmxLib.CP.SortIndexForRemove(list.ToArray());

                m_undoManager.SetUndo(LegacyUndoType.BoneList, 0);

                var ik = pmx.BoneList[ikMainSel];
                ik.IK.Target = rootSel;
                // Existing links are discarded, so the chain is rebuilt entirely from the
                // selection.
                ik.IK.LinkList.Clear();
                // LoopCount is twice the link count, and 90 divided by the link count is passed to
                // Q.D2R. With 3 links, LoopCount is 6 and the value passed is 30. With no links,
                // LoopCount is 0 and 90f / 0 evaluates to positive infinity.
                ik.IK.LoopCount = linkIndex.Length * 2;
                ik.IK.Angle = PEPlugin.SDX.Q.D2R(90f / linkIndex.Length);
                for (int i = 0; i < linkIndex.Length; i++)
                {
                    ik.IK.LinkList.Add(new PmxIK.IKLink() { Bone = linkIndex[i] });
                    // Each link's angle settings are set from the linked bone's name by
                    // PmxConvert.SetPmxIKAngleFromName.
                    PmxEditor.PmxConvert.SetPmxIKAngleFromName(ik.IK.LinkList[i], pmx.BoneList[linkIndex[i]].Name);
                }

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Bone = true });
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Bone, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.IK, true);

                MessageBox.Show("IK追加制作完成了.",
                        "结果", MessageBoxButtons.OK);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds Static base bodies to the selected bones after confirmation. The check state of
        /// MenuItem_CreateBodyJoint_NotUnVisible is passed through as the last argument.
        /// </summary>
        private void MenuItem_CreateBody_Bone_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || PmxDraw.Pmx == null) { return; }

                int[] sel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (sel.Length <= 0) { return; }

                if (MessageBox.Show("选择中的骨骼上安装基础刚体(骨骼追踪).可以吗？",
                    "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        != System.Windows.Forms.DialogResult.Yes) { return; }

                // The Body undo snapshot is recorded before AddBaseBody runs.
                m_undoManager.SetUndo(LegacyUndoType.Body, -1);
                PmxEditor.CE.AddBaseBody(
                    PmxDraw.Pmx,
                    sel,
                    PmxBody.ModeType.Static,
                    0,
                    MenuItem_CreateBodyJoint_NotUnVisible.Checked);

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Body = true });
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Works like the Static command above, except that the added bodies are Dynamic.
        /// </summary>
        private void MenuItem_CreateBody_Calc_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || PmxDraw.Pmx == null) { return; }

                int[] sel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (sel.Length <= 0) { return; }

                if (MessageBox.Show("选择中的骨骼上安装基础刚体(物理演算).可以吗？",
                    "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        != System.Windows.Forms.DialogResult.Yes) { return; }

                m_undoManager.SetUndo(LegacyUndoType.Body, -1);
                PmxEditor.CE.AddBaseBody(
                    PmxDraw.Pmx,
                    sel,
                    PmxBody.ModeType.Dynamic,
                    0,
                    MenuItem_CreateBodyJoint_NotUnVisible.Checked);

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Body = true });
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds base joints to the selected bones after confirmation, recording a Joint undo
        /// snapshot first.
        /// </summary>
        private void MenuItem_CreateJoint_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || PmxDraw.Pmx == null) { return; }

                int[] sel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (sel.Length <= 0) { return; }

                if (MessageBox.Show("选择中的骨骼上安装基础Joint.可以吗？",
                    "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        != System.Windows.Forms.DialogResult.Yes) { return; }

                m_undoManager.SetUndo(LegacyUndoType.Joint, -1);
                PmxEditor.CE.AddBaseJoint(
                    PmxDraw.Pmx,
                    sel,
                    MenuItem_CreateBodyJoint_NotUnVisible.Checked);

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Joint = true });
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Joint, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds Dynamic bodies and their connecting joints in one step. Both undo buffers are
        /// passed to SetUndo in a single call.
        /// </summary>
        private void MenuItem_CreateBodyJoint_Click(object sender, EventArgs e)
        {
            try
            {
                if (PmxDraw == null || PmxDraw.Pmx == null) { return; }

                int[] sel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                if (sel.Length <= 0) { return; }

                if (MessageBox.Show("选择中的骨骼上安装基础刚体以及连接Joint.可以吗？",
                    "确认", MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                        != System.Windows.Forms.DialogResult.Yes) { return; }

                // Body and Joint snapshots are taken together before AddBaseBodyWithJoint changes
                // either list.
                m_undoManager.SetUndo(
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.Body, -1),
                    m_undoManager.ConvertUndoBuffer(LegacyUndoType.Joint, -1));

                PmxEditor.CE.AddBaseBodyWithJoint(
                    PmxDraw.Pmx,
                    sel,
                    PmxBody.ModeType.Dynamic,
                    0,
                    MenuItem_CreateBodyJoint_NotUnVisible.Checked);

                PmxDraw.UpdateModel_Group(new PMXDraw.UpdatedEventArgs { Body = true, Joint = true });
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Body, true);
                PmxDraw.SetUpdateTypeFlag(PMXDraw.UpdateType.Joint, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// These two wrappers select the position source for SetGuidPos: 0 takes it from the object
        /// selected in GuideView, and 1 takes it from the guide position.
        /// </summary>
        private void SetObjectPos_Guid(bool x, bool y, bool z)
        {
            SetGuidPos(0, x, y, z);
        }

        private void SetObjectPos_GuidPos(bool x, bool y, bool z)
        {
            SetGuidPos(1, x, y, z);
        }

        /// <summary>
        /// Sets the chosen axes of every selected object onto one position, for each kind enabled
        /// for selection. With src 0, each kind uses the first object of that kind selected in
        /// GuideView, and is skipped when GuideView has none or PmxDraw has nothing of that kind
        /// selected. With src 1, every enabled kind uses GuideView.GetGuidePosition. Anchors move
        /// only with src 1.
        /// </summary>
        private void SetGuidPos(int src, bool x, bool y, bool z)
        {
            // Starts from a None buffer and groups one snapshot per moved kind onto it, so all the
            // kinds moved by one command share a single undo entry.
            LegacyUndoBuffer undo = m_undoManager.ConvertUndoBuffer(LegacyUndoType.None, 0);
            bool isUndo = false;
            PMXDraw.UpdatedEventArgs upd = new PMXDraw.UpdatedEventArgs();
            int[] sel = null;
            int[] at = null;
            // pos is shared across kinds. With src 0, each kind overwrites it from its own
            // reference object before using it.
            var pos = Vector3.Zero;
            if (src == 1) { pos = GuideView.GetGuidePosition(); }
            bool chk = false;

            if (PmxDraw.EnableSelect_Vertex)
            {
                chk = false;
                if (src == 0)
                {
                    at = GuideView.SelectedObject.Vertex;
                    if (at.Length > 0 && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Vertex) > 0)
                    {
                        pos = PmxDraw.Pmx.VertexList[at[0]].Position;
                        chk = true;
                    }
                }
                else if (src == 1) { chk = true; }

                if (chk)
                {
                    sel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Vertex, true);
                    // Vertices get a snapshot of just the selected indices, while bones, bodies
                    // and joints below snapshot their whole list. Each snapshot is taken before
                    // its kind is changed.
                    undo = m_undoManager.CreateGroupBuffer(undo, m_undoManager.CreateVertexsBuffer(sel, false));
                    isUndo = true;

                    for (int i = 0; i < sel.Length; i++)
                    {
                        // Only the flagged axes are overwritten. Setting X alone to pos (1, 2, 3)
                        // moves a vertex at (5, 6, 7) to (1, 6, 7).
                        if (x) { PmxDraw.Pmx.VertexList[sel[i]].Position.X = pos.X; }
                        if (y) { PmxDraw.Pmx.VertexList[sel[i]].Position.Y = pos.Y; }
                        if (z) { PmxDraw.Pmx.VertexList[sel[i]].Position.Z = pos.Z; }
                    }
                    upd.Vertex = true;
                }
            }

            if (PmxDraw.EnableSelect_Bone)
            {
                chk = false;
                if (src == 0)
                {
                    at = GuideView.SelectedObject.Bone;
                    if (at.Length > 0 && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Bone) > 0)
                    {
                        pos = PmxDraw.Pmx.BoneList[at[0]].Position;
                        chk = true;
                    }
                }
                else if (src == 1) { chk = true; }

                if (chk)
                {
                    sel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Bone, true);
                    undo = m_undoManager.CreateGroupBuffer(undo, m_undoManager.ConvertUndoBuffer(LegacyUndoType.BoneList, 0));
                    isUndo = true;

                    for (int i = 0; i < sel.Length; i++)
                    {
                        if (x) { PmxDraw.Pmx.BoneList[sel[i]].Position.X = pos.X; }
                        if (y) { PmxDraw.Pmx.BoneList[sel[i]].Position.Y = pos.Y; }
                        if (z) { PmxDraw.Pmx.BoneList[sel[i]].Position.Z = pos.Z; }
                    }
                    upd.Bone = true;
                }
            }

            if (PmxDraw.EnableSelect_Body)
            {
                chk = false;
                if (src == 0)
                {
                    at = GuideView.SelectedObject.Body;
                    if (at.Length > 0 && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Body) > 0)
                    {
                        pos = PmxDraw.Pmx.BodyList[at[0]].Position;
                        chk = true;
                    }
                }
                else if (src == 1) { chk = true; }

                if (chk)
                {
                    sel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Body, true);
                    undo = m_undoManager.CreateGroupBuffer(undo, m_undoManager.ConvertUndoBuffer(LegacyUndoType.BodyList, 0));
                    isUndo = true;

                    for (int i = 0; i < sel.Length; i++)
                    {
                        if (x) { PmxDraw.Pmx.BodyList[sel[i]].Position.X = pos.X; }
                        if (y) { PmxDraw.Pmx.BodyList[sel[i]].Position.Y = pos.Y; }
                        if (z) { PmxDraw.Pmx.BodyList[sel[i]].Position.Z = pos.Z; }
                    }
                    upd.Body = true;
                }
            }

            if (PmxDraw.EnableSelect_Joint)
            {
                chk = false;
                if (src == 0)
                {
                    at = GuideView.SelectedObject.Joint;
                    if (at.Length > 0 && PmxDraw.GetSelectedCount(PMXDraw.SelectObjectType.Joint) > 0)
                    {
                        pos = PmxDraw.Pmx.JointList[at[0]].Position;
                        chk = true;
                    }
                }
                else if (src == 1) { chk = true; }

                if (chk)
                {
                    sel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.Joint, true);
                    undo = m_undoManager.CreateGroupBuffer(undo, m_undoManager.ConvertUndoBuffer(LegacyUndoType.JointList, 0));
                    isUndo = true;

                    for (int i = 0; i < sel.Length; i++)
                    {
                        if (x) { PmxDraw.Pmx.JointList[sel[i]].Position.X = pos.X; }
                        if (y) { PmxDraw.Pmx.JointList[sel[i]].Position.Y = pos.Y; }
                        if (z) { PmxDraw.Pmx.JointList[sel[i]].Position.Z = pos.Z; }
                    }
                    upd.Joint = true;
                }
            }

            if (PmxDraw.Pmx.Skeleton != null && PmxDraw.EnableSelect_Anchor && src == 1)
            {
                sel = PmxDraw.GetSelectedIndices(PMXDraw.SelectObjectType.AnchorVertex, true);
                undo = m_undoManager.CreateGroupBuffer(undo, m_undoManager.ConvertUndoBuffer(LegacyUndoType.ChangeAnchor, 0));
                isUndo = true;

                var am = PmxDraw.Pmx.Skeleton.AnchorManager;

                for (int i = 0; i < sel.Length; i++)
                {
                    int bi, ai;
                    // WeightAnchorManager.FromAnchorVertexIndex splits the flat anchor-vertex
                    // index into bi, which indexes AnchorList, and ai, which indexes that anchor's
                    // Position array.
                    PmxEditor.WeightAnchorManager.FromAnchorVertexIndex(sel[i], out bi, out ai);

                    if (x) { am.AnchorList[bi].Position[ai].X = pos.X; }
                    if (y) { am.AnchorList[bi].Position[ai].Y = pos.Y; }
                    if (z) { am.AnchorList[bi].Position[ai].Z = pos.Z; }
                    // UpdatePosition runs on each anchor right after its coordinates are written.
                    am.AnchorList[bi].UpdatePosition();
                }
                upd.Anchor = true;
            }

            // An undo entry is recorded only when at least one kind was moved. The group update
            // and redraw run in every case, with upd flagging just the kinds that moved.
            if (isUndo) { m_undoManager.SetUndo(undo); }

            PmxDraw.UpdateModel_Group(upd);
            PmxDraw.UpdateDraw();
        }

        /// <summary>
        /// The XYZ item sets all three axis flags, and the X, Y and Z items each set one. These
        /// items take the position from the object selected in the guide view.
        /// </summary>
        private void MenuItem_SetObjectPos_Guid_XYZ_Click(object sender, EventArgs e)
        {
            try
            {
                SetObjectPos_Guid(true, true, true);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SetObjectPos_Guid_X_Click(object sender, EventArgs e)
        {
            try
            {
                SetObjectPos_Guid(true, false, false);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SetObjectPos_Guid_Y_Click(object sender, EventArgs e)
        {
            try
            {
                SetObjectPos_Guid(false, true, false);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SetObjectPos_Guid_Z_Click(object sender, EventArgs e)
        {
            try
            {
                SetObjectPos_Guid(false, false, true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same axis mapping as the items above, but the target is the guide position, so anchors
        /// can move too.
        /// </summary>
        private void MenuItem_SetObjectPos_GuidPos_XYZ_Click(object sender, EventArgs e)
        {
            try
            {
                SetObjectPos_GuidPos(true, true, true);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SetObjectPos_GuidPos_X_Click(object sender, EventArgs e)
        {
            try
            {
                SetObjectPos_GuidPos(true, false, false);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SetObjectPos_GuidPos_Y_Click(object sender, EventArgs e)
        {
            try
            {
                SetObjectPos_GuidPos(false, true, false);
            }
            catch (Exception)
            {
            }
        }

        private void MenuItem_SetObjectPos_GuidPos_Z_Click(object sender, EventArgs e)
        {
            try
            {
                SetObjectPos_GuidPos(false, false, true);
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
