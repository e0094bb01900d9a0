using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmx;
using PmxLib;
using PmxEditor.ClassData;
using System.Windows;
using PmxEditor.Tool.ExtWin.WinFormControl;
using PmxEditor.Main;
using PmxEditor.Tool.ExtWin;

using WinFormTools = PmxEditor.Tool.ExtWin.WinFormControl.WinFormTools;
using PmxEditor.Tool;
using AppConfigNS;

using Debug = System.Diagnostics.Debug;
using PmxEditor.Tool.GenericList;

namespace PmxEditor
{
	/// <summary>
	/// 插件窗口类
	/// </summary>
	partial class PmxForm : Form, IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
	{
		/// <summary>
		/// Builds the two lookups used for multi-item edits. CtrlToEditTable gives each control one
		/// fixed item. CtrlToEditSelectTable gives some controls a function that picks the item
		/// when the edit happens, based on the current UI state. Each table uses Dictionary.Add, so
		/// registering the same control twice in one table throws ArgumentException here, at
		/// startup. Several controls may still map to the same item.
		/// </summary>
		private void InitializeMultiUpdate()
		{
			// コントロール／アイテム対応表の作成　ClassUpdate.cs
			CtrlToEditTable = new Dictionary<Control, PmxEditItem>();
			CtrlToEditTable.Add( cmbInfo_TextEnc, PmxEditItem.InfoTextEnc );
			CtrlToEditTable.Add( cmbInfo_UVA_Count, PmxEditItem.InfoUvACount );
			CtrlToEditTable.Add( txtInfo_ModelName, PmxEditItem.InfoNameJ );
			CtrlToEditTable.Add( txtInfo_Comment, PmxEditItem.InfoCommentJ );
			// 頂点タブ
			CtrlToEditTable.Add( lblVertex_Position, PmxEditItem.VtxPosition );
			CtrlToEditTable.Add( txtVertex_PosX, PmxEditItem.VtxPosition_X );
			CtrlToEditTable.Add( txtVertex_PosY, PmxEditItem.VtxPosition_Y );
			CtrlToEditTable.Add( txtVertex_PosZ, PmxEditItem.VtxPosition_Z );
			CtrlToEditTable.Add( lblVertex_Normal, PmxEditItem.VtxNormal );
			CtrlToEditTable.Add( txtVertex_NormalX, PmxEditItem.VtxNormal_X );
			CtrlToEditTable.Add( txtVertex_NormalY, PmxEditItem.VtxNormal_Y );
			CtrlToEditTable.Add( txtVertex_NormalZ, PmxEditItem.VtxNormal_Z );
			CtrlToEditTable.Add( txtVertex_EdgeScale, PmxEditItem.VtxEdgeScale );
			CtrlToEditTable.Add( lblVertex_UV, PmxEditItem.VtxUV );
			CtrlToEditTable.Add( txtVertex_UV_X, PmxEditItem.VtxUV_X );
			CtrlToEditTable.Add( txtVertex_UV_Y, PmxEditItem.VtxUV_Y );
			// The fixed entry is only a placeholder. The real item depends on the selected UVA
			// slot and comes from b_uva in the select table. The fixed table does not cover every
			// item a UVA control can reach (sets 1 to 3 and VtxUvaNum*).
			CtrlToEditTable.Add( cmbVertex_UVA, PmxEditItem.VtxUvaNone ); // ちょっとややこしい
			// These four controls register set 0 as their fixed item. At edit time, uva()
			// redirects them to the set chosen in cmbVertex_UVA.
			CtrlToEditTable.Add( txtVertex_UVA_X, PmxEditItem.VtxUvaX0 );
			CtrlToEditTable.Add( txtVertex_UVA_Y, PmxEditItem.VtxUvaY0 );
			CtrlToEditTable.Add( txtVertex_UVA_Z, PmxEditItem.VtxUvaZ0 );
			CtrlToEditTable.Add( txtVertex_UVA_W, PmxEditItem.VtxUvaW0 );
			CtrlToEditTable.Add( cmbVertex_Deform, PmxEditItem.VtxDeform );
			CtrlToEditTable.Add( txtVertex_WeightBone0, PmxEditItem.VtxBone0 );
			CtrlToEditTable.Add( txtVertex_Weight0, PmxEditItem.VtxWeight0 );
			CtrlToEditTable.Add( txtVertex_WeightBone1, PmxEditItem.VtxBone1 );
			CtrlToEditTable.Add( txtVertex_Weight1, PmxEditItem.VtxWeight1 );
			CtrlToEditTable.Add( txtVertex_WeightBone2, PmxEditItem.VtxBone2 );
			CtrlToEditTable.Add( txtVertex_Weight2, PmxEditItem.VtxWeight2 );
			CtrlToEditTable.Add( txtVertex_WeightBone3, PmxEditItem.VtxBone3 );
			CtrlToEditTable.Add( txtVertex_Weight3, PmxEditItem.VtxWeight3 );
			CtrlToEditTable.Add( txtVertex_SDEF_C_X, PmxEditItem.VtxSdefC_X );
			CtrlToEditTable.Add( txtVertex_SDEF_C_Y, PmxEditItem.VtxSdefC_Y );
			CtrlToEditTable.Add( txtVertex_SDEF_C_Z, PmxEditItem.VtxSdefC_Z );
			CtrlToEditTable.Add( txtVertex_SDEF_R0_X, PmxEditItem.VtxSdefR0_X );
			CtrlToEditTable.Add( txtVertex_SDEF_R0_Y, PmxEditItem.VtxSdefR0_Y );
			CtrlToEditTable.Add( txtVertex_SDEF_R0_Z, PmxEditItem.VtxSdefR0_Z );
			CtrlToEditTable.Add( txtVertex_SDEF_R1_X, PmxEditItem.VtxSdefR1_X );
			CtrlToEditTable.Add( txtVertex_SDEF_R1_Y, PmxEditItem.VtxSdefR1_Y );
			CtrlToEditTable.Add( txtVertex_SDEF_R1_Z, PmxEditItem.VtxSdefR1_Z );
			CtrlToEditTable.Add( lblVertex_SDEF_C0, PmxEditItem.VtxSdefC );
			CtrlToEditTable.Add( lblVertex_SDEF_R0, PmxEditItem.VtxSdefR0 );
			CtrlToEditTable.Add( lblVertex_SDEF_R1, PmxEditItem.VtxSdefR1 );

			// 面タブ
			CtrlToEditTable.Add( lblFace_Vertex, PmxEditItem.FaceVertex );
			CtrlToEditTable.Add( txtFace_V0, PmxEditItem.FaceV0 );
			CtrlToEditTable.Add( txtFace_V1, PmxEditItem.FaceV1 );
			CtrlToEditTable.Add( txtFace_V2, PmxEditItem.FaceV2 );

			// 材質タブ
			CtrlToEditTable.Add( txtMaterial_Name, PmxEditItem.MaterialNameJ );
			// The swatch and its label both map to MatDif, so clicking either one edits the whole
			// diffuse color. The R/G/B/A boxes below edit single channels.
			CtrlToEditTable.Add( pictMaterial_Dif, PmxEditItem.MatDif ); // ちょっとややこしい
			CtrlToEditTable.Add( lblMaterial_DifLabel, PmxEditItem.MatDif );
			CtrlToEditTable.Add( txtMaterial_Dif_R, PmxEditItem.MatDif_R );
			CtrlToEditTable.Add( txtMaterial_Dif_G, PmxEditItem.MatDif_G );
			CtrlToEditTable.Add( txtMaterial_Dif_B, PmxEditItem.MatDif_B );
			CtrlToEditTable.Add( txtMaterial_Dif_A, PmxEditItem.MatDif_A );
			CtrlToEditTable.Add( pictMaterial_Spe, PmxEditItem.MatSpe ); // ちょっとややこしい
			CtrlToEditTable.Add( lblMaterial_SpeLabel, PmxEditItem.MatSpe );
			CtrlToEditTable.Add( txtMaterial_Spe_R, PmxEditItem.MatSpe_R );
			CtrlToEditTable.Add( txtMaterial_Spe_G, PmxEditItem.MatSpe_G );
			CtrlToEditTable.Add( txtMaterial_Spe_B, PmxEditItem.MatSpe_B );
			CtrlToEditTable.Add( txtMaterial_Spe_Pw, PmxEditItem.MatSpePower );
			CtrlToEditTable.Add( pictMaterial_Amb, PmxEditItem.MatAmb ); // ちょっとややこしい
			// The ambient swatch and label share MatAmb in the same way as the diffuse pair.
			// Ambient has no alpha box.
			CtrlToEditTable.Add( lblMaterial_AmbLabel, PmxEditItem.MatAmb ); // ちょっとややこしい
			CtrlToEditTable.Add( txtMaterial_Amb_R, PmxEditItem.MatAmb_R );
			CtrlToEditTable.Add( txtMaterial_Amb_G, PmxEditItem.MatAmb_G );
			CtrlToEditTable.Add( txtMaterial_Amb_B, PmxEditItem.MatAmb_B );
			// A checkbox that links diffuse and ambient. It is registered like a model property so
			// it goes through the same multi-update path.
			CtrlToEditTable.Add( chkMaterial_SyncDiffAmb, PmxEditItem.MatSyncDifAmb );
			CtrlToEditTable.Add( chkMaterial_Flag_BothDraw, PmxEditItem.MatFlag_BothDraw );
			CtrlToEditTable.Add( chkMaterial_Flag_Shadow, PmxEditItem.MatFlag_Shadow );
			CtrlToEditTable.Add( chkMaterial_Flag_SelfMap, PmxEditItem.MatFlag_SelfMap );
			CtrlToEditTable.Add( chkMaterial_Flag_Self, PmxEditItem.MatFlag_Self );
			CtrlToEditTable.Add( chkMaterial_Flag_VertexColor, PmxEditItem.MatFlag_VertexColor );
			CtrlToEditTable.Add( cmbMaterial_Flag_ExDraw, PmxEditItem.MatFlag_ExDraw );
			CtrlToEditTable.Add( chkMaterial_Edge, PmxEditItem.MatFlag_Edge );
			CtrlToEditTable.Add( txtMaterial_EdgeSize, PmxEditItem.MatEdgeSize );
			CtrlToEditTable.Add( pictMaterial_EdgeCol, PmxEditItem.MatEdgeCol ); // ちょっとややこしい
			CtrlToEditTable.Add( txtMaterial_EdgeCol_R, PmxEditItem.MatEdgeCol_R );
			CtrlToEditTable.Add( txtMaterial_EdgeCol_G, PmxEditItem.MatEdgeCol_G );
			CtrlToEditTable.Add( txtMaterial_EdgeCol_B, PmxEditItem.MatEdgeCol_B );
			CtrlToEditTable.Add( txtMaterial_EdgeCol_A, PmxEditItem.MatEdgeCol_A );
			CtrlToEditTable.Add( txtMaterial_Tex, PmxEditItem.MatTex );
			CtrlToEditTable.Add( txtMaterial_Sph, PmxEditItem.MatSph );
			CtrlToEditTable.Add( cmbMaterial_SphMode, PmxEditItem.MatSphMode );
			CtrlToEditTable.Add( txtMaterial_Toon, PmxEditItem.MatToon );
			CtrlToEditTable.Add( txtMaterial_Memo, PmxEditItem.MatMemo );

			// ボーンタブ
			CtrlToEditTable.Add( txtBone_Name, PmxEditItem.BoneNameJ );
			CtrlToEditTable.Add( txtBone_Level, PmxEditItem.BoneLevel );
			CtrlToEditTable.Add( chkBone_AfterPhysics, PmxEditItem.BoneFlag_AfterPhy );
			CtrlToEditTable.Add( lblBone_Position, PmxEditItem.BonePosition );
			CtrlToEditTable.Add( txtBone_PosX, PmxEditItem.BonePosition_X );
			CtrlToEditTable.Add( txtBone_PosY, PmxEditItem.BonePosition_Y );
			CtrlToEditTable.Add( txtBone_PosZ, PmxEditItem.BonePosition_Z );
			CtrlToEditTable.Add( chkBone_Flag_Rot, PmxEditItem.BoneFlag_Rot );
			CtrlToEditTable.Add( chkBone_Flag_Trans, PmxEditItem.BoneFlag_Pos );
			CtrlToEditTable.Add( chkBone_Flag_IK, PmxEditItem.BoneFlag_IK );
			CtrlToEditTable.Add( chkBone_Flag_Visible, PmxEditItem.BoneFlag_Disp );
			CtrlToEditTable.Add( chkBone_Flag_Enable, PmxEditItem.BoneFlag_Operate );
			CtrlToEditTable.Add( txtBone_Parent, PmxEditItem.BoneParent );
			// Both radio buttons map to BoneFlag_ToBone. One flag holds the choice, so the
			// bone-index box and the offset boxes are two views of that one flag.
			CtrlToEditTable.Add( rdBone_ToBone, PmxEditItem.BoneFlag_ToBone );
			CtrlToEditTable.Add( txtBone_ToBone, PmxEditItem.BoneTypeBone );
			// Same item as rdBone_ToOffset above, on purpose. Only the radio's checked state tells
			// the two modes apart.
			CtrlToEditTable.Add( rdBone_ToOffset, PmxEditItem.BoneFlag_ToBone );
			CtrlToEditTable.Add( txtBone_ToOffsetX, PmxEditItem.BoneTypeOS_X );
			CtrlToEditTable.Add( txtBone_ToOffsetY, PmxEditItem.BoneTypeOS_Y );
			CtrlToEditTable.Add( txtBone_ToOffsetZ, PmxEditItem.BoneTypeOS_Z );
			CtrlToEditTable.Add( chkBone_AppendLocal, PmxEditItem.BoneFlag_ApLocal );
			CtrlToEditTable.Add( chkBone_AppendRot, PmxEditItem.BoneFlag_ApRot );
			CtrlToEditTable.Add( chkBone_AppendTrans, PmxEditItem.BoneFlag_ApPos );
			CtrlToEditTable.Add( txtBone_AppendRatio, PmxEditItem.BoneApRatio );
			CtrlToEditTable.Add( txtBone_AppendParent, PmxEditItem.BoneApParent );
			CtrlToEditTable.Add( chkBone_Axis, PmxEditItem.BoneFlag_Axis );
			CtrlToEditTable.Add( txtBone_AxisX, PmxEditItem.BoneAxis_X );
			CtrlToEditTable.Add( txtBone_AxisY, PmxEditItem.BoneAxis_Y );
			CtrlToEditTable.Add( txtBone_AxisZ, PmxEditItem.BoneAxis_Z );
			CtrlToEditTable.Add( chkBone_Local, PmxEditItem.BoneFlag_Local );
			CtrlToEditTable.Add( lblBone_LocalX, PmxEditItem.BoneLocalX );
			CtrlToEditTable.Add( txtBone_LocalX_X, PmxEditItem.BoneLocalX_X );
			CtrlToEditTable.Add( txtBone_LocalX_Y, PmxEditItem.BoneLocalX_Y );
			CtrlToEditTable.Add( txtBone_LocalX_Z, PmxEditItem.BoneLocalX_Z );
			CtrlToEditTable.Add( lblBone_LocalZ, PmxEditItem.BoneLocalZ );
			CtrlToEditTable.Add( txtBone_LocalZ_X, PmxEditItem.BoneLocalZ_X );
			CtrlToEditTable.Add( txtBone_LocalZ_Y, PmxEditItem.BoneLocalZ_Y );
			CtrlToEditTable.Add( txtBone_LocalZ_Z, PmxEditItem.BoneLocalZ_Z );
			CtrlToEditTable.Add( chkBone_ExtKey, PmxEditItem.BoneFlag_ExtKey );
			CtrlToEditTable.Add( txtBone_ExtKey, PmxEditItem.BoneExtKey );

			// IKタブ
			CtrlToEditTable.Add( txtIK_Target, PmxEditItem.IKTarget );
			CtrlToEditTable.Add( txtIK_Loop, PmxEditItem.IKLoop );
			CtrlToEditTable.Add( txtIK_LimitOnce, PmxEditItem.IKOnceAngle );
			CtrlToEditTable.Add( chkIK_Limit, PmxEditItem.IKLinkIsLimit );
			CtrlToEditTable.Add( txtIK_Limit_XL, PmxEditItem.IKLinkAngleXL );
			CtrlToEditTable.Add( txtIK_Limit_XH, PmxEditItem.IKLinkAngleXH );
			CtrlToEditTable.Add( txtIK_Limit_YL, PmxEditItem.IKLinkAngleYL );
			CtrlToEditTable.Add( txtIK_Limit_YH, PmxEditItem.IKLinkAngleYH );
			CtrlToEditTable.Add( txtIK_Limit_ZL, PmxEditItem.IKLinkAngleZL );
			CtrlToEditTable.Add( txtIK_Limit_ZH, PmxEditItem.IKLinkAngleZH );
			CtrlToEditTable.Add( lblIK_LimitX, PmxEditItem.IKLinkAngleX );
			CtrlToEditTable.Add( lblIK_LimitY, PmxEditItem.IKLinkAngleY );
			CtrlToEditTable.Add( lblIK_LimitZ, PmxEditItem.IKLinkAngleZ );

			// モーフタブ
			CtrlToEditTable.Add( txtMorph_Name, PmxEditItem.MorphNameJ );
			CtrlToEditTable.Add( cmbMorph_Panel, PmxEditItem.MorphPanel );
			CtrlToEditTable.Add( txtMorph_Index, PmxEditItem.MorphDataIndex );
			// The fixed items on the morph T/R rows assume one morph kind. For the T row, getMT in
			// the select table swaps in vertex, UV or bone items to match the selected morph's
			// type.
			CtrlToEditTable.Add( lblMorph_T, PmxEditItem.MorphDataVtxP );
			CtrlToEditTable.Add( txtMorph_TX, PmxEditItem.MorphDataVtxP_X );
			CtrlToEditTable.Add( txtMorph_TY, PmxEditItem.MorphDataVtxP_Y );
			CtrlToEditTable.Add( txtMorph_TZ, PmxEditItem.MorphDataVtxP_Z );
			// The W box has no vertex-morph item, so its fixed entry is the UV W item. getMT
			// returns 0 for W on vertex, bone and impulse morphs.
			CtrlToEditTable.Add( txtMorph_TW, PmxEditItem.MorphDataUV_W );
			CtrlToEditTable.Add( lblMorph_R, PmxEditItem.MorphDataBone );
			CtrlToEditTable.Add( txtMorph_RX, PmxEditItem.MorphDataR_X );
			CtrlToEditTable.Add( txtMorph_RY, PmxEditItem.MorphDataR_Y );
			CtrlToEditTable.Add( txtMorph_RZ, PmxEditItem.MorphDataR_Z );
			// The ratio box is registered as the impulse item.
			CtrlToEditTable.Add( txtMorph_Ratio, PmxEditItem.MorphDataImpulse );
			// A button registered as the first field of a material-morph edit. The items it really
			// changes are decided by the code that handles the button.
			CtrlToEditTable.Add( btnMorph_EditMaterial, PmxEditItem.MorphDataMatDif_R );
			CtrlToEditTable.Add( chkMorph_Local, PmxEditItem.MorphDataImpulseLocal );

			// ノードタブ
			CtrlToEditTable.Add( txtNode_Name, PmxEditItem.NodeNameJ );

			// 剛体タブ
			CtrlToEditTable.Add( txtBody_Name, PmxEditItem.BodyNameJ );
			CtrlToEditTable.Add( cmbBody_Bone, PmxEditItem.BodyBone );
			// The three radio buttons share BodyBoneMode. Each one sets one value of that mode.
			CtrlToEditTable.Add( rdBody1_Bone, PmxEditItem.BodyBoneMode );
			CtrlToEditTable.Add( rdBody1_Calc, PmxEditItem.BodyBoneMode );
			CtrlToEditTable.Add( rdBody1_CalcWithBone, PmxEditItem.BodyBoneMode );
			// The three shape radios share BodyShape in the same way.
			CtrlToEditTable.Add( rdBody2_Sphere, PmxEditItem.BodyShape );
			CtrlToEditTable.Add( rdBody2_Box, PmxEditItem.BodyShape );
			CtrlToEditTable.Add( rdBody2_Capsule, PmxEditItem.BodyShape );
			CtrlToEditTable.Add( cmbBody_Group, PmxEditItem.BodyGroupId );
			CtrlToEditTable.Add( chkBody_PassGroup1, PmxEditItem.BodyChkIgnoreGroup1 );
			CtrlToEditTable.Add( chkBody_PassGroup2, PmxEditItem.BodyChkIgnoreGroup2 );
			CtrlToEditTable.Add( chkBody_PassGroup3, PmxEditItem.BodyChkIgnoreGroup3 );
			CtrlToEditTable.Add( chkBody_PassGroup4, PmxEditItem.BodyChkIgnoreGroup4 );
			CtrlToEditTable.Add( chkBody_PassGroup5, PmxEditItem.BodyChkIgnoreGroup5 );
			CtrlToEditTable.Add( chkBody_PassGroup6, PmxEditItem.BodyChkIgnoreGroup6 );
			CtrlToEditTable.Add( chkBody_PassGroup7, PmxEditItem.BodyChkIgnoreGroup7 );
			CtrlToEditTable.Add( chkBody_PassGroup8, PmxEditItem.BodyChkIgnoreGroup8 );
			CtrlToEditTable.Add( chkBody_PassGroup9, PmxEditItem.BodyChkIgnoreGroup9 );
			CtrlToEditTable.Add( chkBody_PassGroup10, PmxEditItem.BodyChkIgnoreGroup10 );
			CtrlToEditTable.Add( chkBody_PassGroup11, PmxEditItem.BodyChkIgnoreGroup11 );
			CtrlToEditTable.Add( chkBody_PassGroup12, PmxEditItem.BodyChkIgnoreGroup12 );
			CtrlToEditTable.Add( chkBody_PassGroup13, PmxEditItem.BodyChkIgnoreGroup13 );
			CtrlToEditTable.Add( chkBody_PassGroup14, PmxEditItem.BodyChkIgnoreGroup14 );
			CtrlToEditTable.Add( chkBody_PassGroup15, PmxEditItem.BodyChkIgnoreGroup15 );
			CtrlToEditTable.Add( chkBody_PassGroup16, PmxEditItem.BodyChkIgnoreGroup16 );
			CtrlToEditTable.Add( lblBody_SizeName1, PmxEditItem.BodySize );
			CtrlToEditTable.Add( txtBody_Size1, PmxEditItem.BodySize_X );
			CtrlToEditTable.Add( txtBody_Size2, PmxEditItem.BodySize_Y );
			CtrlToEditTable.Add( txtBody_Size3, PmxEditItem.BodySize_Z );
			CtrlToEditTable.Add( lblBody_Position, PmxEditItem.BodyPosition );
			CtrlToEditTable.Add( txtBody_PosX, PmxEditItem.BodyPosition_X );
			CtrlToEditTable.Add( txtBody_PosY, PmxEditItem.BodyPosition_Y );
			CtrlToEditTable.Add( txtBody_PosZ, PmxEditItem.BodyPosition_Z );
			CtrlToEditTable.Add( lblBody_Rotation, PmxEditItem.BodyRotation );
			CtrlToEditTable.Add( txtBody_RotX, PmxEditItem.BodyRotation_X );
			CtrlToEditTable.Add( txtBody_RotY, PmxEditItem.BodyRotation_Y );
			CtrlToEditTable.Add( txtBody_RotZ, PmxEditItem.BodyRotation_Z );
			CtrlToEditTable.Add( txtBody_Mass, PmxEditItem.BodyMass );
			CtrlToEditTable.Add( txtBody_PositionDamping, PmxEditItem.BodyPosDamping );
			CtrlToEditTable.Add( txtBody_RotationDamping, PmxEditItem.BodyRotDamping );
			CtrlToEditTable.Add( txtBody_Restitution, PmxEditItem.BodyRestitution );
			CtrlToEditTable.Add( txtBody_Friction, PmxEditItem.BodyFriction );

			// ジョイントタブ
			CtrlToEditTable.Add( txtJoint_Name, PmxEditItem.JointNameJ );
			CtrlToEditTable.Add( cmbJoint_Mode, PmxEditItem.JointMode );
			CtrlToEditTable.Add( cmbJoint_BodyA, PmxEditItem.JointBodyA );
			CtrlToEditTable.Add( cmbJoint_BodyB, PmxEditItem.JointBodyB );
			CtrlToEditTable.Add( lblJoint_Position, PmxEditItem.JointPosition );
			CtrlToEditTable.Add( txtJoint_PosX, PmxEditItem.JointPosition_X );
			CtrlToEditTable.Add( txtJoint_PosY, PmxEditItem.JointPosition_Y );
			CtrlToEditTable.Add( txtJoint_PosZ, PmxEditItem.JointPosition_Z );
			CtrlToEditTable.Add( lblJoint_Rotation, PmxEditItem.JointAngle );
			CtrlToEditTable.Add( txtJoint_RotX, PmxEditItem.JointAngle_X );
			CtrlToEditTable.Add( txtJoint_RotY, PmxEditItem.JointAngle_Y );
			CtrlToEditTable.Add( txtJoint_RotZ, PmxEditItem.JointAngle_Z );
			CtrlToEditTable.Add( txtJoint_Limit_MovX_L, PmxEditItem.JointLowMov_X );
			CtrlToEditTable.Add( txtJoint_Limit_MovX_H, PmxEditItem.JointHighMov_X );
			CtrlToEditTable.Add( txtJoint_Limit_MovY_L, PmxEditItem.JointLowMov_Y );
			CtrlToEditTable.Add( txtJoint_Limit_MovY_H, PmxEditItem.JointHighMov_Y );
			CtrlToEditTable.Add( txtJoint_Limit_MovZ_L, PmxEditItem.JointLowMov_Z );
			CtrlToEditTable.Add( txtJoint_Limit_MovZ_H, PmxEditItem.JointHighMov_Z );
			CtrlToEditTable.Add( lblJoint_Limit_MovX, PmxEditItem.JointMoveLimitX );
			CtrlToEditTable.Add( lblJoint_Limit_MovY, PmxEditItem.JointMoveLimitY );
			CtrlToEditTable.Add( lblJoint_Limit_MovZ, PmxEditItem.JointMoveLimitZ );
			CtrlToEditTable.Add( txtJoint_Limit_RotX_L, PmxEditItem.JointLowRot_X );
			CtrlToEditTable.Add( txtJoint_Limit_RotX_H, PmxEditItem.JointHighRot_X );
			CtrlToEditTable.Add( txtJoint_Limit_RotY_L, PmxEditItem.JointLowRot_Y );
			CtrlToEditTable.Add( txtJoint_Limit_RotY_H, PmxEditItem.JointHighRot_Y );
			CtrlToEditTable.Add( txtJoint_Limit_RotZ_L, PmxEditItem.JointLowRot_Z );
			CtrlToEditTable.Add( txtJoint_Limit_RotZ_H, PmxEditItem.JointHighRot_Z );
			CtrlToEditTable.Add( lblJoint_Limit_RotX, PmxEditItem.JointRotLimitX );
			CtrlToEditTable.Add( lblJoint_Limit_RotY, PmxEditItem.JointRotLimitY );
			CtrlToEditTable.Add( lblJoint_Limit_RotZ, PmxEditItem.JointRotLimitZ );
			CtrlToEditTable.Add( lblJoint_SpCf_Mov, PmxEditItem.JointSpCfMov );
			CtrlToEditTable.Add( txtJoint_Cf_MovX, PmxEditItem.JointSpCfMov_X );
			CtrlToEditTable.Add( txtJoint_Cf_MovY, PmxEditItem.JointSpCfMov_Y );
			CtrlToEditTable.Add( txtJoint_Cf_MovZ, PmxEditItem.JointSpCfMov_Z );
			CtrlToEditTable.Add( lblJoint_SpCf_Rot, PmxEditItem.JointSpCfRot );
			CtrlToEditTable.Add( txtJoint_Cf_RotX, PmxEditItem.JointSpCfRot_X );
			CtrlToEditTable.Add( txtJoint_Cf_RotY, PmxEditItem.JointSpCfRot_Y );
			CtrlToEditTable.Add( txtJoint_Cf_RotZ, PmxEditItem.JointSpCfRot_Z );

			// ソフトボディタブ
			CtrlToEditTable.Add( txtSoftBody_Name, PmxEditItem.SoftBodyNameJ );
			CtrlToEditTable.Add( cmbSoftBody_Shape, PmxEditItem.SoftBodyShape );
			CtrlToEditTable.Add( cmbSoftBody_Material, PmxEditItem.SoftBodyMaterial );
			CtrlToEditTable.Add( txtSoftBody_Mass, PmxEditItem.SoftBodyMass );
			CtrlToEditTable.Add( txtSoftBody_Margin, PmxEditItem.SoftBodyMargin );
			CtrlToEditTable.Add( cmbSoftBody_Group, PmxEditItem.SoftBodyGroupId );
			CtrlToEditTable.Add( chkSoftBody_PassGroup1, PmxEditItem.SoftBodyChkIgnoreGroup1 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup2, PmxEditItem.SoftBodyChkIgnoreGroup2 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup3, PmxEditItem.SoftBodyChkIgnoreGroup3 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup4, PmxEditItem.SoftBodyChkIgnoreGroup4 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup5, PmxEditItem.SoftBodyChkIgnoreGroup5 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup6, PmxEditItem.SoftBodyChkIgnoreGroup6 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup7, PmxEditItem.SoftBodyChkIgnoreGroup7 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup8, PmxEditItem.SoftBodyChkIgnoreGroup8 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup9, PmxEditItem.SoftBodyChkIgnoreGroup9 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup10, PmxEditItem.SoftBodyChkIgnoreGroup10 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup11, PmxEditItem.SoftBodyChkIgnoreGroup11 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup12, PmxEditItem.SoftBodyChkIgnoreGroup12 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup13, PmxEditItem.SoftBodyChkIgnoreGroup13 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup14, PmxEditItem.SoftBodyChkIgnoreGroup14 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup15, PmxEditItem.SoftBodyChkIgnoreGroup15 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup16, PmxEditItem.SoftBodyChkIgnoreGroup16 );
			// The soft-body config controls live on the sbConfig child object. They go into the
			// same table, so multi-select edits treat them like controls on the form itself.
			CtrlToEditTable.Add( sbConfig.chkSoftBody_GenerateBendingLinks, PmxEditItem.SoftBodyConfigGenerateBendingLinks );
			CtrlToEditTable.Add( sbConfig.chkSoftBody_GenerateClusters, PmxEditItem.SoftBodyConfigGenerateClusters );
			CtrlToEditTable.Add( sbConfig.chkSoftBody_RandomizeConstraints, PmxEditItem.SoftBodyConfigRandomizeConstraints );
			CtrlToEditTable.Add( sbConfig.txtSoftBody_BendingLinkDistance, PmxEditItem.SoftBodyConfigBendingLinkDist );
			CtrlToEditTable.Add( sbConfig.txtSoftBody_ClusterCount, PmxEditItem.SoftBodyConfigClusterCount );
			CtrlToEditTable.Add( sbConfig.cmbAeroModel, PmxEditItem.SoftBodyConfigAeroModel );
			CtrlToEditTable.Add( sbConfig.psCtrl_VCF, PmxEditItem.SoftBodyConfigPSCtrlVCF );
			CtrlToEditTable.Add( sbConfig.psCtrl_DP, PmxEditItem.SoftBodyConfigPSCtrlDP );
			CtrlToEditTable.Add( sbConfig.psCtrl_DG, PmxEditItem.SoftBodyConfigPSCtrlDG );
			CtrlToEditTable.Add( sbConfig.psCtrl_LF, PmxEditItem.SoftBodyConfigPSCtrlLF );
			CtrlToEditTable.Add( sbConfig.psCtrl_PR, PmxEditItem.SoftBodyConfigPSCtrlPR );
			CtrlToEditTable.Add( sbConfig.psCtrl_VC, PmxEditItem.SoftBodyConfigPSCtrlVC );
			CtrlToEditTable.Add( sbConfig.psCtrl_DF, PmxEditItem.SoftBodyConfigPSCtrlDF );
			CtrlToEditTable.Add( sbConfig.psCtrl_MT, PmxEditItem.SoftBodyConfigPSCtrlMT );
			CtrlToEditTable.Add( sbConfig.psCtrl_CHR, PmxEditItem.SoftBodyConfigPSCtrlCHR );
			CtrlToEditTable.Add( sbConfig.psCtrl_KHR, PmxEditItem.SoftBodyConfigPSCtrlKHR );
			CtrlToEditTable.Add( sbConfig.psCtrl_SHR, PmxEditItem.SoftBodyConfigPSCtrlSHR );
			CtrlToEditTable.Add( sbConfig.psCtrl_AHR, PmxEditItem.SoftBodyConfigPSCtrlAHR );
			CtrlToEditTable.Add( sbConfig.psCtrl_SRHR_CL, PmxEditItem.SoftBodyConfigPSCtrlSRHR );
			CtrlToEditTable.Add( sbConfig.psCtrl_SKHR_CL, PmxEditItem.SoftBodyConfigPSCtrlSKHR );
			CtrlToEditTable.Add( sbConfig.psCtrl_SSHR_CL, PmxEditItem.SoftBodyConfigPSCtrlSSHR );
			CtrlToEditTable.Add( sbConfig.psCtrl_SR_SPLT_CL, PmxEditItem.SoftBodyConfigPSCtrlSR );
			CtrlToEditTable.Add( sbConfig.psCtrl_SK_SPLT_CL, PmxEditItem.SoftBodyConfigPSCtrlSK );
			CtrlToEditTable.Add( sbConfig.psCtrl_SS_SPLT_CL, PmxEditItem.SoftBodyConfigPSCtrlSS );
			CtrlToEditTable.Add( sbConfig.psCtrl_V_IT, PmxEditItem.SoftBodyConfigPSCtrlVIT );
			CtrlToEditTable.Add( sbConfig.psCtrl_P_IT, PmxEditItem.SoftBodyConfigPSCtrlPIT );
			CtrlToEditTable.Add( sbConfig.psCtrl_D_IT, PmxEditItem.SoftBodyConfigPSCtrlDIT );
			CtrlToEditTable.Add( sbConfig.psCtrl_C_IT, PmxEditItem.SoftBodyConfigPSCtrlCIT );
			CtrlToEditTable.Add( sbConfig.psCtrl_LST, PmxEditItem.SoftBodyConfigPSCtrlLST );
			CtrlToEditTable.Add( sbConfig.psCtrl_AST, PmxEditItem.SoftBodyConfigPSCtrlAST );
			CtrlToEditTable.Add( sbConfig.psCtrl_VST, PmxEditItem.SoftBodyConfigPSCtrlVST );



			// ※特殊なコントロールでアイテムが一部の場合がある
			// コントロール／アイテム対応表(選択式)の作成　ClassUpdate.cs
			// 厳密にはコントロールをマップしてるんじゃなくて、イベントの発生源をアイテムにマップしているのだ
			CtrlToEditSelectTable = new Dictionary<Control, Func<PmxEditItem>>();
					// The name box edits the Japanese or the English field, depending on the state
					// of the jeModelInfo toggle when the event fires.
					CtrlToEditSelectTable.Add( txtInfo_ModelName, () =>
					{
						return jeModelInfo.IsJP ? PmxEditItem.InfoNameJ : PmxEditItem.InfoNameE;
					} );
					CtrlToEditSelectTable.Add( txtInfo_Comment, () =>
					{
						return jeModelInfo.IsJP ? PmxEditItem.InfoCommentJ : PmxEditItem.InfoCommentE;
					} );


					// Maps a component index n (0=X .. 3=W) to the item for the UVA set selected
					// in cmbVertex_UVA. The set is read at call time, not when the table is built.
					Func<int,PmxEditItem> uva = ( n ) =>
					{
						int c = cmbVertex_UVA.SelectedIndex;
						// Any index outside 0..3 falls back to set 0, including SelectedIndex -1
						// when nothing is chosen. The lookup therefore never goes outside the 4x4
						// table.
						if ( !CP.InRange( 0, 3, c ) ) c = 0;
						// Any n outside 0..3 falls back to the X component.
						if ( !CP.InRange( 0, 3, n ) ) n = 0;

						// Rows are UVA sets 0..3 and columns are X, Y, Z, W. For example, set 2
						// with component 1 gives VtxUvaY2.
						PmxEditItem[,] list = new PmxEditItem[4, 4]
						{
							{ PmxEditItem.VtxUvaX0,PmxEditItem.VtxUvaY0,PmxEditItem.VtxUvaZ0, PmxEditItem.VtxUvaW0 },
							{ PmxEditItem.VtxUvaX1,PmxEditItem.VtxUvaY1,PmxEditItem.VtxUvaZ1, PmxEditItem.VtxUvaW1 },
							{ PmxEditItem.VtxUvaX2,PmxEditItem.VtxUvaY2,PmxEditItem.VtxUvaZ2, PmxEditItem.VtxUvaW2 },
							{ PmxEditItem.VtxUvaX3,PmxEditItem.VtxUvaY3,PmxEditItem.VtxUvaZ3, PmxEditItem.VtxUvaW3 },
						};
						// The array is rebuilt on every call. Both indices have already been
						// limited to 0..3.
						return list[ c, n ];
					};
					// Item for the UVA-set combo itself. Index 0 maps to VtxUvaNum1 and index 3 to
					// VtxUvaNum4.
					Func<PmxEditItem> b_uva = () =>
					{
						int c = cmbVertex_UVA.SelectedIndex;
						// With no valid selection it returns the enum's zero value, not any of the
						// VtxUvaNum items. Callers must handle that value.
						if ( !CP.InRange( 0, 3, c ) ) return 0;
						PmxEditItem[] list = new PmxEditItem[] { 
							PmxEditItem.VtxUvaNum1, PmxEditItem.VtxUvaNum2, PmxEditItem.VtxUvaNum3, PmxEditItem.VtxUvaNum4
						};
						return list[ c ];
					};

					// This dynamic entry takes the place of the fixed VtxUvaNone placeholder for
					// the combo.
					CtrlToEditSelectTable.Add( cmbVertex_UVA, b_uva );
					// Each box passes a fixed component index, and the set comes from the combo at
					// call time.
					CtrlToEditSelectTable.Add( txtVertex_UVA_X, () => { return uva( 0 ); } );
					CtrlToEditSelectTable.Add( txtVertex_UVA_Y, () => { return uva( 1 ); } );
					CtrlToEditSelectTable.Add( txtVertex_UVA_Z, () => { return uva( 2 ); } );
					CtrlToEditSelectTable.Add( txtVertex_UVA_W, () => { return uva( 3 ); } );
					CtrlToEditSelectTable.Add( txtMaterial_Name, () =>
					{
						return jeMaterialName.IsJP ? PmxEditItem.MaterialNameJ : PmxEditItem.MaterialNameE;
					} );
					CtrlToEditSelectTable.Add( txtBone_Name, () =>
					{
						return jeBoneName.IsJP ? PmxEditItem.BoneNameJ : PmxEditItem.BoneNameE;
					} );
					CtrlToEditSelectTable.Add( txtMorph_Name, () =>
					{
						return jeMorphName.IsJP ? PmxEditItem.MorphNameJ : PmxEditItem.MorphNameE;
					} );
					// Gets the morph selected in lstMorph, or null when there are no morphs or the
					// list index is out of range (including -1).
					Func<PmxMorph> curMorph = () =>
					{
						// Checking for an empty list first means that with no morphs the function
						// returns null before the selected index is read.
						if ( m_pmx.MorphList.Count <= 0 ) return null;
						int n = lstMorph.SelectedIndex;
						if ( !CP.InRange( m_pmx.MorphList, n ) ) return null;
						return m_pmx.MorphList[ n ];
					};
					// Maps a T-row component index to the item that matches the selected morph's
					// type. If there is no morph, the index is outside 0..3, or the type is none
					// of vertex/UV/bone/impulse, it returns the enum's zero value.
					Func<int, PmxEditItem> getMT = ( n ) =>
					{
						PmxMorph m = curMorph();
						if ( m == null ) return 0;
						if ( !CP.InRange( 0, 3, n ) ) return 0;
						// Vertex and bone morphs have no fourth component, so their W slot holds
						// the zero value. For example, W on a vertex morph returns 0 and W on a UV
						// morph returns MorphDataUV_W.
						PmxEditItem[] mv = new PmxEditItem[] { PmxEditItem.MorphDataVtxP_X, PmxEditItem.MorphDataVtxP_Y, PmxEditItem.MorphDataVtxP_Z, 0 };
						PmxEditItem[] muv = new PmxEditItem[] { PmxEditItem.MorphDataUV_X, PmxEditItem.MorphDataUV_Y, PmxEditItem.MorphDataUV_Z, PmxEditItem.MorphDataUV_W };
						PmxEditItem[] mr = new PmxEditItem[] { PmxEditItem.MorphDataB_X, PmxEditItem.MorphDataB_Y, PmxEditItem.MorphDataB_Z, 0 };
						// The type checks run in order, and the first match decides the row.
						if ( m.IsVertex ) return mv[ n ];
						else if ( m.IsUV ) return muv[ n ];
						else if ( m.IsBone || m.IsImpulse ) return mr[ n ];
						return 0;
					};
					// These entries take precedence over the fixed MorphDataVtxP_* / MorphDataUV_W
					// items for the same boxes.
					CtrlToEditSelectTable.Add( txtMorph_TX, () => { return getMT( 0 ); } );
					CtrlToEditSelectTable.Add( txtMorph_TY, () => { return getMT( 1 ); } );
					CtrlToEditSelectTable.Add( txtMorph_TZ, () => { return getMT( 2 ); } );
					CtrlToEditSelectTable.Add( txtMorph_TW, () => { return getMT( 3 ); } );
					CtrlToEditSelectTable.Add( txtNode_Name, () =>
					{
						return jeNodeName.IsJP ? PmxEditItem.NodeNameJ : PmxEditItem.NodeNameE;
					} );
					CtrlToEditSelectTable.Add( txtBody_Name, () =>
					{
						return jeBodyName.IsJP ? PmxEditItem.BodyNameJ : PmxEditItem.BodyNameE;
					} );
					CtrlToEditSelectTable.Add( txtJoint_Name, () =>
					{
						return jeJointName.IsJP ? PmxEditItem.JointNameJ : PmxEditItem.JointNameE;
					} );
					// The remaining name boxes follow the same JP/EN pattern, each with its own
					// toggle.
					CtrlToEditSelectTable.Add( txtSoftBody_Name, () =>
					{
						return jeSoftBodyName.IsJP ? PmxEditItem.SoftBodyNameJ : PmxEditItem.SoftBodyNameE;
					} );
		}
	}
}
