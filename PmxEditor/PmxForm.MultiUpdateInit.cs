/*
 * Builds the two tables the form uses to turn an edit control into the PMX item it edits.
 * CtrlToEditTable maps each control to one fixed PmxEditItem. The entries are grouped by editor
 * tab: header and model info, vertex, face, material, bone, IK, morph, node, rigid body, joint and
 * soft body, including controls owned by sbConfig. CtrlToEditSelectTable maps eighteen of those
 * same controls to delegates that choose the item when invoked. The choice comes from a
 * name-language toggle, the selected UVA set or the kind of the selected morph. Each call replaces
 * both dictionaries, and the delegates read form state only when they are invoked, not while the
 * tables are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmx;
using PmxLib;
using System.Windows;


using Debug = System.Diagnostics.Debug;

namespace PmxEditor
{
	/// <summary>
	/// 插件窗口类
	/// </summary>
	partial class PmxForm : Form, IPXPmxConnector, PEPlugin.Pmd.IPEPmdConnector, PEPlugin.Form.IPEFormConnector
	{
		/// <summary>
		/// Run this only after the designer controls and sbConfig exist. Dictionary.Add throws
		/// ArgumentNullException for a null key, and reading a member of a null sbConfig throws
		/// NullReferenceException. Calling it a second time discards both earlier tables and builds
		/// new ones.
		/// </summary>
		private void InitializeMultiUpdate()
		{
			// コントロール／アイテム対応表の作成　ClassUpdate.cs
			CtrlToEditTable = new Dictionary<Control, PmxEditItem>();
			// Dictionary.Add throws ArgumentException on a repeated key, so each control can
			// appear only once in this table. A second Add of the same control stops
			// initialization and leaves the table only partly filled.
			CtrlToEditTable.Add( cmbInfo_TextEnc, PmxEditItem.Header_Enc );
			CtrlToEditTable.Add( cmbInfo_UVA_Count, PmxEditItem.Header_UVACount );
			// This box is also keyed in CtrlToEditSelectTable, whose delegate switches between
			// ModelInfo_Name and ModelInfo_NameE. The entry here names only ModelInfo_Name.
			CtrlToEditTable.Add( txtInfo_ModelName, PmxEditItem.ModelInfo_Name );
			// Like the name box, the comment box has a second, switching entry further down that
			// can give ModelInfo_CommentE.
			CtrlToEditTable.Add( txtInfo_Comment, PmxEditItem.ModelInfo_Comment );
			// 頂点タブ
			CtrlToEditTable.Add( lblVertex_Position, PmxEditItem.Vertex_Position );
			CtrlToEditTable.Add( txtVertex_PosX, PmxEditItem.Vertex_Position_X );
			CtrlToEditTable.Add( txtVertex_PosY, PmxEditItem.Vertex_Position_Y );
			CtrlToEditTable.Add( txtVertex_PosZ, PmxEditItem.Vertex_Position_Z );
			CtrlToEditTable.Add( lblVertex_Normal, PmxEditItem.Vertex_Normal );
			CtrlToEditTable.Add( txtVertex_NormalX, PmxEditItem.Vertex_Normal_X );
			CtrlToEditTable.Add( txtVertex_NormalY, PmxEditItem.Vertex_Normal_Y );
			CtrlToEditTable.Add( txtVertex_NormalZ, PmxEditItem.Vertex_Normal_Z );
			// The edge scale has a single box and no label entry, because it is a scalar item.
			CtrlToEditTable.Add( txtVertex_EdgeScale, PmxEditItem.Vertex_EdgeScale );
			CtrlToEditTable.Add( lblVertex_UV, PmxEditItem.Vertex_UV );
			CtrlToEditTable.Add( txtVertex_UV_X, PmxEditItem.Vertex_UV_X );
			CtrlToEditTable.Add( txtVertex_UV_Y, PmxEditItem.Vertex_UV_Y );
			// The fixed entry is only a placeholder. The real item depends on the selected UVA
			// slot and comes from b_uva in the select table. The fixed table does not cover every
			// item a UVA control can reach (sets 1 to 3 and Vertex_UVA1 to Vertex_UVA4).
			CtrlToEditTable.Add( cmbVertex_UVA, PmxEditItem.Vertex_UVA ); // ちょっとややこしい
			// Here the four UVA boxes are tied to the components of set 1 only. The uva delegate
			// in the select table picks the same component in whichever set cmbVertex_UVA shows.
			CtrlToEditTable.Add( txtVertex_UVA_X, PmxEditItem.Vertex_UVA1_X );
			CtrlToEditTable.Add( txtVertex_UVA_Y, PmxEditItem.Vertex_UVA1_Y );
			CtrlToEditTable.Add( txtVertex_UVA_Z, PmxEditItem.Vertex_UVA1_Z );
			CtrlToEditTable.Add( txtVertex_UVA_W, PmxEditItem.Vertex_UVA1_W );
			// The deform-type combo has its own item, separate from the weight slots below it.
			CtrlToEditTable.Add( cmbVertex_Deform, PmxEditItem.Vertex_DeformType );
			// The weight boxes pair up by slot: WeightBoneN holds the bone item and WeightN the
			// value item for slot N, with slots 0 to 3.
			CtrlToEditTable.Add( txtVertex_WeightBone0, PmxEditItem.Vertex_Weight0_Bone );
			CtrlToEditTable.Add( txtVertex_Weight0, PmxEditItem.Vertex_Weight0_Value );
			CtrlToEditTable.Add( txtVertex_WeightBone1, PmxEditItem.Vertex_Weight1_Bone );
			CtrlToEditTable.Add( txtVertex_Weight1, PmxEditItem.Vertex_Weight1_Value );
			CtrlToEditTable.Add( txtVertex_WeightBone2, PmxEditItem.Vertex_Weight2_Bone );
			CtrlToEditTable.Add( txtVertex_Weight2, PmxEditItem.Vertex_Weight2_Value );
			CtrlToEditTable.Add( txtVertex_WeightBone3, PmxEditItem.Vertex_Weight3_Bone );
			CtrlToEditTable.Add( txtVertex_Weight3, PmxEditItem.Vertex_Weight3_Value );
			// The SDEF C, R0 and R1 vectors each get three axis boxes here, and their labels
			// follow after the R1 boxes.
			CtrlToEditTable.Add( txtVertex_SDEF_C_X, PmxEditItem.Vertex_SDEF_C_X );
			CtrlToEditTable.Add( txtVertex_SDEF_C_Y, PmxEditItem.Vertex_SDEF_C_Y );
			CtrlToEditTable.Add( txtVertex_SDEF_C_Z, PmxEditItem.Vertex_SDEF_C_Z );
			CtrlToEditTable.Add( txtVertex_SDEF_R0_X, PmxEditItem.Vertex_SDEF_R0_X );
			CtrlToEditTable.Add( txtVertex_SDEF_R0_Y, PmxEditItem.Vertex_SDEF_R0_Y );
			CtrlToEditTable.Add( txtVertex_SDEF_R0_Z, PmxEditItem.Vertex_SDEF_R0_Z );
			CtrlToEditTable.Add( txtVertex_SDEF_R1_X, PmxEditItem.Vertex_SDEF_R1_X );
			CtrlToEditTable.Add( txtVertex_SDEF_R1_Y, PmxEditItem.Vertex_SDEF_R1_Y );
			CtrlToEditTable.Add( txtVertex_SDEF_R1_Z, PmxEditItem.Vertex_SDEF_R1_Z );
			// These labels are added after their boxes. Insertion order has no effect on
			// Dictionary lookups, so only the key and value pairing matters.
			CtrlToEditTable.Add( lblVertex_SDEF_C0, PmxEditItem.Vertex_SDEF_C );
			CtrlToEditTable.Add( lblVertex_SDEF_R0, PmxEditItem.Vertex_SDEF_R0 );
			CtrlToEditTable.Add( lblVertex_SDEF_R1, PmxEditItem.Vertex_SDEF_R1 );

			// 面タブ
			CtrlToEditTable.Add( lblFace_Vertex, PmxEditItem.Face );
			// The face tab maps one label to the whole face item and three boxes to the face's
			// vertex slots V0 to V2.
			CtrlToEditTable.Add( txtFace_V0, PmxEditItem.Face_V0 );
			CtrlToEditTable.Add( txtFace_V1, PmxEditItem.Face_V1 );
			CtrlToEditTable.Add( txtFace_V2, PmxEditItem.Face_V2 );

			// 材質タブ
			CtrlToEditTable.Add( txtMaterial_Name, PmxEditItem.Material_Name );
			// The color swatch and its label share Material_Diffuse, so values in this table are
			// not unique. Searching by item alone cannot recover one control. The specular and
			// ambient groups repeat the pattern, and the edge color has only its swatch.
			CtrlToEditTable.Add( pictMaterial_Dif, PmxEditItem.Material_Diffuse ); // ちょっとややこしい
			CtrlToEditTable.Add( lblMaterial_DifLabel, PmxEditItem.Material_Diffuse );
			CtrlToEditTable.Add( txtMaterial_Dif_R, PmxEditItem.Material_Diffuse_R );
			CtrlToEditTable.Add( txtMaterial_Dif_G, PmxEditItem.Material_Diffuse_G );
			CtrlToEditTable.Add( txtMaterial_Dif_B, PmxEditItem.Material_Diffuse_B );
			CtrlToEditTable.Add( txtMaterial_Dif_A, PmxEditItem.Material_Diffuse_A );
			CtrlToEditTable.Add( pictMaterial_Spe, PmxEditItem.Material_Specular ); // ちょっとややこしい
			CtrlToEditTable.Add( lblMaterial_SpeLabel, PmxEditItem.Material_Specular );
			CtrlToEditTable.Add( txtMaterial_Spe_R, PmxEditItem.Material_Specular_R );
			CtrlToEditTable.Add( txtMaterial_Spe_G, PmxEditItem.Material_Specular_G );
			CtrlToEditTable.Add( txtMaterial_Spe_B, PmxEditItem.Material_Specular_B );
			// The specular group has four boxes: R, G and B, plus the power value in the same
			// group.
			CtrlToEditTable.Add( txtMaterial_Spe_Pw, PmxEditItem.Material_Specular_Power );
			CtrlToEditTable.Add( pictMaterial_Amb, PmxEditItem.Material_Ambient ); // ちょっとややこしい
			CtrlToEditTable.Add( lblMaterial_AmbLabel, PmxEditItem.Material_Ambient ); // ちょっとややこしい
			CtrlToEditTable.Add( txtMaterial_Amb_R, PmxEditItem.Material_Ambient_R );
			CtrlToEditTable.Add( txtMaterial_Amb_G, PmxEditItem.Material_Ambient_G );
			CtrlToEditTable.Add( txtMaterial_Amb_B, PmxEditItem.Material_Ambient_B );
			// This checkbox maps to the combined Material_DiffuseAmbient item rather than to
			// either color on its own.
			CtrlToEditTable.Add( chkMaterial_SyncDiffAmb, PmxEditItem.Material_DiffuseAmbient );
			CtrlToEditTable.Add( chkMaterial_Flag_BothDraw, PmxEditItem.Material_Flags_DrawBoth );
			CtrlToEditTable.Add( chkMaterial_Flag_Shadow, PmxEditItem.Material_Flags_Shadow );
			CtrlToEditTable.Add( chkMaterial_Flag_SelfMap, PmxEditItem.Material_Flags_SelfShadowMap );
			CtrlToEditTable.Add( chkMaterial_Flag_Self, PmxEditItem.Material_Flags_SelfShadow );
			CtrlToEditTable.Add( chkMaterial_Flag_VertexColor, PmxEditItem.Material_Flags_VertexColor );
			// The extended draw flag is a combo box, unlike the neighbouring flags, which are
			// checkboxes.
			CtrlToEditTable.Add( cmbMaterial_Flag_ExDraw, PmxEditItem.Material_Flags_ExDraw );
			// The edge on/off checkbox uses a flag item, while the edge size and the edge color
			// channels each have items of their own.
			CtrlToEditTable.Add( chkMaterial_Edge, PmxEditItem.Material_Flags_Edge );
			CtrlToEditTable.Add( txtMaterial_EdgeSize, PmxEditItem.Material_EdgeSize );
			CtrlToEditTable.Add( pictMaterial_EdgeCol, PmxEditItem.Material_EdgeColor ); // ちょっとややこしい
			CtrlToEditTable.Add( txtMaterial_EdgeCol_R, PmxEditItem.Material_EdgeColor_R );
			CtrlToEditTable.Add( txtMaterial_EdgeCol_G, PmxEditItem.Material_EdgeColor_G );
			CtrlToEditTable.Add( txtMaterial_EdgeCol_B, PmxEditItem.Material_EdgeColor_B );
			CtrlToEditTable.Add( txtMaterial_EdgeCol_A, PmxEditItem.Material_EdgeColor_A );
			// Texture, sphere and toon are text boxes, and the sphere mode is a combo. Each has
			// its own item.
			CtrlToEditTable.Add( txtMaterial_Tex, PmxEditItem.Material_Tex );
			CtrlToEditTable.Add( txtMaterial_Sph, PmxEditItem.Material_Sphere );
			CtrlToEditTable.Add( cmbMaterial_SphMode, PmxEditItem.Material_SphereMode );
			CtrlToEditTable.Add( txtMaterial_Toon, PmxEditItem.Material_Toon );
			CtrlToEditTable.Add( txtMaterial_Memo, PmxEditItem.Material_Memo );

			// ボーンタブ
			CtrlToEditTable.Add( txtBone_Name, PmxEditItem.Bone_Name );
			// The bone level box and the after-physics checkbox are registered before the position
			// group.
			CtrlToEditTable.Add( txtBone_Level, PmxEditItem.Bone_Level );
			CtrlToEditTable.Add( chkBone_AfterPhysics, PmxEditItem.Bone_Flags_AfterPhysics );
			CtrlToEditTable.Add( lblBone_Position, PmxEditItem.Bone_Position );
			CtrlToEditTable.Add( txtBone_PosX, PmxEditItem.Bone_Position_X );
			CtrlToEditTable.Add( txtBone_PosY, PmxEditItem.Bone_Position_Y );
			CtrlToEditTable.Add( txtBone_PosZ, PmxEditItem.Bone_Position_Z );
			CtrlToEditTable.Add( chkBone_Flag_Rot, PmxEditItem.Bone_Flags_Rotation );
			CtrlToEditTable.Add( chkBone_Flag_Trans, PmxEditItem.Bone_Flags_Translation );
			CtrlToEditTable.Add( chkBone_Flag_IK, PmxEditItem.Bone_Flags_IK );
			CtrlToEditTable.Add( chkBone_Flag_Visible, PmxEditItem.Bone_Flags_Visible );
			CtrlToEditTable.Add( chkBone_Flag_Enable, PmxEditItem.Bone_Flags_Enable );
			CtrlToEditTable.Add( txtBone_Parent, PmxEditItem.Bone_Parent );
			// Both radio buttons, rdBone_ToBone and rdBone_ToOffset, map to Bone_Flags_ToBone, so
			// either button reports the same flag item. The target bone box and the three offset
			// boxes carry the values.
			CtrlToEditTable.Add( rdBone_ToBone, PmxEditItem.Bone_Flags_ToBone );
			CtrlToEditTable.Add( txtBone_ToBone, PmxEditItem.Bone_To_Bone );
			CtrlToEditTable.Add( rdBone_ToOffset, PmxEditItem.Bone_Flags_ToBone );
			CtrlToEditTable.Add( txtBone_ToOffsetX, PmxEditItem.Bone_To_Offset_X );
			CtrlToEditTable.Add( txtBone_ToOffsetY, PmxEditItem.Bone_To_Offset_Y );
			CtrlToEditTable.Add( txtBone_ToOffsetZ, PmxEditItem.Bone_To_Offset_Z );
			// The append flags for local, rotation and translation are separate checkbox items.
			// The ratio and the parent boxes follow them.
			CtrlToEditTable.Add( chkBone_AppendLocal, PmxEditItem.Bone_Flags_AppendLocal );
			CtrlToEditTable.Add( chkBone_AppendRot, PmxEditItem.Bone_Flags_AppendRotation );
			CtrlToEditTable.Add( chkBone_AppendTrans, PmxEditItem.Bone_Flags_AppendTranslation );
			CtrlToEditTable.Add( txtBone_AppendRatio, PmxEditItem.Bone_AppendRatio );
			CtrlToEditTable.Add( txtBone_AppendParent, PmxEditItem.Bone_AppendParent );
			// The fixed-axis checkbox is the flag item, and the next three boxes hold the axis
			// components.
			CtrlToEditTable.Add( chkBone_Axis, PmxEditItem.Bone_Flags_FixAxis );
			CtrlToEditTable.Add( txtBone_AxisX, PmxEditItem.Bone_Axis_X );
			CtrlToEditTable.Add( txtBone_AxisY, PmxEditItem.Bone_Axis_Y );
			CtrlToEditTable.Add( txtBone_AxisZ, PmxEditItem.Bone_Axis_Z );
			// The local-frame flag is followed by two vector groups, local X and local Z, each
			// with a label and three axis boxes.
			CtrlToEditTable.Add( chkBone_Local, PmxEditItem.Bone_Flags_LocalFrame );
			CtrlToEditTable.Add( lblBone_LocalX, PmxEditItem.Bone_LocalX );
			CtrlToEditTable.Add( txtBone_LocalX_X, PmxEditItem.Bone_LocalX_X );
			CtrlToEditTable.Add( txtBone_LocalX_Y, PmxEditItem.Bone_LocalX_Y );
			CtrlToEditTable.Add( txtBone_LocalX_Z, PmxEditItem.Bone_LocalX_Z );
			CtrlToEditTable.Add( lblBone_LocalZ, PmxEditItem.Bone_LocalZ );
			CtrlToEditTable.Add( txtBone_LocalZ_X, PmxEditItem.Bone_LocalZ_X );
			CtrlToEditTable.Add( txtBone_LocalZ_Y, PmxEditItem.Bone_LocalZ_Y );
			CtrlToEditTable.Add( txtBone_LocalZ_Z, PmxEditItem.Bone_LocalZ_Z );
			// The external-parent checkbox maps to a flag item and the text box to the key value.
			CtrlToEditTable.Add( chkBone_ExtKey, PmxEditItem.Bone_Flags_ExtParent );
			CtrlToEditTable.Add( txtBone_ExtKey, PmxEditItem.Bone_ExtKey );

			// IKタブ
			CtrlToEditTable.Add( txtIK_Target, PmxEditItem.IK_Target );
			CtrlToEditTable.Add( txtIK_Loop, PmxEditItem.IK_LoopCount );
			CtrlToEditTable.Add( txtIK_LimitOnce, PmxEditItem.IK_Angle );
			CtrlToEditTable.Add( chkIK_Limit, PmxEditItem.IKLink_IsLimit );
			// Angle limits come in low and high pairs per axis: L boxes map to IKLink_Low and H
			// boxes to IKLink_High.
			CtrlToEditTable.Add( txtIK_Limit_XL, PmxEditItem.IKLink_Low_X );
			CtrlToEditTable.Add( txtIK_Limit_XH, PmxEditItem.IKLink_High_X );
			CtrlToEditTable.Add( txtIK_Limit_YL, PmxEditItem.IKLink_Low_Y );
			CtrlToEditTable.Add( txtIK_Limit_YH, PmxEditItem.IKLink_High_Y );
			CtrlToEditTable.Add( txtIK_Limit_ZL, PmxEditItem.IKLink_Low_Z );
			CtrlToEditTable.Add( txtIK_Limit_ZH, PmxEditItem.IKLink_High_Z );
			// Each axis label maps to the item for the whole axis, not to a low or high bound.
			CtrlToEditTable.Add( lblIK_LimitX, PmxEditItem.IKLink_X );
			CtrlToEditTable.Add( lblIK_LimitY, PmxEditItem.IKLink_Y );
			CtrlToEditTable.Add( lblIK_LimitZ, PmxEditItem.IKLink_Z );

			// モーフタブ
			CtrlToEditTable.Add( txtMorph_Name, PmxEditItem.Morph_Name );
			// The panel is a combo, and the index box maps to the base morph index item.
			CtrlToEditTable.Add( cmbMorph_Panel, PmxEditItem.Morph_Panel );
			CtrlToEditTable.Add( txtMorph_Index, PmxEditItem.BaseMorph_BaseIndex );
			CtrlToEditTable.Add( lblMorph_T, PmxEditItem.VertexMorph_Offset );
			CtrlToEditTable.Add( txtMorph_TX, PmxEditItem.VertexMorph_Offset_X );
			CtrlToEditTable.Add( txtMorph_TY, PmxEditItem.VertexMorph_Offset_Y );
			CtrlToEditTable.Add( txtMorph_TZ, PmxEditItem.VertexMorph_Offset_Z );
			// TW is fixed to UVMorph_Offset_W, while TX to TZ are fixed to vertex-morph offsets.
			// The getMT delegate in the select table picks all four by morph kind.
			CtrlToEditTable.Add( txtMorph_TW, PmxEditItem.UVMorph_Offset_W );
			// The label maps to BoneMorph_Rotaion, and RX to RZ map to its axis components.
			CtrlToEditTable.Add( lblMorph_R, PmxEditItem.BoneMorph_Rotaion );
			CtrlToEditTable.Add( txtMorph_RX, PmxEditItem.BoneMorph_Rotaion_X );
			CtrlToEditTable.Add( txtMorph_RY, PmxEditItem.BoneMorph_Rotaion_Y );
			CtrlToEditTable.Add( txtMorph_RZ, PmxEditItem.BoneMorph_Rotaion_Z );
			// The ratio box is registered as the group-morph ratio item.
			CtrlToEditTable.Add( txtMorph_Ratio, PmxEditItem.GroupMorph_Ratio );
			// The material-edit button is registered against a single component item,
			// MaterialMorph_Diffuse_R.
			CtrlToEditTable.Add( btnMorph_EditMaterial, PmxEditItem.MaterialMorph_Diffuse_R );
			// The local checkbox maps to an impulse-morph item.
			CtrlToEditTable.Add( chkMorph_Local, PmxEditItem.ImpulseMorph_Local );

			// ノードタブ
			CtrlToEditTable.Add( txtNode_Name, PmxEditItem.Node_Name );

			// 剛体タブ
			CtrlToEditTable.Add( txtBody_Name, PmxEditItem.Body_Name );
			// The bone is chosen from a combo box here, where the bone tab used text boxes for
			// bone references.
			CtrlToEditTable.Add( cmbBody_Bone, PmxEditItem.Body_Bone );
			// The three mode radio buttons share Body_Mode and the three shape buttons share
			// Body_BoxType. The item alone does not tell which button changed.
			CtrlToEditTable.Add( rdBody1_Bone, PmxEditItem.Body_Mode );
			CtrlToEditTable.Add( rdBody1_Calc, PmxEditItem.Body_Mode );
			CtrlToEditTable.Add( rdBody1_CalcWithBone, PmxEditItem.Body_Mode );
			CtrlToEditTable.Add( rdBody2_Sphere, PmxEditItem.Body_BoxType );
			CtrlToEditTable.Add( rdBody2_Box, PmxEditItem.Body_BoxType );
			CtrlToEditTable.Add( rdBody2_Capsule, PmxEditItem.Body_BoxType );
			CtrlToEditTable.Add( cmbBody_Group, PmxEditItem.Body_Group );
			// Pass-group checkboxes 1 to 16 map one to one onto Body_PassGroup_1 to 16, so the N
			// in the control name matches the N in the item.
			CtrlToEditTable.Add( chkBody_PassGroup1, PmxEditItem.Body_PassGroup_1 );
			CtrlToEditTable.Add( chkBody_PassGroup2, PmxEditItem.Body_PassGroup_2 );
			CtrlToEditTable.Add( chkBody_PassGroup3, PmxEditItem.Body_PassGroup_3 );
			CtrlToEditTable.Add( chkBody_PassGroup4, PmxEditItem.Body_PassGroup_4 );
			CtrlToEditTable.Add( chkBody_PassGroup5, PmxEditItem.Body_PassGroup_5 );
			CtrlToEditTable.Add( chkBody_PassGroup6, PmxEditItem.Body_PassGroup_6 );
			CtrlToEditTable.Add( chkBody_PassGroup7, PmxEditItem.Body_PassGroup_7 );
			CtrlToEditTable.Add( chkBody_PassGroup8, PmxEditItem.Body_PassGroup_8 );
			CtrlToEditTable.Add( chkBody_PassGroup9, PmxEditItem.Body_PassGroup_9 );
			CtrlToEditTable.Add( chkBody_PassGroup10, PmxEditItem.Body_PassGroup_10 );
			CtrlToEditTable.Add( chkBody_PassGroup11, PmxEditItem.Body_PassGroup_11 );
			CtrlToEditTable.Add( chkBody_PassGroup12, PmxEditItem.Body_PassGroup_12 );
			CtrlToEditTable.Add( chkBody_PassGroup13, PmxEditItem.Body_PassGroup_13 );
			CtrlToEditTable.Add( chkBody_PassGroup14, PmxEditItem.Body_PassGroup_14 );
			CtrlToEditTable.Add( chkBody_PassGroup15, PmxEditItem.Body_PassGroup_15 );
			CtrlToEditTable.Add( chkBody_PassGroup16, PmxEditItem.Body_PassGroup_16 );
			// Only the first size label is registered. It stands for the whole Body_BoxSize item,
			// and the three boxes map to X, Y and Z.
			CtrlToEditTable.Add( lblBody_SizeName1, PmxEditItem.Body_BoxSize );
			CtrlToEditTable.Add( txtBody_Size1, PmxEditItem.Body_BoxSize_X );
			CtrlToEditTable.Add( txtBody_Size2, PmxEditItem.Body_BoxSize_Y );
			CtrlToEditTable.Add( txtBody_Size3, PmxEditItem.Body_BoxSize_Z );
			CtrlToEditTable.Add( lblBody_Position, PmxEditItem.Body_Position );
			CtrlToEditTable.Add( txtBody_PosX, PmxEditItem.Body_Position_X );
			CtrlToEditTable.Add( txtBody_PosY, PmxEditItem.Body_Position_Y );
			CtrlToEditTable.Add( txtBody_PosZ, PmxEditItem.Body_Position_Z );
			CtrlToEditTable.Add( lblBody_Rotation, PmxEditItem.Body_Rotation );
			CtrlToEditTable.Add( txtBody_RotX, PmxEditItem.Body_Rotation_X );
			CtrlToEditTable.Add( txtBody_RotY, PmxEditItem.Body_Rotation_Y );
			CtrlToEditTable.Add( txtBody_RotZ, PmxEditItem.Body_Rotation_Z );
			// Mass, the two damping values, restitution and friction are scalar items, each with
			// one box.
			CtrlToEditTable.Add( txtBody_Mass, PmxEditItem.Body_Mass );
			CtrlToEditTable.Add( txtBody_PositionDamping, PmxEditItem.Body_PositionDamping );
			CtrlToEditTable.Add( txtBody_RotationDamping, PmxEditItem.Body_RotationDamping );
			CtrlToEditTable.Add( txtBody_Restitution, PmxEditItem.Body_Restitution );
			CtrlToEditTable.Add( txtBody_Friction, PmxEditItem.Body_Friction );

			// ジョイントタブ
			CtrlToEditTable.Add( txtJoint_Name, PmxEditItem.Joint_Name );
			// Kind, body A and body B are combo boxes. The body combos map to the two ends of the
			// joint.
			CtrlToEditTable.Add( cmbJoint_Mode, PmxEditItem.Joint_Kind );
			CtrlToEditTable.Add( cmbJoint_BodyA, PmxEditItem.Joint_BodyA );
			CtrlToEditTable.Add( cmbJoint_BodyB, PmxEditItem.Joint_BodyB );
			CtrlToEditTable.Add( lblJoint_Position, PmxEditItem.Joint_Position );
			CtrlToEditTable.Add( txtJoint_PosX, PmxEditItem.Joint_Position_X );
			CtrlToEditTable.Add( txtJoint_PosY, PmxEditItem.Joint_Position_Y );
			CtrlToEditTable.Add( txtJoint_PosZ, PmxEditItem.Joint_Position_Z );
			CtrlToEditTable.Add( lblJoint_Rotation, PmxEditItem.Joint_Rotation );
			CtrlToEditTable.Add( txtJoint_RotX, PmxEditItem.Joint_Rotation_X );
			CtrlToEditTable.Add( txtJoint_RotY, PmxEditItem.Joint_Rotation_Y );
			CtrlToEditTable.Add( txtJoint_RotZ, PmxEditItem.Joint_Rotation_Z );
			// Movement limits come in low and high pairs per axis: L boxes map to MoveLow and H
			// boxes to MoveHigh. One label per axis maps to the axis item.
			CtrlToEditTable.Add( txtJoint_Limit_MovX_L, PmxEditItem.Joint_Limit_MoveLow_X );
			CtrlToEditTable.Add( txtJoint_Limit_MovX_H, PmxEditItem.Joint_Limit_MoveHigh_X );
			CtrlToEditTable.Add( txtJoint_Limit_MovY_L, PmxEditItem.Joint_Limit_MoveLow_Y );
			CtrlToEditTable.Add( txtJoint_Limit_MovY_H, PmxEditItem.Joint_Limit_MoveHigh_Y );
			CtrlToEditTable.Add( txtJoint_Limit_MovZ_L, PmxEditItem.Joint_Limit_MoveLow_Z );
			CtrlToEditTable.Add( txtJoint_Limit_MovZ_H, PmxEditItem.Joint_Limit_MoveHigh_Z );
			CtrlToEditTable.Add( lblJoint_Limit_MovX, PmxEditItem.Joint_Limit_MoveX );
			CtrlToEditTable.Add( lblJoint_Limit_MovY, PmxEditItem.Joint_Limit_MoveY );
			CtrlToEditTable.Add( lblJoint_Limit_MovZ, PmxEditItem.Joint_Limit_MoveZ );
			// Rotation limits follow the same L/H pattern as the movement limits, using the
			// AngleLow and AngleHigh items.
			CtrlToEditTable.Add( txtJoint_Limit_RotX_L, PmxEditItem.Joint_Limit_AngleLow_X );
			CtrlToEditTable.Add( txtJoint_Limit_RotX_H, PmxEditItem.Joint_Limit_AngleHigh_X );
			CtrlToEditTable.Add( txtJoint_Limit_RotY_L, PmxEditItem.Joint_Limit_AngleLow_Y );
			CtrlToEditTable.Add( txtJoint_Limit_RotY_H, PmxEditItem.Joint_Limit_AngleHigh_Y );
			CtrlToEditTable.Add( txtJoint_Limit_RotZ_L, PmxEditItem.Joint_Limit_AngleLow_Z );
			CtrlToEditTable.Add( txtJoint_Limit_RotZ_H, PmxEditItem.Joint_Limit_AngleHigh_Z );
			CtrlToEditTable.Add( lblJoint_Limit_RotX, PmxEditItem.Joint_Limit_AngleX );
			CtrlToEditTable.Add( lblJoint_Limit_RotY, PmxEditItem.Joint_Limit_AngleY );
			CtrlToEditTable.Add( lblJoint_Limit_RotZ, PmxEditItem.Joint_Limit_AngleZ );
			// The spring constants for move and rotate each have a label item and three axis
			// boxes.
			CtrlToEditTable.Add( lblJoint_SpCf_Mov, PmxEditItem.Joint_SpConst_Move );
			CtrlToEditTable.Add( txtJoint_Cf_MovX, PmxEditItem.Joint_SpConst_Move_X );
			CtrlToEditTable.Add( txtJoint_Cf_MovY, PmxEditItem.Joint_SpConst_Move_Y );
			CtrlToEditTable.Add( txtJoint_Cf_MovZ, PmxEditItem.Joint_SpConst_Move_Z );
			CtrlToEditTable.Add( lblJoint_SpCf_Rot, PmxEditItem.Joint_SpConst_Rotate );
			CtrlToEditTable.Add( txtJoint_Cf_RotX, PmxEditItem.Joint_SpConst_Rotate_X );
			CtrlToEditTable.Add( txtJoint_Cf_RotY, PmxEditItem.Joint_SpConst_Rotate_Y );
			CtrlToEditTable.Add( txtJoint_Cf_RotZ, PmxEditItem.Joint_SpConst_Rotate_Z );

			// ソフトボディタブ
			CtrlToEditTable.Add( txtSoftBody_Name, PmxEditItem.SoftBody_Name );
			// Shape, material and group are combos, while mass and margin are text boxes.
			CtrlToEditTable.Add( cmbSoftBody_Shape, PmxEditItem.SoftBody_Shape );
			CtrlToEditTable.Add( cmbSoftBody_Material, PmxEditItem.SoftBody_Material );
			CtrlToEditTable.Add( txtSoftBody_Mass, PmxEditItem.SoftBody_TotalMass );
			CtrlToEditTable.Add( txtSoftBody_Margin, PmxEditItem.SoftBody_Margin );
			CtrlToEditTable.Add( cmbSoftBody_Group, PmxEditItem.SoftBody_Group );
			// The soft-body pass groups 1 to 16 mirror the rigid-body layout with
			// SoftBody_PassGroup items.
			CtrlToEditTable.Add( chkSoftBody_PassGroup1, PmxEditItem.SoftBody_PassGroup_1 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup2, PmxEditItem.SoftBody_PassGroup_2 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup3, PmxEditItem.SoftBody_PassGroup_3 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup4, PmxEditItem.SoftBody_PassGroup_4 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup5, PmxEditItem.SoftBody_PassGroup_5 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup6, PmxEditItem.SoftBody_PassGroup_6 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup7, PmxEditItem.SoftBody_PassGroup_7 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup8, PmxEditItem.SoftBody_PassGroup_8 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup9, PmxEditItem.SoftBody_PassGroup_9 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup10, PmxEditItem.SoftBody_PassGroup_10 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup11, PmxEditItem.SoftBody_PassGroup_11 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup12, PmxEditItem.SoftBody_PassGroup_12 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup13, PmxEditItem.SoftBody_PassGroup_13 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup14, PmxEditItem.SoftBody_PassGroup_14 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup15, PmxEditItem.SoftBody_PassGroup_15 );
			CtrlToEditTable.Add( chkSoftBody_PassGroup16, PmxEditItem.SoftBody_PassGroup_16 );
			// These controls belong to sbConfig, not to this form, yet they are keyed in the same
			// table. A lookup by event source works the same way for both.
			CtrlToEditTable.Add( sbConfig.chkSoftBody_GenerateBendingLinks, PmxEditItem.SoftBody_IsGenerateBendingLinks );
			CtrlToEditTable.Add( sbConfig.chkSoftBody_GenerateClusters, PmxEditItem.SoftBody_IsGenerateClusters );
			CtrlToEditTable.Add( sbConfig.chkSoftBody_RandomizeConstraints, PmxEditItem.SoftBody_IsRandomizeConstraints );
			CtrlToEditTable.Add( sbConfig.txtSoftBody_BendingLinkDistance, PmxEditItem.SoftBody_BendingLinkDistance );
			CtrlToEditTable.Add( sbConfig.txtSoftBody_ClusterCount, PmxEditItem.SoftBody_ClusterCount );
			CtrlToEditTable.Add( sbConfig.cmbAeroModel, PmxEditItem.SoftBody_Config_Aero );
			// The psCtrl_ controls map one to one onto SoftBody_Config items that carry the same
			// suffix, for example psCtrl_DP to SoftBody_Config_DP.
			CtrlToEditTable.Add( sbConfig.psCtrl_VCF, PmxEditItem.SoftBody_Config_VCF );
			CtrlToEditTable.Add( sbConfig.psCtrl_DP, PmxEditItem.SoftBody_Config_DP );
			CtrlToEditTable.Add( sbConfig.psCtrl_DG, PmxEditItem.SoftBody_Config_DG );
			CtrlToEditTable.Add( sbConfig.psCtrl_LF, PmxEditItem.SoftBody_Config_LF );
			CtrlToEditTable.Add( sbConfig.psCtrl_PR, PmxEditItem.SoftBody_Config_PR );
			CtrlToEditTable.Add( sbConfig.psCtrl_VC, PmxEditItem.SoftBody_Config_VC );
			CtrlToEditTable.Add( sbConfig.psCtrl_DF, PmxEditItem.SoftBody_Config_DF );
			CtrlToEditTable.Add( sbConfig.psCtrl_MT, PmxEditItem.SoftBody_Config_MT );
			CtrlToEditTable.Add( sbConfig.psCtrl_CHR, PmxEditItem.SoftBody_Config_CHR );
			CtrlToEditTable.Add( sbConfig.psCtrl_KHR, PmxEditItem.SoftBody_Config_KHR );
			CtrlToEditTable.Add( sbConfig.psCtrl_SHR, PmxEditItem.SoftBody_Config_SHR );
			CtrlToEditTable.Add( sbConfig.psCtrl_AHR, PmxEditItem.SoftBody_Config_AHR );
			CtrlToEditTable.Add( sbConfig.psCtrl_SRHR_CL, PmxEditItem.SoftBody_Config_SRHR_CL );
			CtrlToEditTable.Add( sbConfig.psCtrl_SKHR_CL, PmxEditItem.SoftBody_Config_SKHR_CL );
			CtrlToEditTable.Add( sbConfig.psCtrl_SSHR_CL, PmxEditItem.SoftBody_Config_SSHR_CL );
			CtrlToEditTable.Add( sbConfig.psCtrl_SR_SPLT_CL, PmxEditItem.SoftBody_Config_SR_SPLT_CL );
			CtrlToEditTable.Add( sbConfig.psCtrl_SK_SPLT_CL, PmxEditItem.SoftBody_Config_SK_SPLT_CL );
			CtrlToEditTable.Add( sbConfig.psCtrl_SS_SPLT_CL, PmxEditItem.SoftBody_Config_SS_SPLT_CL );
			CtrlToEditTable.Add( sbConfig.psCtrl_V_IT, PmxEditItem.SoftBody_Config_V_IT );
			CtrlToEditTable.Add( sbConfig.psCtrl_P_IT, PmxEditItem.SoftBody_Config_P_IT );
			CtrlToEditTable.Add( sbConfig.psCtrl_D_IT, PmxEditItem.SoftBody_Config_D_IT );
			CtrlToEditTable.Add( sbConfig.psCtrl_C_IT, PmxEditItem.SoftBody_Config_C_IT );
			// The last three map to SoftBody_MaterialConfig items rather than SoftBody_Config
			// items.
			CtrlToEditTable.Add( sbConfig.psCtrl_LST, PmxEditItem.SoftBody_MaterialConfig_LST );
			CtrlToEditTable.Add( sbConfig.psCtrl_AST, PmxEditItem.SoftBody_MaterialConfig_AST );
			CtrlToEditTable.Add( sbConfig.psCtrl_VST, PmxEditItem.SoftBody_MaterialConfig_VST );



			// ※特殊なコントロールでアイテムが一部の場合がある
			// コントロール／アイテム対応表(選択式)の作成　ClassUpdate.cs
			// 厳密にはコントロールをマップしてるんじゃなくて、イベントの発生源をアイテムにマップしているのだ
			CtrlToEditSelectTable = new Dictionary<Control, Func<PmxEditItem>>();
					// Each delegate is a closure over the form, so jeModelInfo.IsJP is read when
					// the delegate runs. Switching the language later changes the returned item
					// without rebuilding the table.
					CtrlToEditSelectTable.Add( txtInfo_ModelName, () =>
					{
						// The switch gives ModelInfo_Name when IsJP is true and ModelInfo_NameE
						// otherwise.
						return jeModelInfo.IsJP ? PmxEditItem.ModelInfo_Name : PmxEditItem.ModelInfo_NameE;
					} );
					CtrlToEditSelectTable.Add( txtInfo_Comment, () =>
					{
						return jeModelInfo.IsJP ? PmxEditItem.ModelInfo_Comment : PmxEditItem.ModelInfo_CommentE;
					} );


					// This maps a component index n, where 0 is X and 3 is W, together with the
					// current cmbVertex_UVA selection, to one of sixteen Vertex_UVA items.
					Func<int,PmxEditItem> uva = ( n ) =>
					{
						// SelectedIndex is -1 when the combo has no selection.
						int c = cmbVertex_UVA.SelectedIndex;
						// When the CP.InRange check rejects c or n, that index falls back to 0
						// instead of failing. For example, a rejected set index with n = 3 yields
						// Vertex_UVA1_W.
						if ( !CP.InRange( 0, 3, c ) ) c = 0;
						if ( !CP.InRange( 0, 3, n ) ) n = 0;

						// Rows are UVA sets 0..3 and columns are X, Y, Z, W. For example, set 2
						// with component 1 gives Vertex_UVA3_Y.
						PmxEditItem[,] list = new PmxEditItem[4, 4]
						{
							{ PmxEditItem.Vertex_UVA1_X,PmxEditItem.Vertex_UVA1_Y,PmxEditItem.Vertex_UVA1_Z, PmxEditItem.Vertex_UVA1_W },
							{ PmxEditItem.Vertex_UVA2_X,PmxEditItem.Vertex_UVA2_Y,PmxEditItem.Vertex_UVA2_Z, PmxEditItem.Vertex_UVA2_W },
							{ PmxEditItem.Vertex_UVA3_X,PmxEditItem.Vertex_UVA3_Y,PmxEditItem.Vertex_UVA3_Z, PmxEditItem.Vertex_UVA3_W },
							{ PmxEditItem.Vertex_UVA4_X,PmxEditItem.Vertex_UVA4_Y,PmxEditItem.Vertex_UVA4_Z, PmxEditItem.Vertex_UVA4_W },
						};
						// The table is allocated on every call, and the lookup order is list[set,
						// component].
						return list[ c, n ];
					};
					// Item for the UVA-set combo itself. Index 0 maps to Vertex_UVA1 and index 3 to
					// Vertex_UVA4.
					Func<PmxEditItem> b_uva = () =>
					{
						int c = cmbVertex_UVA.SelectedIndex;
						// With no valid selection it returns the enum's zero value, not any of the
						// Vertex_UVA1..4 items. Callers must handle that value.
						if ( !CP.InRange( 0, 3, c ) ) return 0;
						// For example, SelectedIndex 2 returns Vertex_UVA3.
						PmxEditItem[] list = new PmxEditItem[] { 
							PmxEditItem.Vertex_UVA1, PmxEditItem.Vertex_UVA2, PmxEditItem.Vertex_UVA3, PmxEditItem.Vertex_UVA4
						};
						return list[ c ];
					};

					// This dynamic entry takes the place of the fixed Vertex_UVA placeholder for
					// the combo.
					CtrlToEditSelectTable.Add( cmbVertex_UVA, b_uva );
					// Each UVA box passes a fixed component index, so txtVertex_UVA_Z always asks
					// for component 2 and only the set varies with the combo.
					CtrlToEditSelectTable.Add( txtVertex_UVA_X, () => { return uva( 0 ); } );
					CtrlToEditSelectTable.Add( txtVertex_UVA_Y, () => { return uva( 1 ); } );
					CtrlToEditSelectTable.Add( txtVertex_UVA_Z, () => { return uva( 2 ); } );
					CtrlToEditSelectTable.Add( txtVertex_UVA_W, () => { return uva( 3 ); } );
					// The material, bone and morph name boxes switch on their own language
					// toggles, each read at call time.
					CtrlToEditSelectTable.Add( txtMaterial_Name, () =>
					{
						return jeMaterialName.IsJP ? PmxEditItem.Material_Name : PmxEditItem.Material_NameE;
					} );
					CtrlToEditSelectTable.Add( txtBone_Name, () =>
					{
						return jeBoneName.IsJP ? PmxEditItem.Bone_Name : PmxEditItem.Bone_NameE;
					} );
					CtrlToEditSelectTable.Add( txtMorph_Name, () =>
					{
						return jeMorphName.IsJP ? PmxEditItem.Morph_Name : PmxEditItem.Morph_NameE;
					} );
					// This returns the morph selected in lstMorph, or null. The lstMorph index is
					// used directly as an index into m_pmx.MorphList.
					Func<PmxMorph> curMorph = () =>
					{
						// The empty-list check runs first, so an empty MorphList returns null
						// before the selection is read.
						if ( m_pmx.MorphList.Count <= 0 ) return null;
						int n = lstMorph.SelectedIndex;
						// If the CP.InRange check on the list and index fails, the result is null
						// rather than an exception.
						if ( !CP.InRange( m_pmx.MorphList, n ) ) return null;
						return m_pmx.MorphList[ n ];
					};
					// This returns the item for component n of the selected morph's offset boxes.
					// It gives the enum's zero value when no morph is selected or when n is
					// rejected.
					Func<int, PmxEditItem> getMT = ( n ) =>
					{
						PmxMorph m = curMorph();
						if ( m == null ) return 0;
						if ( !CP.InRange( 0, 3, n ) ) return 0;
						// Vertex and bone morphs have no fourth component, so their W slot holds
						// the zero value. For example, W on a vertex morph returns 0 and W on a UV
						// morph returns UVMorph_Offset_W.
						PmxEditItem[] mv = new PmxEditItem[] { PmxEditItem.VertexMorph_Offset_X, PmxEditItem.VertexMorph_Offset_Y, PmxEditItem.VertexMorph_Offset_Z, 0 };
						PmxEditItem[] muv = new PmxEditItem[] { PmxEditItem.UVMorph_Offset_X, PmxEditItem.UVMorph_Offset_Y, PmxEditItem.UVMorph_Offset_Z, PmxEditItem.UVMorph_Offset_W };
						// Bone and impulse morphs both use the BoneMorph_Translation items. For
						// example, a bone morph with n = 1 gives BoneMorph_Translation_Y.
						PmxEditItem[] mr = new PmxEditItem[] { PmxEditItem.BoneMorph_Translation_X, PmxEditItem.BoneMorph_Translation_Y, PmxEditItem.BoneMorph_Translation_Z, 0 };
						// The kind checks run in the order vertex, UV, then bone or impulse, so
						// the first flag that is true decides the array.
						if ( m.IsVertex ) return mv[ n ];
						else if ( m.IsUV ) return muv[ n ];
						else if ( m.IsBone || m.IsImpulse ) return mr[ n ];
						// A morph for which none of those four flags is set gets 0 for every one
						// of the four boxes.
						return 0;
					};
					// These entries take precedence over the fixed VertexMorph_Offset_* / UVMorph_Offset_W
					// items for the same boxes.
					CtrlToEditSelectTable.Add( txtMorph_TX, () => { return getMT( 0 ); } );
					CtrlToEditSelectTable.Add( txtMorph_TY, () => { return getMT( 1 ); } );
					CtrlToEditSelectTable.Add( txtMorph_TZ, () => { return getMT( 2 ); } );
					// txtMorph_TW yields 0 unless the selected morph is a UV morph, because only
					// the UV array has a W item.
					CtrlToEditSelectTable.Add( txtMorph_TW, () => { return getMT( 3 ); } );
					// The node, body, joint and soft-body name boxes use the same language switch,
					// each with its own toggle.
					CtrlToEditSelectTable.Add( txtNode_Name, () =>
					{
						return jeNodeName.IsJP ? PmxEditItem.Node_Name : PmxEditItem.Node_NameE;
					} );
					CtrlToEditSelectTable.Add( txtBody_Name, () =>
					{
						return jeBodyName.IsJP ? PmxEditItem.Body_Name : PmxEditItem.Body_NameE;
					} );
					CtrlToEditSelectTable.Add( txtJoint_Name, () =>
					{
						return jeJointName.IsJP ? PmxEditItem.Joint_Name : PmxEditItem.Joint_NameE;
					} );
					// This is the last of the eighteen dynamic entries.
					CtrlToEditSelectTable.Add( txtSoftBody_Name, () =>
					{
						return jeSoftBodyName.IsJP ? PmxEditItem.SoftBody_Name : PmxEditItem.SoftBody_NameE;
					} );
		}
	}
}
