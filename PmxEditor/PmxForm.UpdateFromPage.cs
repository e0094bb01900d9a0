/*
 * Writes the values typed into the editor form's controls back into the loaded PMX model.
 * UpdateFromPage switches on the tab last shown. With one row selected it either hands an index
 * getter, the element list, an undo type, a matching UpdateFromCtrl_* parser and a row-refresh
 * action to UpdateFromPage_Proc, or records undo buffers itself and then refreshes the list row.
 * With any other selection count it delegates to a MultiUpdate_* method and returns early. The
 * UpdateFromCtrl_* methods parse each control and mostly keep the old value when parsing fails;
 * m_listEventSkip is raised around programmatic list changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using PEPlugin;
using PmxLib;
using System.Windows.Forms.Integration;
using System.IO.Compression;
using Vector3 = SlimDX.Vector3;
using Vector4 = SlimDX.Vector4;
using Quaternion = SlimDX.Quaternion;
using Matrix = SlimDX.Matrix;

namespace PmxEditor
{
    internal partial class PmxForm : Form, PEPlugin.Pmx.IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
    {
        /// <summary>
        /// Applies the edit for one tab, then refreshes or schedules a view update; multi-selection
        /// paths return before reaching the view-update step at the end.
        /// </summary>
        void UpdateFromPage(TabPage page, object sender)
        {
            int[] indices = new int[0];
            // Only single-row edits on Vertex, Face, Material, Bone, IKLink, Body, Joint and
            // SoftBody set this; Info, Morph, MorphOffset and Node leave it at -1 and so fall
            // through to RegisterViewUpdate.
            int viewupdate_sw = -1; // -1 : No UpdateView / 0: Model / 1 : Vertex / 2 : Bone / 3 : Body / 4 : Joint

            // 最後に表示していた項目の内容の内、コントロールで変更可能なものを頂点構造体に反映する
            switch (page)
            {
                case TabPage.Info:
                    // Both buffers are created before any control value is written into the header
                    // or model info, and only those whose update method returns true are pushed.
                    LegacyUndoBuffer header = UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxHeader, -1);
                    LegacyUndoBuffer modelinfo = UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxModelInfo, -1);
                    List<LegacyUndoBuffer> lub = new List<LegacyUndoBuffer>();
                    if (UpdateFromCtrl_Header(m_pmx.Header))
                        lub.Add(header);
                    if (UpdateFromCtrl_ModelInfo(m_pmx.ModelInfo))
                        lub.Add(modelinfo);
                    // Both update methods always return true, so this pushes the header and
                    // model-info buffers together as a single SetUndo call.
                    UndoManager.SetUndo(lub.ToArray());
                    //全体更新が頻発するのでココでは更新しない
                    break;

                case TabPage.Vertex:
                    indices = GetSelectedIndices(lstVertex, true);
                    if (indices.Length == 1)
                    {
                        int ix = indices[0];
                        // The row-refresh lambda captures ix and rebuilds the list text from the
                        // updated vertex, so the list shows the parsed values rather than the raw
                        // text.
                        this.UpdateFromPage_Proc(() => ix, m_pmx.VertexList, LegacyUndoType.PmxVertex, UpdateFromCtrl_Vertex, () => 
                            lstVertex.Items[ix] = PmxListFormat.Vertex(m_pmx.VertexList[ix], ix));
                        try
                        {
                            // The flag is raised only while the selection is set in code and is
                            // cleared in the finally block even if the assignment throws.
                            m_listEventSkip = true;
                            lstVertex.SelectedIndex = ix;
                        }
                        finally
                        {
                            m_listEventSkip = false;
                        }
                        viewupdate_sw = 1;
                    }
                    else
                    {
                        // Reached for zero or several selected rows; returning here skips the view
                        // update below, which is left to the multi-update path.
                        MultiUpdate_Vertex(sender as Control, indices);
                        return;
                    }
                    break;

                case TabPage.Face:
                    indices = GetSelectedIndices(lstFace, true);
                    if (indices.Length == 1)
                    {
                        int row = indices[0];
                        // Each face occupies three consecutive entries in FaceList, so list row 5
                        // maps to corner indices 15, 16 and 17.
                        int ix = lstFace.SelectedIndex * 3;
                        // Only the first corner index is range-checked; if it is outside FaceList
                        // nothing is updated and no view refresh is registered.
                        if (!PmxLib.CP.InRange(m_pmx.FaceList, ix)) return;
                        LegacyUndoBuffer lub2, lub3, lub4;
                        lub2 = UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxFace, ix);
                        lub3 = UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxFace, ix + 1);
                        lub4 = UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxFace, ix + 2);
                        // The three per-corner buffers are grouped so that one undo restores the
                        // whole triangle.
                        LegacyUndoBuffer group = UndoManager.CreateGroupBuffer(lub2, lub3, lub4);
                        // UpdateFromCtrl_Face takes the row, not ix, and multiplies by three
                        // itself; the undo group is pushed only when it returns true.
                        if (UpdateFromCtrl_Face(m_pmx.FaceList, row))
                        {
                            try
                            {
                                m_listEventSkip = true;
                                UndoManager.SetUndo(group);
                                // The row text is rebuilt from the three updated corners before
                                // the selection is restored under the skip flag.
                                lstFace.Items[row] = PmxListFormat.Face(m_pmx.FaceList[ix], m_pmx.FaceList[ix + 1], m_pmx.FaceList[ix + 2], row);
                                lstFace.SelectedIndex = row;
                            }
                            finally
                            {
                                m_listEventSkip = false;
                            }
                        }
                        viewupdate_sw = 1;
                    }
                    else
                    {
                        MultiUpdate_Face(sender as Control, indices);
                        return;
                    }
                    break;

                case TabPage.Material:
                    indices = GetSelectedIndices(lstMaterial, true);
                    if (indices.Length == 1)
                    {
                        int ix = indices[0];
                        this.UpdateFromPage_Proc(() => ix, m_pmx.MaterialList, LegacyUndoType.PmxMaterial, UpdateFromCtrl_Material, () => 
                            lstMaterial.Items[ix] = PmxListFormat.NXName(m_pmx.MaterialList[ix], ix));
                        // Re-applies the stored colours to the colour controls after parsing, so
                        // any clamping done by the colour limiter becomes visible.
                        SetCtrl_MaterialColor(m_pmx.MaterialList[ix]);

                        // Material edits request a full view update (case 0) rather than an
                        // element-specific one.
                        viewupdate_sw = 0;
                    }
                    else
                    {
                        MultiUpdate_Material(sender as Control, indices);
                        return;
                    }
                    break;

                case TabPage.Bone:
                    indices = GetSelectedIndices(lstBone, true);
                    if (indices.Length == 1)
                    {
                        int ix = indices[0];
                        this.UpdateFromPage_Proc(() => ix, m_pmx.BoneList, LegacyUndoType.PmxBone, UpdateFromCtrl_Bone, () =>
                            lstBone.Items[ix] = PmxListFormat.NXName(m_pmx.BoneList[ix], ix));
                        viewupdate_sw = 2;
                    }
                    else
                    {
                        MultiUpdate_Bone(sender as Control, indices);
                        return;
                    }
                    break;

                case TabPage.IKLink:
                    // IK links belong to the selected bone, so the bone selection is read first
                    // and link edits proceed only when exactly one bone is selected.
                    int[] bone_indices = GetSelectedIndices(lstBone, true);
                    if (bone_indices.Length == 1)
                    {
                        if (!PmxLib.CP.InRange(m_pmx.BoneList, bone_indices[0])) return;
                        PmxBone bone = m_pmx.BoneList[bone_indices[0]];
                        indices = GetSelectedIndices(lstIKLink, true);
                        if (indices.Length == 1)
                        {
                            int ix = indices[0];
                            // The undo buffer covers the whole owning bone, because the link is
                            // stored inside that bone's IK data.
                            LegacyUndoBuffer lub1 = UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxBone, bone_indices[0]);
                            if (UpdateFromCtrl_IKLink(bone.IK.LinkList[ix]))
                                UndoManager.SetUndo(lub1);
                            viewupdate_sw = 2;
                        }
                        else
                        {
                            // The owning bone and its index are passed along so the multi-link
                            // update can record undo against that bone.
                            MultiUpdate_IKLink(sender as Control, bone, bone_indices[0], indices);
                            return;
                        }
                    }
                    break;

                case TabPage.Morph:
                    indices = GetSelectedIndices(lstMorph, true);
                    if (indices.Length == 1)
                    {
                        int ix = indices[0];
                        this.UpdateFromPage_Proc(() => ix, m_pmx.MorphList, LegacyUndoType.PmxMorph, UpdateFromCtrl_Morph, () =>
                            lstMorph.Items[ix] = PmxListFormat.Morph(m_pmx.MorphList[ix], ix));
                    }
                    else
                    {
                        MultiUpdate_Morph(sender as Control, indices);
                        return;
                    }
                    break;

                case TabPage.MorphOffset:
                    // Offsets belong to the selected morph, so the morph list selection is
                    // resolved before the offset list.
                    int[] indices_tmp = GetSelectedIndices(lstMorph, true);
                    if (indices_tmp.Length == 1)
                    {
                        int ix = indices_tmp[0];
                        if (!PmxLib.CP.InRange(m_pmx.MorphList, ix)) return;
                        PmxMorph morph = m_pmx.MorphList[ix];
                        indices = GetSelectedIndices(lstMorphOffset, true);
                        if (indices.Length == 1)
                        {
                            int offsetIx = indices[0];
                            if (!PmxLib.CP.InRange(morph.OffsetList, offsetIx)) return;
                            // Undo is recorded for the whole morph, since the offset is part of
                            // that morph's OffsetList.
                            LegacyUndoBuffer lub1 = UndoManager.ConvertUndoBuffer(LegacyUndoType.PmxMorph, ix);
                            // morph.Kind is passed so the parser knows which kind of offset it is
                            // filling.
                            if (UpdateFromCtrl_MorphOffset(morph.OffsetList[indices[0]], morph.Kind))
                            {
                                try
                                {
                                    m_listEventSkip = true;
                                    UndoManager.SetUndo(lub1);
                                    // Rebuilds the offset row text; the model is passed so the
                                    // formatter can resolve whatever the offset refers to.
                                    lstMorphOffset.Items[offsetIx] = PmxListFormat.MorphOffset(morph, m_pmx, offsetIx);
                                    lstMorphOffset.SelectedIndex = offsetIx;
                                }
                                finally
                                {
                                    m_listEventSkip = false;
                                }
                            }
                        }
                        else
                        {
                            MultiUpdate_MorphOffset(sender as Control, morph, ix, indices);
                            return;
                        }
                    }
                    break;

                case TabPage.Node:
                    indices = GetSelectedIndices(lstNode, true);
                    if (indices.Length == 1)
                    {
                        int ix = indices[0];
                        this.UpdateFromPage_Proc(() => ix, m_pmx.NodeList, LegacyUndoType.PmxNode, UpdateFromCtrl_Node, () =>
                            lstNode.Items[ix] = PmxListFormat.Node(m_pmx.NodeList[ix], ix));
                    }
                    else
                    {
                        MultiUpdate_Node(sender as Control, indices);
                        return;
                    }
                    break;

                case TabPage.Body:
                    indices = GetSelectedIndices(lstBody, true);
                    if (indices.Length == 1)
                    {
                        int ix = indices[0];
                        this.UpdateFromPage_Proc(() => ix, m_pmx.BodyList, LegacyUndoType.PmxBody, UpdateFromCtrl_Body, () => {
                            lstBody.Items[ix] = PmxListFormat.Body(m_pmx.BodyList[ix], m_pmx.BoneList, ix);
                            // The refresh action also resyncs the body state-type controls, so
                            // they match the values just written.
                            SetCtrl_BodyStateType(m_pmx.BodyList[ix]);
                        });
                        viewupdate_sw = 3;
                    }
                    else
                    {
                        MultiUpdate_Body(sender as Control, indices);
                        return;
                    }
                    break;

                case TabPage.Joint:
                    indices = GetSelectedIndices(lstJoint, true);
                    if (indices.Length == 1)
                    {
                        int ix = indices[0];
                        this.UpdateFromPage_Proc(() => ix, m_pmx.JointList, LegacyUndoType.PmxJoint, UpdateFromCtrl_Joint, () =>
                            lstJoint.Items[ix] = PmxListFormat.Joint(m_pmx.JointList[ix], m_pmx.BodyList, ix));
                        viewupdate_sw = 4;
                    }
                    else
                    {
                        MultiUpdate_Joint(sender as Control, indices);
                        return;
                    }
                    break;

                case TabPage.SoftBody:
                    indices = GetSelectedIndices(lstSoftBody, true);
                    if (indices.Length == 1)
                    {
                        int ix = indices[0];
                        this.UpdateFromPage_Proc(() => ix, m_pmx.SoftBodyList, LegacyUndoType.PmxSoftBody, UpdateFromCtrl_SoftBody, () =>
                            lstSoftBody.Items[ix] = PmxListFormat.SoftBody(m_pmx.SoftBodyList[ix], m_pmx.MaterialList, ix));
                        // Soft bodies share the body view refresh (case 3).
                        viewupdate_sw = 3;
                    }
                    else
                    {
                        MultiUpdate_SoftBody(sender as Control, indices);
                        return;
                    }
                    break;
            }

            // Immediate refresh happens only when view sync is checked; otherwise, or when no view
            // was requested, the update is deferred through RegisterViewUpdate.
            if (viewupdate_sw >= 0 && MenuItem_UpdateViewSync.Checked)
            {
                switch (viewupdate_sw)
                {
                    case 0:
                        UpdateView();
                        break;
                    case 1:
                        UpdateView_Vertex();
                        break;
                    case 2:
                        UpdateView_Bone();
                        break;
                    case 3:
                        UpdateView_Body();
                        break;
                    case 4:
                        UpdateView_Joint();
                        break;
                }
            }
            else
            {
                // Also reached for the Info, Morph, MorphOffset and Node tabs, and when the IKLink
                // tab has no single bone selected.
                RegisterViewUpdate();
            }
        }

        /// <summary>
        /// Always returns true, so callers always push the header undo buffer.
        /// </summary>
        bool UpdateFromCtrl_Header(PmxLib.PmxHeader header)
        {
            // Index 0 selects UTF-16 and 1 selects UTF-8; any other index, including -1 for no
            // selection, leaves the encoding unchanged.
            int val = cmbInfo_TextEnc.SelectedIndex;
            if (val == 0)
                header.ElementFormat.StringEnc = PmxElementFormat.StringEncType.UTF16;
            if (val == 1)
                header.ElementFormat.StringEnc = PmxElementFormat.StringEncType.UTF8;
            val = cmbInfo_UVA_Count.SelectedIndex;
            // An out-of-range combo index, such as -1, leaves the additional-UV count untouched.
            if (PmxLib.CP.InRange(0, PmxVertex.MaxUVACount, val))
                header.ElementFormat.UVACount = val;
            return true;
        }

        bool UpdateFromCtrl_ModelInfo(PmxLib.PmxModelInfo info)
        {
            // The same text boxes edit either the Japanese or the English fields, depending on
            // which language the toggle currently shows.
            bool isjp = jeModelInfo.IsJP;
            if (isjp) info.ModelName = txtInfo_ModelName.Text; else info.ModelNameE = txtInfo_ModelName.Text;
            if (isjp) info.Comment = txtInfo_Comment.Text; else info.CommentE = txtInfo_Comment.Text;
            return true;
        }

        /// <summary>
        /// Copies every vertex control into the vertex; each text box that fails to parse (using
        /// the current culture) keeps the existing value, except the UVA boxes noted below.
        /// </summary>
        bool UpdateFromCtrl_Vertex(PmxVertex vertex)
        {
            float fl;
            if (float.TryParse(txtVertex_PosX.Text, out fl)) vertex.Position.X = fl;
            if (float.TryParse(txtVertex_PosY.Text, out fl)) vertex.Position.Y = fl;
            if (float.TryParse(txtVertex_PosZ.Text, out fl)) vertex.Position.Z = fl;
            if (float.TryParse(txtVertex_NormalX.Text, out fl)) vertex.Normal.X = fl;
            if (float.TryParse(txtVertex_NormalY.Text, out fl)) vertex.Normal.Y = fl;
            if (float.TryParse(txtVertex_NormalZ.Text, out fl)) vertex.Normal.Z = fl;
            if (float.TryParse(txtVertex_UV_X.Text, out fl)) vertex.UV.X = fl;
            if (float.TryParse(txtVertex_UV_Y.Text, out fl)) vertex.UV.Y = fl;
            // The getter and setter guard the UVA slot chosen in the combo box: an out-of-range
            // slot reads as a zero vector, and the write is dropped.
            Func<Vector4> uvagetter = () => PmxLib.CP.InRange(vertex.UVA, cmbVertex_UVA.SelectedIndex) ? vertex.UVA[cmbVertex_UVA.SelectedIndex] : new Vector4();
            Action<Vector4> uvasetter = val => { if (PmxLib.CP.InRange(vertex.UVA, cmbVertex_UVA.SelectedIndex)) vertex.UVA[cmbVertex_UVA.SelectedIndex] = val; };
            if (cmbVertex_UVA.Enabled)
            {
                Vector4 v4 = uvagetter();
                // Unlike the other fields, a failed TryParse here sets the component to 0, so an
                // unparsable UVA box writes zero rather than keeping the old value.
                float.TryParse(txtVertex_UVA_X.Text, out v4.X);
                float.TryParse(txtVertex_UVA_Y.Text, out v4.Y);
                float.TryParse(txtVertex_UVA_Z.Text, out v4.Z);
                float.TryParse(txtVertex_UVA_W.Text, out v4.W);
                uvasetter(v4);
            }
            // Only combo indices that InRange accepts between 0 and 3 are cast to a deform type;
            // other selections keep the current deform.
            if (PmxLib.CP.InRange(0, 3, cmbVertex_Deform.SelectedIndex)) vertex.Deform = (PmxVertex.DeformType)cmbVertex_Deform.SelectedIndex;
            int intval;
            // Bone indices are stored as typed, with no check against the bone list length.
            if (int.TryParse(txtVertex_WeightBone0.Text, out intval)) vertex.Weight[0].Bone = intval;
            if (int.TryParse(txtVertex_WeightBone1.Text, out intval)) vertex.Weight[1].Bone = intval;
            if (int.TryParse(txtVertex_WeightBone2.Text, out intval)) vertex.Weight[2].Bone = intval;
            if (int.TryParse(txtVertex_WeightBone3.Text, out intval)) vertex.Weight[3].Bone = intval;
            if (float.TryParse(txtVertex_Weight0.Text, out fl)) vertex.Weight[0].Value = fl;
            if (float.TryParse(txtVertex_Weight1.Text, out fl)) vertex.Weight[1].Value = fl;
            if (float.TryParse(txtVertex_Weight2.Text, out fl)) vertex.Weight[2].Value = fl;
            if (float.TryParse(txtVertex_Weight3.Text, out fl)) vertex.Weight[3].Value = fl;
            if (float.TryParse(txtVertex_SDEF_C_X.Text, out fl)) vertex.C0.X = fl;
            if (float.TryParse(txtVertex_SDEF_C_Y.Text, out fl)) vertex.C0.Y = fl;
            if (float.TryParse(txtVertex_SDEF_C_Z.Text, out fl)) vertex.C0.Z = fl;
            if (float.TryParse(txtVertex_SDEF_R0_X.Text, out fl)) vertex.R0.X = fl;
            if (float.TryParse(txtVertex_SDEF_R0_Y.Text, out fl)) vertex.R0.Y = fl;
            if (float.TryParse(txtVertex_SDEF_R0_Z.Text, out fl)) vertex.R0.Z = fl;
            if (float.TryParse(txtVertex_SDEF_R1_X.Text, out fl)) vertex.R1.X = fl;
            if (float.TryParse(txtVertex_SDEF_R1_Y.Text, out fl)) vertex.R1.Y = fl;
            if (float.TryParse(txtVertex_SDEF_R1_Z.Text, out fl)) vertex.R1.Z = fl;
            if (float.TryParse(txtVertex_EdgeScale.Text, out fl)) vertex.EdgeScale = fl;
            // SDEF is cleared first and set again only for the SDEF deform type, so switching away
            // from SDEF clears the flag.
            vertex.SDEF = false;
            switch (vertex.Deform)
            {
                case PmxVertex.DeformType.BDEF2:
                    // Two-bone deforms keep the weights summing to one: a typed Weight0 of 0.3
                    // overwrites Weight1 with 0.7, whatever was typed in the Weight1 box.
                    vertex.Weight[1].Value = 1.0f - vertex.Weight[0].Value;
                    break;
                case PmxVertex.DeformType.SDEF:
                    vertex.Weight[1].Value = 1.0f - vertex.Weight[0].Value;
                    vertex.SDEF = true;
                    break;
            }
            return true;
        }

        /// <summary>
        /// The ix argument is a face row; the three corner vertex indices are written at ix*3 to
        /// ix*3+2, and a corner whose box fails to parse is unchanged. Always returns true.
        /// </summary>
        bool UpdateFromCtrl_Face(List<int> faceList, int ix)
        {
            int intval;
            int ixx = ix * 3;
            if (int.TryParse(txtFace_V0.Text, out intval)) faceList[ixx] = intval;
            if (int.TryParse(txtFace_V1.Text, out intval)) faceList[ixx + 1] = intval;
            if (int.TryParse(txtFace_V2.Text, out intval)) faceList[ixx + 2] = intval;
            return true;
        }

        bool UpdateFromCtrl_Material(PmxLib.PmxMaterial m)
        {
            // As with model info, the name box edits the Japanese or English name depending on the
            // language toggle.
            bool isjp = jeMaterialName.IsJP;
            if (isjp) m.Name = txtMaterial_Name.Text; else m.NameE = txtMaterial_Name.Text;
            float fl = 0;
            bool limit = MenuItem_Material_ColorLimit.Checked;
            // The limiter closes over fl, so after each successful parse it clamps that same
            // variable to 0..1 when Color Limit is checked: 1.4 becomes 1.0 and -0.2 becomes 0.0.
            Action limiter = () =>
            {
                if (limit)
                {
                    fl = fl < 0.0f ? 0.0f : fl; fl = fl > 1.0f ? 1.0f : fl;
                }
            };
            if (float.TryParse(txtMaterial_Dif_R.Text, out fl)) { limiter(); m.Diffuse.Red = fl; }
            if (float.TryParse(txtMaterial_Dif_G.Text, out fl)) { limiter(); m.Diffuse.Green = fl; }
            if (float.TryParse(txtMaterial_Dif_B.Text, out fl)) { limiter(); m.Diffuse.Blue = fl; }
            if (float.TryParse(txtMaterial_Dif_A.Text, out fl)) { limiter(); m.Diffuse.Alpha = fl; }
            if (float.TryParse(txtMaterial_Spe_R.Text, out fl)) { limiter(); m.Specular.Red = fl; }
            if (float.TryParse(txtMaterial_Spe_G.Text, out fl)) { limiter(); m.Specular.Green = fl; }
            if (float.TryParse(txtMaterial_Spe_B.Text, out fl)) { limiter(); m.Specular.Blue = fl; }
            // Specular power is never passed through the limiter, so values above 1 are kept.
            if (float.TryParse(txtMaterial_Spe_Pw.Text, out fl)) m.Power = fl;
            if (float.TryParse(txtMaterial_Amb_R.Text, out fl)) { limiter(); m.Ambient.Red = fl; }
            if (float.TryParse(txtMaterial_Amb_G.Text, out fl)) { limiter(); m.Ambient.Green = fl; }
            if (float.TryParse(txtMaterial_Amb_B.Text, out fl)) { limiter(); m.Ambient.Blue = fl; }
            // Flags are rebuilt from the controls after ClearFlags, so each flag set below
            // reflects the current check-box state.
            m.ClearFlags();
            m.SetFlag(PmxMaterial.MaterialFlags.Both, chkMaterial_Flag_BothDraw.Checked);
            m.SetFlag(PmxMaterial.MaterialFlags.Shadow, chkMaterial_Flag_Shadow.Checked);
            m.SetFlag(PmxMaterial.MaterialFlags.SelfMap, chkMaterial_Flag_SelfMap.Checked);
            m.SetFlag(PmxMaterial.MaterialFlags.Self, chkMaterial_Flag_Self.Checked);
            m.SetFlag(PmxMaterial.MaterialFlags.VertexColor, chkMaterial_Flag_VertexColor.Checked);
            // The extended-draw combo makes EX and EXBoth mutually exclusive: index 1 sets EX,
            // index 2 sets EXBoth, and any other index clears both.
            if (cmbMaterial_Flag_ExDraw.SelectedIndex == 1)
            {
                m.SetFlag(PmxMaterial.MaterialFlags.EX, true);
                m.SetFlag(PmxMaterial.MaterialFlags.EXBoth, false);
            }
            else if (cmbMaterial_Flag_ExDraw.SelectedIndex == 2)
            {
                m.SetFlag(PmxMaterial.MaterialFlags.EX, false);
                m.SetFlag(PmxMaterial.MaterialFlags.EXBoth, true);
            }
            else {
                m.SetFlag(PmxMaterial.MaterialFlags.EX, false);
                m.SetFlag(PmxMaterial.MaterialFlags.EXBoth, false);
            }
            m.SetFlag(PmxMaterial.MaterialFlags.Edge, chkMaterial_Edge.Checked);
            // Edge size is also not limited; only the colour components go through the limiter.
            if (float.TryParse(txtMaterial_EdgeSize.Text, out fl)) m.EdgeSize = fl;
            if (float.TryParse(txtMaterial_EdgeCol_R.Text, out fl)) { limiter(); m.EdgeColor.Red = fl; }
            if (float.TryParse(txtMaterial_EdgeCol_G.Text, out fl)) { limiter(); m.EdgeColor.Green = fl; }
            if (float.TryParse(txtMaterial_EdgeCol_B.Text, out fl)) { limiter(); m.EdgeColor.Blue = fl; }
            if (float.TryParse(txtMaterial_EdgeCol_A.Text, out fl)) { limiter(); m.EdgeColor.Alpha = fl; }
            // Texture, sphere and toon paths and the memo are copied as typed, with no parsing, so
            // an empty box stores an empty string.
            m.Tex = txtMaterial_Tex.Text;
            m.Sphere = txtMaterial_Sph.Text;
            // A combo with no selection (-1) maps to sphere mode 0 instead of casting -1 to the
            // enum.
            m.SphereMode = (PmxMaterial.SphereModeType)(cmbMaterial_SphMode.SelectedIndex >= 0 ? cmbMaterial_SphMode.SelectedIndex : 0);
            m.Toon = txtMaterial_Toon.Text;
            m.Memo = txtMaterial_Memo.Text;
            return true;
        }
    }
}
