/*
 * Connects each editor list box to a handler that shows the selected PMX element in the edit
 * controls and can push the same selection to the 3D view. SetEvent_ListSelect builds one handler
 * per list through the generic ListSelected overloads: the WPF overload for the vertex, face and
 * morph-offset lists, and the WinForms overload for the rest. Each handler gets its data list
 * through a delegate that is read again on every event. It passes the primary selected item to a
 * SetCtrl_* method, which sets m_initFlag while it fills controls and clears it in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.SDX;
using PmxLib;
using SlimDX;
using SDX = SlimDX;

namespace PmxEditor
{
    internal partial class PmxForm : Form, IPXPmxConnector, IPEPmdConnector, IPEFormConnector
    {
        #region ビューのアップデート
        #region PMXビュー関係
        #region SoftBody
        /// <summary>
        /// Rebuilds the anchor-body list box from the soft body's BodyAnchorList through
        /// UpdateList_BaseData. Each row's text comes from PmxListFormat.SoftBody_AnchorBody, which
        /// is also given the model's body list and the row index.
        /// </summary>
        private void UpdateList_SoftBody_AnchorBody(PmxSoftBody sbody)
        {
            UpdateList_BaseData(sbody.BodyAnchorList, lstSoftBody_AnchorBody,
                null, (ac, ix) => PmxListFormat.SoftBody_AnchorBody(ac, Pmx.BodyList, ix));
        }
        #endregion
        #region リストボックス選択時
        /// <summary>
        /// Each registration pairs a list box with its jump text box, a delegate returning the
        /// backing list, a SetCtrl_* filler, and for vertex, face, bone, body and joint a
        /// view-selection action. Lists that depend on another list's selection get null when that
        /// parent selection is out of range, which makes the handler do nothing.
        /// </summary>
        private void SetEvent_ListSelect()
        {
            // Curried factory: given an object type and an optional index mapper, it returns the
            // action that applies a list selection to the view. m_listUpdateFlag is false only
            // while SetSelectedIndices runs, and the finally block restores it to true even if the
            // call throws.
            Func<PmxViewForm.PMXDraw.SelectObjectType, Func<int[], int[]>, Action<int[]>> viewProc = (objType, ixProc) =>
                (ix) =>
                {
                    try
                    {
                        m_listUpdateFlag = false;
                        // Only faces supply a mapper (ToPmdFaceIndices), so face indices are
                        // converted before the view sees them. Every other type passes the list
                        // indices through unchanged.
                        if (ixProc != null) ix = ixProc(ix);
                        PmxView.PmxDraw.SetSelectedIndices(objType, ix, true);
                    }
                    finally { m_listUpdateFlag = true; }
                };

            lstVertex.SelectionChanged += ListSelected(lstVertex, txtVertex_Jump, () => m_pmx.VertexList, SetCtrl_Vertex,
                viewProc(PmxViewForm.PMXDraw.SelectObjectType.Vertex, null));
            // The face list's backing list is the flat FaceList of vertex indices, so the item
            // handed to SetCtrl_Face is a single index entry. The face's corners are read again
            // from ix there.
            lstFace.SelectionChanged += ListSelected(lstFace, txtFace_Jump, () => m_pmx.FaceList, SetCtrl_Face,
                viewProc(PmxViewForm.PMXDraw.SelectObjectType.Face, ToPmdFaceIndices));
            lstMaterial.SelectedIndexChanged += ListSelected(lstMaterial, txtMaterial_Jump, () => m_pmx.MaterialList, SetCtrl_Material);
            // This delegate also enables the IK-link panel only for a single bone selection. It
            // runs on every event before the index checks, so the panel updates even when the
            // handler then returns early.
            lstBone.SelectedIndexChanged += ListSelected(lstBone, txtBone_Jump, () =>
            {
                pnlIKLink.Enabled = (lstBone.SelectedItems.Count == 1);
                return m_pmx.BoneList;
            }, SetCtrl_Bone,
                viewProc(PmxViewForm.PMXDraw.SelectObjectType.Bone, null));
            // IK links belong to the bone selected in lstBone. If that index is not in range per
            // CP.InRange, the delegate returns null and the handler stops.
            lstIKLink.SelectedIndexChanged += ListSelected(lstIKLink, null, () =>
            {
                if (!CP.InRange(m_pmx.BoneList, lstBone.SelectedIndex)) return null;
                return m_pmx.BoneList[lstBone.SelectedIndex].IK.LinkList;
            }, SetCtrl_IKLink);
            // Name-index and offset controls are enabled only when exactly one morph is selected,
            // because they edit one morph at a time.
            lstMorph.SelectedIndexChanged += ListSelected(lstMorph, txtMorph_Jump, () =>
            {
                bool c = (lstMorph.SelectedItems.Count == 1);
                pnlMorph_Index.Enabled = c;
                grpMorph_Offset.Enabled = c;
                return m_pmx.MorphList;
            }, SetCtrl_Morph);
            lstMorphOffset.SelectionChanged += ListSelected(lstMorphOffset, txtMorphOffset_Jump, () =>
            {
                if (!CP.InRange(m_pmx.MorphList, lstMorph.SelectedIndex)) return null;
                return m_pmx.MorphList[lstMorph.SelectedIndex].OffsetList;
            }, SetCtrl_MorphOffset);
            lstNode.SelectedIndexChanged += ListSelected(lstNode, txtNode_Jump, () => m_pmx.NodeList, SetCtrl_Node);
            // No filler is given, so selecting a node element only updates its jump text box.
            lstNodeElement.SelectedIndexChanged += ListSelected(lstNodeElement, txtNodeElement_Jump, () =>
            {
                if (!CP.InRange(m_pmx.NodeList, lstNode.SelectedIndex)) return null;
                return m_pmx.NodeList[lstNode.SelectedIndex].ElementList;
            }, null);
            lstBody.SelectedIndexChanged += ListSelected(lstBody, txtBody_Jump, () => m_pmx.BodyList, SetCtrl_Body,
                viewProc(PmxViewForm.PMXDraw.SelectObjectType.Body, null));
            lstJoint.SelectedIndexChanged += ListSelected(lstJoint, txtJoint_Jump, () => m_pmx.JointList, SetCtrl_Joint,
                viewProc(PmxViewForm.PMXDraw.SelectObjectType.Joint, null));
            lstSoftBody.SelectedIndexChanged += ListSelected(lstSoftBody, txtSoftBody_Jump, () => m_pmx.SoftBodyList, SetCtrl_SoftBody);
            lstSoftBody_AnchorBody.SelectedIndexChanged += ListSelected(lstSoftBody_AnchorBody, null, () =>
            {
                if (!CP.InRange(m_pmx.SoftBodyList, lstSoftBody.SelectedIndex)) return null;
                return m_pmx.SoftBodyList[lstSoftBody.SelectedIndex].BodyAnchorList;
            }, SetCtrl_SoftBody_AnchorBody);
        }

        /// <summary>
        /// WPF ListBox version of the handler factory. The returned closure exits quietly when
        /// m_listEventSkip is set, when the list delegate returns null, or when SelectedIndex is
        /// outside the list, for example -1 with nothing selected. Any exception inside it is
        /// swallowed.
        /// </summary>
        private System.Windows.Controls.SelectionChangedEventHandler ListSelected<T>(System.Windows.Controls.ListBox lstCtrl, TextBox txtIndex,
            Func<List<T>> listProc, Action<T, int> proc, Action<int[]> viewSelect = null)
        {
            return (sender, e) =>
                {
                    try
                    {
                        if (m_listEventSkip) return;
                        var list = listProc();
                        if (list == null) return;
                        int ix = lstCtrl.SelectedIndex;
                        if (!CP.InRange(list, ix)) return;

                        // The jump box shows the index for a single selection and "-" for a
                        // multi-selection. The controls are always filled from SelectedIndex, the
                        // primary item.
                        if (txtIndex != null) txtIndex.Text = (lstCtrl.SelectedItems.Count == 1) ? ix.ToString() : "-";
                        var item = list[ix];
                        if (proc != null) proc(item, ix);
                        // The view is touched only when m_viewUpdateFlag is set, an action was
                        // supplied and a view exists. UpdateDraw then redraws it once after the
                        // selection is applied.
                        if (m_viewUpdateFlag && viewSelect != null && PmxView != null)
                        {
                            if (lstCtrl.SelectedItems.Count == 1)
                            {
                                viewSelect(new int[] { lstCtrl.SelectedIndex });
                            }
                            else
                            {
                                // With several items selected, the indices come from
                                // GetSelectedIndices rather than from the control directly.
                                int[] selects = GetSelectedIndices(lstCtrl, true);
                                viewSelect(selects);
                            }
                            PmxView.PmxDraw.UpdateDraw();
                        }
                    }
                    catch (Exception) { }
                };
        }
        /// <summary>
        /// WinForms ListBox version. It follows the same rules as the WPF overload, but for a
        /// multi-selection it copies SelectedIndices into a new array of matching length.
        /// </summary>
        private EventHandler ListSelected<T>(ListBox lstCtrl, TextBox txtIndex, Func<List<T>> listProc,
            Action<T, int> proc, Action<int[]> viewSelect = null)
        {
            return (sender, e) =>
            {
                try
                {
                    if (m_listEventSkip) return;
                    var list = listProc();
                    if (list == null) return;
                    int ix = lstCtrl.SelectedIndex;
                    if (!CP.InRange(list, ix)) return;

                    if (txtIndex != null) txtIndex.Text = (lstCtrl.SelectedItems.Count == 1) ? ix.ToString() : "-";
                    var item = list[ix];
                    if (proc != null) proc(item, ix);
                    if (m_viewUpdateFlag && viewSelect != null && PmxView != null)
                    {
                        if (lstCtrl.SelectedIndices.Count == 1)
                        {
                            viewSelect(new int[] { lstCtrl.SelectedIndex });
                        }
                        else
                        {
                            int[] selects = new int[lstCtrl.SelectedIndices.Count];
                            lstCtrl.SelectedIndices.CopyTo(selects, 0);
                            viewSelect(selects);
                        }
                        PmxView.PmxDraw.UpdateDraw();
                    }
                }
                catch (Exception) { }
            };
        }

        /// <summary>
        /// Copies the vertex fields into the text boxes. If any step throws, the fields after it
        /// keep their previous text, and m_initFlag is still cleared in finally.
        /// </summary>
        private void SetCtrl_Vertex(PmxVertex v, int ix)
        {
            try
            {
                m_initFlag = true;
                txtVertex_PosX.Text = v.Position.X.ToString();
                txtVertex_PosY.Text = v.Position.Y.ToString();
                txtVertex_PosZ.Text = v.Position.Z.ToString();
                txtVertex_NormalX.Text = v.Normal.X.ToString();
                txtVertex_NormalY.Text = v.Normal.Y.ToString();
                txtVertex_NormalZ.Text = v.Normal.Z.ToString();
                txtVertex_UV_X.Text = v.UV.X.ToString();
                txtVertex_UV_Y.Text = v.UV.Y.ToString();
                SDX.Vector4 uva = SDX.Vector4.Zero;
                // The UVA slot shown is chosen by cmbVertex_UVA. If its index is outside v.UVA,
                // for example -1, the four boxes show the zero vector.
                if (CP.InRange(v.UVA, cmbVertex_UVA.SelectedIndex)) uva = v.UVA[cmbVertex_UVA.SelectedIndex];
                txtVertex_UVA_X.Text = uva.X.ToString();
                txtVertex_UVA_Y.Text = uva.Y.ToString();
                txtVertex_UVA_Z.Text = uva.Z.ToString();
                txtVertex_UVA_W.Text = uva.W.ToString();
                // The Deform enum value is used directly as the combo item index, so the combo
                // items must follow the enum's order.
                cmbVertex_Deform.SelectedIndex = (int)v.Deform;

                // Four weight slots are read unconditionally, whatever the deform type.
                txtVertex_WeightBone0.Text = v.Weight[0].Bone.ToString();
                txtVertex_WeightBone1.Text = v.Weight[1].Bone.ToString();
                txtVertex_WeightBone2.Text = v.Weight[2].Bone.ToString();
                txtVertex_WeightBone3.Text = v.Weight[3].Bone.ToString();
                txtVertex_Weight0.Text = v.Weight[0].Value.ToString();
                txtVertex_Weight1.Text = v.Weight[1].Value.ToString();
                txtVertex_Weight2.Text = v.Weight[2].Value.ToString();
                txtVertex_Weight3.Text = v.Weight[3].Value.ToString();

                txtVertex_SDEF_C_X.Text = v.C0.X.ToString();
                txtVertex_SDEF_C_Y.Text = v.C0.Y.ToString();
                txtVertex_SDEF_C_Z.Text = v.C0.Z.ToString();
                txtVertex_SDEF_R0_X.Text = v.R0.X.ToString();
                txtVertex_SDEF_R0_Y.Text = v.R0.Y.ToString();
                txtVertex_SDEF_R0_Z.Text = v.R0.Z.ToString();
                txtVertex_SDEF_R1_X.Text = v.R1.X.ToString();
                txtVertex_SDEF_R1_Y.Text = v.R1.Y.ToString();
                txtVertex_SDEF_R1_Z.Text = v.R1.Z.ToString();

                txtVertex_EdgeScale.Text = v.EdgeScale.ToString();
            }
            catch (Exception) { }
            finally { m_initFlag = false; }
        }
        /// <summary>
        /// The first parameter is not read. The face's three corners are read from FaceList at
        /// ix*3, ix*3+1 and ix*3+2, so face 2 uses entries 6, 7 and 8.
        /// </summary>
        private void SetCtrl_Face(int v, int ix)
        {
            // Returns before m_initFlag is touched when no model is loaded.
            if (m_pmx == null) return;
            try
            {
                m_initFlag = true;
                int v0 = m_pmx.FaceList[ix * 3];
                int v1 = m_pmx.FaceList[ix * 3 + 1];
                int v2 = m_pmx.FaceList[ix * 3 + 2];
                txtFace_V0.Text = v0.ToString();
                txtFace_V1.Text = v1.ToString();
                txtFace_V2.Text = v2.ToString();

                // The label is reset first so that it shows a zero normal whenever any corner
                // index is outside the vertex list.
                lblFace_FaceNormal.Text = "(0, 0, 0)";
                var vertices = m_pmx.VertexList;
                if (CP.InRange(vertices, v0) && CP.InRange(vertices, v1) && CP.InRange(vertices, v2))
                {
                    Vector3 n = CMath.GetFaceNormal(vertices[v0].Position, vertices[v1].Position, vertices[v2].Position);
                    lblFace_FaceNormal.Text = "(" + n.X + ", " + n.Y + ", " + n.Z + " )";
                }
            }
            catch (Exception) { }
            finally { m_initFlag = false; }
        }
        /// <summary>
        /// Sets the three preview swatches. Specular and ambient are wrapped in Color4 before being
        /// converted with ExColor4.ToColorSafe.
        /// </summary>
        private void SetCtrl_MaterialColor(PmxMaterial m)
        {
            pictMaterial_Dif.BackColor = ExColor4.ToColorSafe(m.Diffuse);
            pictMaterial_Spe.BackColor = ExColor4.ToColorSafe(new Color4(m.Specular));
            pictMaterial_Amb.BackColor = ExColor4.ToColorSafe(new Color4(m.Ambient));
        }
        private void SetCtrl_Material(PmxMaterial m, int ix)
        {
            try
            {
                m_initFlag = true;
                bool jp = jeMaterialName.IsJP;
                // The name box shows the Japanese or the English name, depending on
                // jeMaterialName.IsJP.
                txtMaterial_Name.Text = jp ? m.Name : m.NameE;
                // FaceCount is divided by three before display; for example, 300 is shown as 100.
                lblMaterial_FaceCount.Text = (m.FaceCount / 3).ToString();
                txtMaterial_Dif_R.Text = m.Diffuse.Red.ToString();
                txtMaterial_Dif_G.Text = m.Diffuse.Green.ToString();
                txtMaterial_Dif_B.Text = m.Diffuse.Blue.ToString();
                txtMaterial_Dif_A.Text = m.Diffuse.Alpha.ToString();
                txtMaterial_Spe_R.Text = m.Specular.Red.ToString();
                txtMaterial_Spe_G.Text = m.Specular.Green.ToString();
                txtMaterial_Spe_B.Text = m.Specular.Blue.ToString();
                txtMaterial_Spe_Pw.Text = m.Power.ToString();
                txtMaterial_Amb_R.Text = m.Ambient.Red.ToString();
                txtMaterial_Amb_G.Text = m.Ambient.Green.ToString();
                txtMaterial_Amb_B.Text = m.Ambient.Blue.ToString();

                SetCtrl_MaterialColor(m);

                chkMaterial_Flag_BothDraw.Checked = m.GetFlag(PmxMaterial.MaterialFlags.BothFaceDraw);
                chkMaterial_Flag_Shadow.Checked = m.GetFlag(PmxMaterial.MaterialFlags.DrawGroundShadow);
                chkMaterial_Flag_SelfMap.Checked = m.GetFlag(PmxMaterial.MaterialFlags.CastSelfShadow);
                chkMaterial_Flag_Self.Checked = m.GetFlag(PmxMaterial.MaterialFlags.DrawSelfShadow);
                chkMaterial_Flag_VertexColor.Checked = m.GetFlag(PmxMaterial.MaterialFlags.UseVertexColor);

                // Maps the draw-mode flags to combo items: point is 1, line is 2, neither is 0.
                // Point is tested first, so it wins when both flags are set.
                if (m.GetFlag(PmxMaterial.MaterialFlags.PointDraw)) cmbMaterial_Flag_ExDraw.SelectedIndex = 1;
                else if (m.GetFlag(PmxMaterial.MaterialFlags.LineDraw)) cmbMaterial_Flag_ExDraw.SelectedIndex = 2;
                else cmbMaterial_Flag_ExDraw.SelectedIndex = 0;

                chkMaterial_Edge.Checked = m.GetFlag(PmxMaterial.MaterialFlags.DrawEdge);
                txtMaterial_EdgeSize.Text = m.EdgeSize.ToString();
                pictMaterial_EdgeCol.BackColor = ExColor4.ToColorSafe(m.EdgeColor);
                txtMaterial_EdgeCol_R.Text = m.EdgeColor.Red.ToString();
                txtMaterial_EdgeCol_G.Text = m.EdgeColor.Green.ToString();
                txtMaterial_EdgeCol_B.Text = m.EdgeColor.Blue.ToString();
                txtMaterial_EdgeCol_A.Text = m.EdgeColor.Alpha.ToString();

                txtMaterial_Tex.Text = m.Tex;
                txtMaterial_Sph.Text = m.Sphere;
                // Casting SphereMode to a combo index has its own try, so a value the combo cannot
                // select does not stop the toon, memo and texture preview from being filled.
                try
                {
                    cmbMaterial_SphMode.SelectedIndex = (int)m.SphereMode;
                }
                catch { }
                txtMaterial_Toon.Text = m.Toon;
                txtMaterial_Memo.Text = m.Memo;

                SetMaterial_TexView(ix);

            }
            catch (Exception) { }
            finally { m_initFlag = false; }
        }
        /// <summary>
        /// Fills the bone panel. With the order-check menu item checked, each reference label turns
        /// red when CE.IsCorrectOrderBone returns false for it, and otherwise gets the default text
        /// colour.
        /// </summary>
        private void SetCtrl_Bone(PmxBone b, int ix)
        {
            try
            {
                m_initFlag = true;
                bool jp = jeBoneName.IsJP;
                txtBone_Name.Text = jp ? b.Name : b.NameE;
                txtBone_PosX.Text = b.Position.X.ToString();
                txtBone_PosY.Text = b.Position.Y.ToString();
                txtBone_PosZ.Text = b.Position.Z.ToString();
                txtBone_Parent.Text = b.Parent.ToString();
                bool orderCheck = MenuItem_Bone_OrderCheck.Checked;
                // The parent check passes the parent index first and the selected bone second. The
                // link-target check reverses this, passing ix first and To_Bone second.
                if (orderCheck && !CE.IsCorrectOrderBone(Pmx.BoneList, b.Parent, ix))
                {
                    lblBone_Parent.ForeColor = Color.Red;
                }
                else
                {
                    // Resetting the colour here matters because the same label is reused for every
                    // bone. Without it, a red mark would stay after moving to a valid bone.
                    lblBone_Parent.ForeColor = SystemColors.ControlText;
                }

                chkBone_Flag_Rot.Checked = b.GetFlag(PmxBone.BoneFlags.CanRotate);
                chkBone_Flag_Trans.Checked = b.GetFlag(PmxBone.BoneFlags.CanTranslate);
                chkBone_Flag_IK.Checked = b.GetFlag(PmxBone.BoneFlags.HasIK);
                SetCtrlEnable_IK(b.GetFlag(PmxBone.BoneFlags.HasIK));
                chkBone_Flag_Visible.Checked = b.GetFlag(PmxBone.BoneFlags.Visible);
                chkBone_Flag_Enable.Checked = b.GetFlag(PmxBone.BoneFlags.Controllable);

                // The two radio buttons and their control groups are driven by the BoneLink flag,
                // so exactly one of the link-target and offset groups is enabled.
                rdBone_ToBone.Checked = b.GetFlag(PmxBone.BoneFlags.BoneLink);
                rdBone_ToOffset.Checked = !b.GetFlag(PmxBone.BoneFlags.BoneLink);
                SetCtrlEnable_ToBone(b.GetFlag(PmxBone.BoneFlags.BoneLink));
                SetCtrlEnable_ToOffset(!b.GetFlag(PmxBone.BoneFlags.BoneLink));
                txtBone_ToBone.Text = b.To_Bone.ToString();
                txtBone_ToOffsetX.Text = b.To_Offset.X.ToString();
                txtBone_ToOffsetY.Text = b.To_Offset.Y.ToString();
                txtBone_ToOffsetZ.Text = b.To_Offset.Z.ToString();

                bool noerror = true;
                // The link target is checked only for bones that are visible, have BoneLink set,
                // and are in order-check mode.
                if (orderCheck && b.GetFlag(PmxBone.BoneFlags.Visible) && 
                    b.GetFlag(PmxBone.BoneFlags.BoneLink) && !CE.IsCorrectOrderBone(Pmx.BoneList, ix, b.To_Bone))
                {
                    lblBone_ToBone.ForeColor = Color.Red;
                    noerror = false;
                }
                if (noerror) lblBone_ToBone.ForeColor = SystemColors.ControlText;

                chkBone_AppendLocal.Checked = b.GetFlag(PmxBone.BoneFlags.LocalAppendEnable);
                chkBone_AppendRot.Checked = b.GetFlag(PmxBone.BoneFlags.RotateAppend);
                chkBone_AppendTrans.Checked = b.GetFlag(PmxBone.BoneFlags.TranslateAppend);
                // Append controls are enabled when either rotation or translation append is on.
                // The append parent is order-checked only in that case.
                bool append = b.GetFlag(PmxBone.BoneFlags.RotateAppend) || b.GetFlag(PmxBone.BoneFlags.TranslateAppend);
                SetCtrlEnable_BoneAppend(append);
                txtBone_AppendRatio.Text = b.AppendRatio.ToString();
                txtBone_AppendParent.Text = b.AppendParent.ToString();
                noerror = true;
                if (orderCheck)
                {
                    if (append && !CE.IsCorrectOrderBone(Pmx.BoneList, b.AppendParent, ix))
                    {
                        lblBone_AppendParentName.ForeColor = Color.Red;
                        noerror = false;
                    }
                }
                if (noerror) lblBone_AppendParentName.ForeColor = SystemColors.ControlText;

                chkBone_Axis.Checked = b.GetFlag(PmxBone.BoneFlags.AxisFixed);
                SetCtrlEnable_BoneAxis(b.GetFlag(PmxBone.BoneFlags.AxisFixed));
                txtBone_AxisX.Text = b.Axis.X.ToString();
                txtBone_AxisY.Text = b.Axis.Y.ToString();
                txtBone_AxisZ.Text = b.Axis.Z.ToString();

                chkBone_Local.Checked = b.GetFlag(PmxBone.BoneFlags.LocalVector);
                SetCtrlEnable_BoneLocal(b.GetFlag(PmxBone.BoneFlags.LocalVector));
                txtBone_LocalX_X.Text = b.LocalX.X.ToString();
                txtBone_LocalX_Y.Text = b.LocalX.Y.ToString();
                txtBone_LocalX_Z.Text = b.LocalX.Z.ToString();
                txtBone_LocalZ_X.Text = b.LocalZ.X.ToString();
                txtBone_LocalZ_Y.Text = b.LocalZ.Y.ToString();
                txtBone_LocalZ_Z.Text = b.LocalZ.Z.ToString();

                txtBone_Level.Text = b.Level.ToString();
                chkBone_AfterPhysics.Checked = b.GetFlag(PmxBone.BoneFlags.AfterPhysics);
                chkBone_ExtKey.Checked = b.GetFlag(PmxBone.BoneFlags.ExtKeyParent);
                SetCtrlEnable_BoneExtKey(b.GetFlag(PmxBone.BoneFlags.ExtKeyParent));
                txtBone_ExtKey.Text = b.ExtKey.ToString();
                // IK text, link list and limit box are cleared first, so a bone without IK never
                // shows values left from the previous bone.
                ClearIKTextCtrl();
                lstIKLink.Items.Clear();
                chkIK_Limit.Checked = false;
                if (b.GetFlag(PmxBone.BoneFlags.HasIK))
                {
                    txtIK_Target.Text = b.IK.Target.ToString();
                    txtIK_Loop.Text = b.IK.LoopCount.ToString();
                    // The IK angle goes through Q.R2D before display, as do the link limits in
                    // SetCtrl_IKLink.
                    txtIK_LimitOnce.Text = Q.R2D(b.IK.Angle).ToString();
                    UpdateList_IKLink(b);
                }
            }
            catch (Exception) { }
            finally { m_initFlag = false; }
        }
        /// <summary>
        /// Shows the selected IK link. The bone name is "-" when link.Bone is not in range of the
        /// bone list per CP.InRange.
        /// </summary>
        private void SetCtrl_IKLink(PmxIK.IKLink link, int ix)
        {
            try
            {
                m_initFlag = true;
                string name = "-";
                if (CP.InRange(m_pmx.BoneList, link.Bone)) name = m_pmx.BoneList[link.Bone].Name;
                lblIK_Link.Text = name;
                chkIK_Limit.Checked = link.IsLimit;
                // The format "##0.0#" gives at least one integer digit and one or two decimals;
                // for example, 90 becomes "90.0" and 1.25 stays "1.25".
                string fmt = "##0.0#";
                txtIK_Limit_XL.Text = Q.R2D(link.Low.X).ToString(fmt);
                txtIK_Limit_XH.Text = Q.R2D(link.High.X).ToString(fmt);
                txtIK_Limit_YL.Text = Q.R2D(link.Low.Y).ToString(fmt);
                txtIK_Limit_YH.Text = Q.R2D(link.High.Y).ToString(fmt);
                txtIK_Limit_ZL.Text = Q.R2D(link.Low.Z).ToString(fmt);
                txtIK_Limit_ZH.Text = Q.R2D(link.High.Z).ToString(fmt);
            }
            catch (Exception) { }
            finally { m_initFlag = false; }
        }
        /// <summary>
        /// Resets every morph-offset text box to zero before a new morph's offsets are loaded.
        /// </summary>
        private void ClearCtrl_MorphOffsetText()
        {
            string def = 0.ToString();
            txtMorph_TX.Text = def;
            txtMorph_TY.Text = def;
            txtMorph_TZ.Text = def;
            txtMorph_TW.Text = def;
            txtMorph_RX.Text = def;
            txtMorph_RY.Text = def;
            txtMorph_RZ.Text = def;
            txtMorph_Ratio.Text = def;
        }
        /// <summary>
        /// Fills the morph panel, then clears the offset boxes and rebuilds the offset list for
        /// this morph.
        /// </summary>
        private void SetCtrl_Morph(PmxMorph m, int ix)
        {
            try
            {
                m_initFlag = true;
                bool jp = jeMorphName.IsJP;
                txtMorph_Name.Text = jp ? m.Name : m.NameE;
                // The combo item index is the panel value minus one, so panel 1 selects the first
                // item.
                cmbMorph_Panel.SelectedIndex = m.Panel - 1;
                lblMorph_Kind.Text = PmxMorph.KindText(m.Kind) + " 表情变换";
                SetCtrlEnable_MorphKind(m.Kind);
                // The index box is set to -1 when a morph is selected.
                txtMorph_Index.Text = (-1).ToString();
                ClearCtrl_MorphOffsetText();
                UpdateList_MorphOffset(m, true);
            }
            catch (Exception) { }
            finally { m_initFlag = false; }
        }
        #endregion
        #endregion
        #endregion
    }
}
