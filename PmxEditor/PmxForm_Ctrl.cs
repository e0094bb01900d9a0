/*
 * Fills the editor's detail controls from one selected PMX element (morph offset, display node,
 * rigid body, joint, soft body or soft-body anchor), and builds event handlers that refill those
 * controls or name the element an index points to. Each SetCtrl method raises m_initFlag while it
 * writes the controls and clears it in finally, so the flag is reset even when an exception ends
 * the fill early. Exceptions inside the fill methods and the handlers are caught and discarded, so
 * a failure partway leaves the controls partly updated. SetCtrlEvent_ListPage and
 * TextLabelNameChanged return closures that fetch the target list through a delegate each time
 * they fire, so they read whatever list the model holds at event time rather than when they were
 * subscribed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows;
using PmxLib;
using PEPlugin.SDX;

namespace PmxEditor
{
    internal partial class PmxForm : Form
    {
        #region Ctrl_Morph

        /// <summary>
        /// 设置モーフ各パラメータ置
        /// </summary>
        /// <param name="m">パラメータ</param>
        /// <param name="ix">选択序号</param>
        private void SetCtrl_MorphOffset(PmxBaseMorph m, int ix)
        {
            try
            {
                // Raised before any control is written; the finally block clears it again on both
                // normal and exceptional exit.
                m_initFlag = true;

                // Runs before any field is written, so for each morph type only the fields that
                // type uses are written after it, and whatever it resets stays that way for the
                // rest.
                ClearCtrl_MorphOffsetText();

                // Written for every morph type before the type-specific branches.
                txtMorph_Index.Text = m.BaseIndex.ToString();

                // The type tests run in order and only the first match is used; the material
                // branch writes nothing, so its fields stay as left by the clear call.
                if (m is PmxGroupMorph)
                {
                    PmxGroupMorph m2 = m as PmxGroupMorph;
                    txtMorph_Ratio.Text = m2.Ratio.ToString();
                }
                else if (m is PmxVertexMorph)
                {
                    PmxVertexMorph m2 = m as PmxVertexMorph;
                    txtMorph_TX.Text = m2.Offset.X.ToString();
                    txtMorph_TY.Text = m2.Offset.Y.ToString();
                    txtMorph_TZ.Text = m2.Offset.Z.ToString();
                }
                else if (m is PmxBoneMorph)
                {
                    PmxBoneMorph m2 = m as PmxBoneMorph;
                    txtMorph_TX.Text = m2.Translation.X.ToString();
                    txtMorph_TY.Text = m2.Translation.Y.ToString();
                    txtMorph_TZ.Text = m2.Translation.Z.ToString();
                    // The stored rotation is wrapped in Q and converted with ToDeg, and its X, Y
                    // and Z go to the RX–RZ boxes.
                    Q rq = new Q(m2.Rotaion);
                    var rd = rq.ToDeg();
                    txtMorph_RX.Text = rd.X.ToString();
                    txtMorph_RY.Text = rd.Y.ToString();
                    txtMorph_RZ.Text = rd.Z.ToString();
                }
                else if (m is PmxImpulseMorph)
                {
                    PmxImpulseMorph m2 = m as PmxImpulseMorph;
                    // Impulse morphs reuse the translation boxes for velocity and the rotation
                    // boxes for torque.
                    txtMorph_TX.Text = m2.Velocity.X.ToString();
                    txtMorph_TY.Text = m2.Velocity.Y.ToString();
                    txtMorph_TZ.Text = m2.Velocity.Z.ToString();
                    txtMorph_RX.Text = m2.Torque.X.ToString();
                    txtMorph_RY.Text = m2.Torque.Y.ToString();
                    txtMorph_RZ.Text = m2.Torque.Z.ToString();
                    chkMorph_Local.Checked = m2.Local;
                }
                else if (m is PmxMaterialMorph)
                {
                }
                else if (m is PmxUVMorph)
                {
                    PmxUVMorph m2 = m as PmxUVMorph;
                    // UV offsets have four components, and this is the only branch that writes the
                    // TW box.
                    txtMorph_TX.Text = m2.Offset.X.ToString();
                    txtMorph_TY.Text = m2.Offset.Y.ToString();
                    txtMorph_TZ.Text = m2.Offset.Z.ToString();
                    txtMorph_TW.Text = m2.Offset.W.ToString();
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                // Cleared in finally so a thrown conversion cannot leave the flag set.
                m_initFlag = false;
            }
        }


        #endregion

        /// <summary>
        /// 设置NodeParameter显示置
        /// </summary>
        /// <param name="n">パラメータ</param>
        /// <param name="ix">选択序号</param>
        private void SetCtrl_Node(PmxNode n, int ix)
        {
            try
            {
                m_initFlag = true;

                // The JP/EN toggle picks whether the Japanese or English name is shown; toggling
                // it re-runs this method through the handler built in SetEvent_JECtrl.
                bool jp = jeNodeName.IsJP;
                txtNode_Name.Text = jp ? n.Name : n.NameE;
                // System nodes keep their name, so the name box is disabled for them.
                txtNode_Name.Enabled = !n.SystemNode;
                UpdateList_NodeElement(n);

                // Compared by reference: the add-bone panel is disabled only when this node is the
                // model's ExpNode.
                pnlNode_AddBone.Enabled = n != m_pmx.ExpNode;
            }
            catch (Exception)
            {

            }
            finally
            {
                m_initFlag = false;
            }
        }

        #region Ctrl_Body

        /// <summary>
        /// 设置BodyParameter显示置
        /// </summary>
        /// <param name="b">パラメータ</param>
        /// <param name="ix">选択序号</param>
        private void SetCtrl_Body(PmxBody b, int ix)
        {
            try
            {
                m_initFlag = true;

                // The JP/EN toggle picks which name is shown.
                bool jp = jeBodyName.IsJP;
                txtBody_Name.Text = jp ? b.Name : b.NameE;

                // Combo item 0 stands for "no bone", so bone index -1 maps to item 0 and bone 3 to
                // item 4; an index past the combo's items makes the SelectedIndex setter throw,
                // and the selection is cleared instead.
                try { cmbBody_Bone.SelectedIndex = b.Bone + 1; }
                catch { cmbBody_Bone.SelectedIndex = -1; }

                // A mode matching none of the cases leaves the radio buttons as they were.
                switch (b.Mode)
                {
                    case PmxBody.ModeType.ボーン追従:
                        rdBody1_Bone.Checked = true;
                        break;
                    case PmxBody.ModeType.物理演算:
                        rdBody1_Calc.Checked = true;
                        break;
                    case PmxBody.ModeType.物理演算_ボーン位置合わせ:
                        rdBody1_CalcWithBone.Checked = true;
                        break;
                }

                // Same for the shape radios: only the three listed shapes select a button.
                switch (b.BoxType)
                {
                    case PmxBody.BoxKind.球:
                        rdBody2_Sphere.Checked = true;
                        break;
                    case PmxBody.BoxKind.箱:
                        rdBody2_Box.Checked = true;
                        break;
                    case PmxBody.BoxKind.カプセル:
                        rdBody2_Capsule.Checked = true;
                        break;
                }

                // Not guarded like the bone combo: an out-of-range group throws, the outer catch
                // ends the fill, and every field below keeps its previous value.
                cmbBody_Group.SelectedIndex = b.Group;

                // 无视Group - 状态确认框

                SetCtrl_BodyPassGroupCheck(b);

                // The pass group is shown both as sixteen check boxes and as this text.
                txtBody_PassGroups.Text = b.PassGroup.ToText();

                // 形状 - 状态

                SetCtrl_BodyStateType(b);

                // What each size box means depends on the shape; SetCtrl_BodyStateType, called
                // just above, relabels and hides the boxes to match.
                txtBody_Size1.Text = b.BoxSize.X.ToString();
                txtBody_Size2.Text = b.BoxSize.Y.ToString();
                txtBody_Size3.Text = b.BoxSize.Z.ToString();

                // At least one integer digit and between two and four decimals: 0.5 shows as
                // "0.50" and 12.345678 as "12.3457".
                string s_fm = "##0.00##";

                // Positions use default formatting, unlike the rotation boxes below.
                txtBody_PosX.Text = b.Position.X.ToString();
                txtBody_PosY.Text = b.Position.Y.ToString();
                txtBody_PosZ.Text = b.Position.Z.ToString();
                
                
                // Each rotation component goes through Q.R2D before being formatted with s_fm.
                txtBody_RotX.Text = Q.R2D(b.Rotation.X).ToString(s_fm);
                txtBody_RotY.Text = Q.R2D(b.Rotation.Y).ToString(s_fm);
                txtBody_RotZ.Text = Q.R2D(b.Rotation.Z).ToString(s_fm);

                // Physical parameters are shown with default number formatting.
                txtBody_Mass.Text                   = b.Mass.ToString();
                txtBody_PositionDamping.Text        = b.PositionDamping.ToString();
                txtBody_RotationDamping.Text        = b.RotationDamping.ToString();
                txtBody_Restitution.Text            = b.Restitution.ToString();
                txtBody_Friction.Text               = b.Friction.ToString();
            }
            catch (Exception)
            {

            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// 设置BodyParameter显示- 状态确认(PassGroup)
        /// </summary>
        /// <param name="b"></param>
        void SetCtrl_BodyPassGroupCheck(PmxBody b)
        {
            // Check box N shows Flags[N-1], so indexes 0 through 15 are read in order.
            chkBody_PassGroup1.Checked  = b.PassGroup.Flags[0];
            chkBody_PassGroup2.Checked  = b.PassGroup.Flags[1];
            chkBody_PassGroup3.Checked  = b.PassGroup.Flags[2];
            chkBody_PassGroup4.Checked  = b.PassGroup.Flags[3];
            chkBody_PassGroup5.Checked  = b.PassGroup.Flags[4];
            chkBody_PassGroup6.Checked  = b.PassGroup.Flags[5];
            chkBody_PassGroup7.Checked  = b.PassGroup.Flags[6];
            chkBody_PassGroup8.Checked  = b.PassGroup.Flags[7];
            chkBody_PassGroup9.Checked  = b.PassGroup.Flags[8];
            chkBody_PassGroup10.Checked = b.PassGroup.Flags[9];
            chkBody_PassGroup11.Checked = b.PassGroup.Flags[10];
            chkBody_PassGroup12.Checked = b.PassGroup.Flags[11];
            chkBody_PassGroup13.Checked = b.PassGroup.Flags[12];
            chkBody_PassGroup14.Checked = b.PassGroup.Flags[13];
            chkBody_PassGroup15.Checked = b.PassGroup.Flags[14];
            chkBody_PassGroup16.Checked = b.PassGroup.Flags[15];
        }

        /// <summary>
        /// 设置BodyParameter显示置
        /// </summary>
        /// <param name="b"></param>
        void SetCtrl_BodyStateType(PmxBody b)
        {
            // Labels and shows only the size boxes the shape uses: a sphere uses one (radius), a
            // box three (width, height, depth) and a capsule two (radius, height); any other value
            // leaves labels and visibility unchanged.
            switch (b.BoxType)
            {
                case PmxBody.BoxKind.球:
                    lblBody_SizeName1.Text = "半径";
                    lblBody_SizeName2.Text = "";
                    lblBody_SizeName3.Text = "";

                    txtBody_Size1.Visible = true;
                    txtBody_Size2.Visible = false;
                    txtBody_Size3.Visible = false;

                    break;

                case PmxBody.BoxKind.箱:
                    lblBody_SizeName1.Text = "宽度";
                    lblBody_SizeName2.Text = "高度";
                    lblBody_SizeName3.Text = "深度";

                    txtBody_Size1.Visible = true;
                    txtBody_Size2.Visible = true;
                    txtBody_Size3.Visible = true;
                    break;

                case PmxBody.BoxKind.カプセル:
                    lblBody_SizeName1.Text = "半径";
                    lblBody_SizeName2.Text = "高度";
                    lblBody_SizeName3.Text = "";

                    txtBody_Size1.Visible = true;
                    txtBody_Size2.Visible = true;
                    txtBody_Size3.Visible = false;
                    break;

                default:
                    break;
            }
        }

        #endregion

        #region Ctrl_Joint

        /// <summary>
        /// 设置JointParameter显示置
        /// </summary>
        /// <param name="j">パラメータ</param>
        /// <param name="ix">选択序号</param>
        private void SetCtrl_Joint(PmxJoint j, int ix)
        {
            try
            {
                m_initFlag = true;

                // The JP/EN toggle picks which name is shown.
                bool jp = jeJointName.IsJP;
                txtJoint_Name.Text = jp ? j.Name : j.NameE;

                // Both body combos keep item 0 for "no body", so body index -1 maps to item 0 and
                // body 2 to item 3; an index past the items throws and the selection is cleared.
                try { cmbJoint_BodyA.SelectedIndex = j.BodyA + 1;   }
                catch { cmbJoint_BodyA.SelectedIndex = -1; }

                try { cmbJoint_BodyB.SelectedIndex = j.BodyB + 1; }
                catch { cmbJoint_BodyB.SelectedIndex = -1; }

                // The kind's enum value is used directly as the combo index, so the combo items
                // must follow the enum order.
                try { cmbJoint_Mode.SelectedIndex = (int)j.Kind; }
                catch { cmbJoint_Mode.SelectedIndex = -1; }
                
                // Only the angle-limit boxes below use this format; position, rotation and spring
                // boxes keep default formatting.
                string s_fm = "##0.00##";

                txtJoint_PosX.Text = j.Position.X.ToString();
                txtJoint_PosY.Text = j.Position.Y.ToString();
                txtJoint_PosZ.Text = j.Position.Z.ToString();

                // Rotation components go through Q.R2D but keep default formatting, unlike the
                // angle limits.
                txtJoint_RotX.Text = Q.R2D(j.Rotation.X).ToString();
                txtJoint_RotY.Text = Q.R2D(j.Rotation.Y).ToString();
                txtJoint_RotZ.Text = Q.R2D(j.Rotation.Z).ToString();

                // Movement limits are shown unchanged, low bounds first and high bounds in the
                // next group.
                txtJoint_Limit_MovX_L.Text  = j.Limit_MoveLow.X.ToString();
                txtJoint_Limit_MovY_L.Text  = j.Limit_MoveLow.Y.ToString();
                txtJoint_Limit_MovZ_L.Text  = j.Limit_MoveLow.Z.ToString();
                
                txtJoint_Limit_MovX_H.Text  = j.Limit_MoveHigh.X.ToString();
                txtJoint_Limit_MovY_H.Text  = j.Limit_MoveHigh.Y.ToString();
                txtJoint_Limit_MovZ_H.Text  = j.Limit_MoveHigh.Z.ToString();

                // Angle limits go through Q.R2D and are formatted with s_fm.
                txtJoint_Limit_RotX_L.Text = Q.R2D(j.Limit_AngleLow.X).ToString(s_fm);
                txtJoint_Limit_RotY_L.Text = Q.R2D(j.Limit_AngleLow.Y).ToString(s_fm);
                txtJoint_Limit_RotZ_L.Text = Q.R2D(j.Limit_AngleLow.Z).ToString(s_fm);

                txtJoint_Limit_RotX_H.Text = Q.R2D(j.Limit_AngleHigh.X).ToString(s_fm);
                txtJoint_Limit_RotY_H.Text = Q.R2D(j.Limit_AngleHigh.Y).ToString(s_fm);
                txtJoint_Limit_RotZ_H.Text = Q.R2D(j.Limit_AngleHigh.Z).ToString(s_fm);

                // Translational spring constants are shown unchanged for every joint kind.
                txtJoint_Cf_MovX.Text   = j.SpConst_Move.X.ToString();
                txtJoint_Cf_MovY.Text   = j.SpConst_Move.Y.ToString();
                txtJoint_Cf_MovZ.Text   = j.SpConst_Move.Z.ToString();

                // Only for FixJoint are the rotational spring constants passed through Q.R2D;
                // every other kind shows the stored values unchanged.
                if (j.Kind == PmxJoint.JointKind.FixJoint)
	            {
		            txtJoint_Cf_RotX.Text   = Q.R2D(j.SpConst_Rotate.X).ToString();
                    txtJoint_Cf_RotY.Text   = Q.R2D(j.SpConst_Rotate.Y).ToString();
                    txtJoint_Cf_RotZ.Text   = Q.R2D(j.SpConst_Rotate.Z).ToString();
	            }
                else
                {
                    txtJoint_Cf_RotX.Text = j.SpConst_Rotate.X.ToString();
                    txtJoint_Cf_RotY.Text = j.SpConst_Rotate.Y.ToString();
                    txtJoint_Cf_RotZ.Text = j.SpConst_Rotate.Z.ToString();
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                m_initFlag = false;
            }
        }

        #endregion

        #region Ctrl_SoftBody

        /// <summary>
        /// 设置SoftBodyParameter显示置
        /// </summary>
        /// <param name="sb">パラメータ</param>
        /// <param name="ix">选択序号</param>
        private void SetCtrl_SoftBody(PmxSoftBody sb, int ix)
        {
            try
            {
                m_initFlag = true;

                // The JP/EN toggle picks which name is shown.
                bool jp = jeSoftBodyName.IsJP;
                txtSoftBody_Name.Text = jp ? sb.Name : sb.NameE;

                // The shape enum value is the combo index; an out-of-range value throws and the
                // selection is cleared.
                try { cmbSoftBody_Shape.SelectedIndex    = (int)sb.Shape; }
                catch { cmbSoftBody_Shape.SelectedIndex   = -1; }

                try 
                { 
                    // Any negative material index becomes -1 so it maps to item 0 ("none"): -5
                    // gives item 0, material 2 gives item 3.
                    int mat_ix = sb.Material;
                    if (mat_ix < 0) { mat_ix = -1; }
                    cmbSoftBody_Material.SelectedIndex = mat_ix + 1;
                    // Runs only when the selector check box is ticked, and only after the combo
                    // index has been set.
                    if (chkSoftBody_MaterialSelector.Checked) { this.SetSoftBody_SelectMaterial(); }
                }
                catch { cmbSoftBody_Material.SelectedIndex = -1; }

                // Unguarded: an out-of-range group ends the fill through the outer catch, skipping
                // all settings below.
                cmbSoftBody_Group.SelectedIndex = sb.Group;

                // 无视Group - 状态确认框

                SetCtrl_SoftBodyPassGroupCheck(sb);

                txtSoftBody_PassGroups.Text = sb.PassGroup.ToText();
                
                txtSoftBody_Mass.Text = sb.TotalMass.ToString();
                txtSoftBody_Margin.Text = sb.Margin.ToString();

                // The pinned vertices are shown as the text VertexPinText builds.
                txtSoftBody_PinVertex.Text = sb.VertexPinText();

                // The settings below go to controls on the separate sbConfig panel rather than on
                // this form.
                sbConfig.chkSoftBody_GenerateBendingLinks.Checked   = sb.IsGenerateBendingLinks;
                sbConfig.txtSoftBody_BendingLinkDistance.Text       = sb.BendingLinkDistance.ToString();

                sbConfig.chkSoftBody_GenerateClusters.Checked   = sb.IsGenerateClusters;
                sbConfig.txtSoftBody_ClusterCount.Text          = sb.ClusterCount.ToString();

                sbConfig.chkSoftBody_RandomizeConstraints.Checked   = sb.IsRandomizeConstraints;

                #region Config

                // Unlike the other combos, an out-of-range aero model falls back to item 0 instead
                // of clearing the selection.
                try { sbConfig.cmbAeroModel.SelectedIndex = sb.Config.AeroModel; }
                catch { sbConfig.cmbAeroModel.SelectedIndex = 0; }

                // Floating-point settings use SetValue; the four iteration counts further down use
                // SetValue_Integer.
                sbConfig.psCtrl_VCF.SetValue(sb.Config.VCF);
                sbConfig.psCtrl_DP.SetValue(sb.Config.DP);
                sbConfig.psCtrl_DG.SetValue(sb.Config.DG);
                sbConfig.psCtrl_LF.SetValue(sb.Config.LF);
                sbConfig.psCtrl_PR.SetValue(sb.Config.PR);
                sbConfig.psCtrl_VC.SetValue(sb.Config.VC);
                sbConfig.psCtrl_DF.SetValue(sb.Config.DF);
                sbConfig.psCtrl_MT.SetValue(sb.Config.MT);
                sbConfig.psCtrl_CHR.SetValue(sb.Config.CHR);
                sbConfig.psCtrl_KHR.SetValue(sb.Config.KHR);
                sbConfig.psCtrl_SHR.SetValue(sb.Config.SHR);
                sbConfig.psCtrl_AHR.SetValue(sb.Config.AHR);
                sbConfig.psCtrl_SRHR_CL.SetValue(sb.Config.SRHR_CL);
                sbConfig.psCtrl_SKHR_CL.SetValue(sb.Config.SKHR_CL);
                sbConfig.psCtrl_SSHR_CL.SetValue(sb.Config.SSHR_CL);
                sbConfig.psCtrl_SR_SPLT_CL.SetValue(sb.Config.SR_SPLT_CL);
                sbConfig.psCtrl_SK_SPLT_CL.SetValue(sb.Config.SK_SPLT_CL);
                sbConfig.psCtrl_SS_SPLT_CL.SetValue(sb.Config.SS_SPLT_CL);
                sbConfig.psCtrl_V_IT.SetValue_Integer(sb.Config.V_IT);
                sbConfig.psCtrl_P_IT.SetValue_Integer(sb.Config.P_IT);
                sbConfig.psCtrl_D_IT.SetValue_Integer(sb.Config.D_IT);
                sbConfig.psCtrl_C_IT.SetValue_Integer(sb.Config.C_IT);

                // These three come from MaterialConfig rather than Config.
                sbConfig.psCtrl_LST.SetValue(sb.MaterialConfig.LST);
                sbConfig.psCtrl_AST.SetValue(sb.MaterialConfig.AST);
                sbConfig.psCtrl_VST.SetValue(sb.MaterialConfig.VST);

                #endregion

                #region Achor

                // The anchor list is refreshed last, after every other soft-body field has been
                // written.
                UpdateList_SoftBody_AnchorBody(sb);

                #endregion
            }
            catch (Exception)
            {

            }
            finally
            {
                m_initFlag = false;
            }
        }

        /// <summary>
        /// 设置BodyParameter显示- 状态确认(PassGroup)
        /// </summary>
        /// <param name="b"></param>
        void SetCtrl_SoftBodyPassGroupCheck(PmxSoftBody b)
        {
            // Check box N shows Flags[N-1], matching the rigid-body version for indexes 0 through
            // 15.
            chkSoftBody_PassGroup1.Checked = b.PassGroup.Flags[0];
            chkSoftBody_PassGroup2.Checked = b.PassGroup.Flags[1];
            chkSoftBody_PassGroup3.Checked = b.PassGroup.Flags[2];
            chkSoftBody_PassGroup4.Checked = b.PassGroup.Flags[3];
            chkSoftBody_PassGroup5.Checked = b.PassGroup.Flags[4];
            chkSoftBody_PassGroup6.Checked = b.PassGroup.Flags[5];
            chkSoftBody_PassGroup7.Checked = b.PassGroup.Flags[6];
            chkSoftBody_PassGroup8.Checked = b.PassGroup.Flags[7];
            chkSoftBody_PassGroup9.Checked = b.PassGroup.Flags[8];
            chkSoftBody_PassGroup10.Checked = b.PassGroup.Flags[9];
            chkSoftBody_PassGroup11.Checked = b.PassGroup.Flags[10];
            chkSoftBody_PassGroup12.Checked = b.PassGroup.Flags[11];
            chkSoftBody_PassGroup13.Checked = b.PassGroup.Flags[12];
            chkSoftBody_PassGroup14.Checked = b.PassGroup.Flags[13];
            chkSoftBody_PassGroup15.Checked = b.PassGroup.Flags[14];
            chkSoftBody_PassGroup16.Checked = b.PassGroup.Flags[15];
        }

        /// <summary>
        /// 设置AchorBodyParameter显示置
        /// </summary>
        /// <param name="ac">パラメータ</param>
        /// <param name="ix">选択序号</param>
        private void SetCtrl_SoftBody_AnchorBody(PmxSoftBody.BodyAnchor ac, int ix)
        {
            try
            {
                m_initFlag = true;
                // Set when either the body or the vertex selection is changed, so the view is
                // redrawn once at the end instead of after each selection.
                bool is_update = false;
                try
                {
                    // Any negative body index becomes -1 so it maps to item 0; body 4 maps to item
                    // 5.
                    int cmb_ix = ac.Body;
                    if (cmb_ix < 0) { cmb_ix = -1; }
                    cmbSoftBody_AnchorBody.SelectedIndex = cmb_ix + 1;

                    if (PmxView.PmxDraw.EnableSelect_Body)
                    {
                        // Highlights the anchor's body only when body selection is enabled,
                        // passing ac.Body as stored, not the normalized combo index.
                        PmxView.PmxDraw.SetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Body, ac.Body, true);
                        is_update = true;
                    }
                }
                catch { cmbSoftBody_AnchorBody.SelectedIndex = -1; }
                // Runs even if the body block above threw, since that inner catch only clears the
                // combo.
                chkSoftBody_AnchorBodyNear.Checked  = ac.IsNear;
                txtSoftBody_AnchorBody_Vertex.Text  = ac.Vertex.ToString();
                // Highlights the anchor vertex only when vertex selection is enabled.
                if (PmxView.PmxDraw.EnableSelect_Vertex)
                {
                    PmxView.PmxDraw.SetSelectedIndex(PmxViewForm.PMXDraw.SelectObjectType.Vertex, ac.Vertex, true);
                    is_update = true;
                }
                // One redraw covers both selection changes; with both selections disabled nothing
                // is redrawn.
                if (is_update)
                {
                    PmxView.PmxDraw.UpdateDraw();
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                m_initFlag = false;
            }
        }

        #endregion

                
        /// <summary>
        /// 设置ListControl选择時事件コード生成
        /// </summary>
        /// <typeparam name="T">List要素类型</typeparam>
        /// <param name="lstCtrl">List控制</param>
        /// <param name="listProc">参照List返回返回代理</param>
        /// <param name="proc">事件内部执行代理</param>
        /// <returns>事件代理返回</returns>
        private EventHandler SetCtrlEvent_ListPage<T>(ListBox lstCtrl, Func<List<T>> listProc, Action<T, int> proc)
        {
            // The returned handler calls listProc each time it fires, so it reads whatever list
            // the model holds at that moment.
            return new EventHandler((object sender, EventArgs e) =>
            {
                try
                {
                    List<T> o_list = listProc();
                    // A null list ends the handler without touching any control.
                    if (o_list == null) { return; }

                    int ix = lstCtrl.SelectedIndex;
                    // If CP.InRange gives false for the selected index (for example -1 when
                    // nothing is selected), proc is not called.
                    if (CP.InRange<T>(o_list, ix) == false) { return; }

                    // proc receives both the element and its index, matching the SetCtrl methods'
                    // (element, ix) signature.
                    proc(o_list[ix], ix);
                }
                catch (Exception)
                {

                }
            });
        }

        /// <summary>
        /// 设置ListControl选择時事件コード生成
        /// </summary>
        /// <typeparam name="T">List要素类型</typeparam>
        /// <param name="lstCtrl">List控制</param>
        /// <param name="listProc">参照List返回返回代理</param>
        /// <param name="proc">事件内部执行代理</param>
        /// <returns>事件代理返回</returns>
        private EventHandler SetCtrlEvent_ListPage<T>(System.Windows.Controls.ListBox lstCtrl, Func<List<T>> listProc, Action<T, int> proc)
        {
            // Same as the Windows Forms overload, but reads SelectedIndex from a WPF ListBox.
            return new EventHandler((object sender, EventArgs e) =>
            {
                try
                {
                    // The list is fetched at event time, as in the other overload.
                    List<T> o_list = listProc();
                    if (o_list == null) { return; }

                    int ix = lstCtrl.SelectedIndex;
                    if (CP.InRange<T>(o_list, ix) == false) { return; }

                    proc(o_list[ix], ix);
                }
                catch (Exception)
                {

                }
            });
        }
        
        /// <summary>
        /// JP/EN 检查框变化時 - 设置对应事件生成
        /// </summary>
        private void SetEvent_JECtrl()
        {
            // 模型情报
            jeModelInfo.JP.CheckedChanged += new EventHandler((object sender, EventArgs e) =>
                {
                    // Model info has no list, so the toggle just refills it; each handler below
                    // refills the element selected in its own list box using that tab's list.
                    SetCtrl_ModelInfo();
                });

            // 材质
            jeMaterialName.JP.CheckedChanged += SetCtrlEvent_ListPage<PmxMaterial>(lstMaterial,
                () => { return m_pmx.MaterialList; },
                (m, ix) => { SetCtrl_Material(m, ix); });

            // 骨骼
            jeBoneName.JP.CheckedChanged += SetCtrlEvent_ListPage<PmxBone>(lstBone,
                () => { return m_pmx.BoneList; },
                (b, ix) => { SetCtrl_Bone(b, ix); });

            // 表情
            jeMorphName.JP.CheckedChanged += SetCtrlEvent_ListPage<PmxMorph>(lstMorph,
                () => { return m_pmx.MorphList; },
                (m, ix) => { SetCtrl_Morph(m, ix); });

            // 表示枠
            jeNodeName.JP.CheckedChanged += SetCtrlEvent_ListPage<PmxNode>(lstNode,
                () => { return m_pmx.NodeList; },
                (n, ix) => { SetCtrl_Node(n, ix); });
            
            // 刚体
            jeBodyName.JP.CheckedChanged += SetCtrlEvent_ListPage<PmxBody>(lstBody,
                () => { return m_pmx.BodyList; },
                (b, ix) => { SetCtrl_Body(b, ix); });

            // Joint
            jeJointName.JP.CheckedChanged += SetCtrlEvent_ListPage<PmxJoint>(lstJoint,
                () => { return m_pmx.JointList; },
                (j, ix) => { SetCtrl_Joint(j, ix); });

            // SoftBody
            jeSoftBodyName.JP.CheckedChanged += SetCtrlEvent_ListPage<PmxSoftBody>(lstSoftBody,
                () => { return m_pmx.SoftBodyList; },
                (sb, ix) => { SetCtrl_SoftBody(sb, ix); });
        }


        /// <summary>
        /// 设置对应TextBox的Label显示名生成
        /// </summary>
        private void SetEvent_TextLabelName()
        {
            #region Bone

            // Each handler shows the name of the bone whose index is typed in the box, or "-"; the
            // append-parent box writes to lblBone_AppendParentName.
            txtBone_Parent      .TextChanged    += TextLabelNameChanged<PmxBone>(txtBone_Parent,        lblBone_Parent,         () => { return m_pmx.BoneList; }, (ix) => { return m_pmx.BoneList[ix].Name; });
            txtBone_ToBone      .TextChanged    += TextLabelNameChanged<PmxBone>(txtBone_ToBone,        lblBone_ToBone,         () => { return m_pmx.BoneList; }, (ix) => { return m_pmx.BoneList[ix].Name; });
            txtBone_AppendParent.TextChanged    += TextLabelNameChanged<PmxBone>(txtBone_AppendParent,  lblBone_AppendParentName,             () => { return m_pmx.BoneList; }, (ix) => { return m_pmx.BoneList[ix].Name; });

            #endregion

            #region IK

            // The IK target box is labelled the same way from the bone list.
            txtIK_Target.TextChanged             += TextLabelNameChanged<PmxBone>(txtIK_Target, lblIK_Target, () => { return m_pmx.BoneList; }, (ix) => { return m_pmx.BoneList[ix].Name; });

            #endregion

            #region Morph

            // Which list the offset index refers to depends on the kind of the morph selected in
            // lstMorph.
            txtMorph_Index.TextChanged += new EventHandler((object sender, EventArgs e) =>
                {
                    try
                    {
                        // Stays "-" whenever a selection is missing, the text is not an integer,
                        // or the index is out of range.
                        string label = "-";
                        int ix = lstMorph.SelectedIndex;
                        if (m_pmx.MorphList.InRange(ix))
                        {
                            PmxMorph m = m_pmx.MorphList[ix];
                            int ix2 = lstMorphOffset.SelectedIndex;
                            int r_value;
                            // Needs both an offset row selected and the text parsing as an
                            // integer; "3" parses, "3.0" and "" do not.
                            if (m.OffsetList.InRange(ix2) && int.TryParse(txtMorph_Index.Text, out r_value))
                            {
                                // Group and flip morphs point to other morphs, bone morphs to
                                // bones, impulse morphs to bodies and material morphs to
                                // materials; vertex and UV morphs match none and keep "-".
                                if (m.IsGroup || m.IsFlip)
                                {
                                    if (m_pmx.MorphList.InRange(r_value))
                                    {
                                        label = m_pmx.MorphList[r_value].Name;
                                    }
                                }
                                else if (m.IsBone)
                                {
                                    if (m_pmx.BoneList.InRange(r_value))
                                    {
                                        label = m_pmx.BoneList[r_value].Name;
                                    }
                                }
                                else if (m.IsImpulse)
                                {
                                    if (m_pmx.BodyList.InRange(r_value))
                                    {
                                        label = m_pmx.BodyList[r_value].Name;
                                    }
                                }
                                else if (m.IsMaterial)
                                {
                                    // For material morphs -1 means all materials and gets its own
                                    // label instead of a list lookup.
                                    if (r_value == -1)
                                    {
                                        label = "全材质";
                                    }
                                    else
                                    {
                                        if (m_pmx.MaterialList.InRange(r_value))
                                        {
                                            label = m_pmx.MaterialList[r_value].Name;
                                        }
                                    }
                                }
                            }
                        }
                        // Written on every path, so a stale name never stays after the index stops
                        // resolving.
                        lblMorph_Index.Text = label;
                    }
                    catch (Exception)
                    {

                    }
                });

            #endregion
        }

        /// <summary>
        /// 设置对应TextBox的Label显示名 生成
        /// </summary>
        /// <typeparam name="T">List要素类型</typeparam>
        /// <param name="txtCtrl">TextBox控制</param>
        /// <param name="lblCtrl">Label控制</param>
        /// <param name="listProc">参照List返回返回代理</param>
        /// <param name="nameProc">Label名称返回代理</param>
        /// <returns>事件代理返回</returns>
        private EventHandler TextLabelNameChanged<T>(TextBox txtCtrl, Label lblCtrl, Func<List<T>> listProc, Func<int, string> nameProc)
        {
            // Shared by the bone and IK boxes; both delegates are called when the text changes,
            // not when the handler is built.
            return new EventHandler((object sender, EventArgs e) =>
            {
                try
                {
                    List<T> o_list = listProc();
                    string label = "-";
                    int r_value;
                    // Text that does not parse as an integer, or a null list, leaves the label at
                    // "-".
                    if (o_list != null && int.TryParse(txtCtrl.Text, out r_value))
                    {
                        if (o_list.InRange(r_value))
                        {
                            // nameProc gets the parsed index only after the range check on the
                            // list from listProc; the callers' lambdas index BoneList directly.
                            label = nameProc(r_value);
                        }
                    }
                    // Written on every path, so the label is reset to "-" when the index no longer
                    // resolves.
                    lblCtrl.Text = label;
                }
                catch (Exception)
                {

                }
            });
        }
        

    }
}
