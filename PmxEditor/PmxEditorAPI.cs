/*
 * Defines undo kinds and per-element edit actions for bodies, bones, materials and morphs.
 * LegacyUndoType numbers its members in sequence from zero: element groups come first, then
 * anchor, remap and other kinds, then per-operation kinds after User.
 */
using PEPlugin;
using PEPlugin.Form;
using PEPlugin.Pmd;
using PEPlugin.Pmx;
using PEPlugin.View;
using PmxLib;
using System.Windows.Forms;

namespace PmxEditor {
	#region Legacy Member
	/// <summary>
	/// アンドゥタイプ
	/// </summary>
	enum LegacyUndoType {
		//int0:値無し
		Null,
		/// <summary>
		/// Members count up by one from Null at zero, so All is 1 and Vertex is 4, and the numeric
		/// markers below depend on this order.
		/// </summary>
		All,
		/// <summary>
		/// ヘッダ
		/// </summary>
		Header,
		/// <summary>
		/// モデル情報
		/// </summary>
		ModelInfo,

		Vertex,
		Vertexs,
		VertexsWeight,
		VertexList,
		VertexIndexMap,

		Face,
		FaceList,
		FacePart,
		FaceIndexMap,

		Material,
		MaterialList,
		MaterialIndexMap,

		Bone,
		BoneList,
		BoneIndexMap,
		IK,

		Morph,
		MorphList,
		MorphIndexMap,
		ExpList,

		Node,
		NodeList,
		NodeIndexMap,

		Body,
		BodyList,
		BodyIndexMap,

		Joint,
		JointList,
		JointIndexMap,

		SoftBody,
		SoftBodyList,
		SoftBodyIndexMap,

		Skeleton,

		//int37:注目点
		Anchor,
		AnchorBone,
		MirrorAnchor,
		AnchorWithMirror,
		AnchorList,
		AnchorPosition,

		//int43:remap系
		RemapMaterial,
		RemapBone,
		RemapMorph,
		RemapBody,

		//int47:その他
		Group,
		/// <summary>
		/// The sequence already reaches 48 after Group at 47, so inserting a member above would
		/// give Group the same 48 as User.
		/// </summary>
		User = 48,

		// 各編集処理が記録する種類（User の後に続く）
		EditVertex,
		/// <summary>
		/// Later members continue from User, so Pmx is 50.
		/// </summary>
		Pmx,
		Morph_Vertex,
		Morph_Bone,
		Morph_Node,
		MorphBool,
		AddMorph,
		MorphText,
		Face0,
		EditProperty_Partial,
		EditJoint_All,
		Info,
		EditVertex_All,
		EditMaterial_All,
		EditMaterial,
		EditFace_All,
		EditBone_All,
		EditBone,
		EditMorph_All,
		EditMorph,
		EditNode_All,
		EditNode,
		EditBody_All,
		EditBody,
		EditJoint,
		SetMaterial,
		ResetAll,
		AddVertex,
		AddMaterial,
		AddFace,
		AddBone,
		AddNode,
		AddBody,
		AddJoint,
		AddSoft,
		DoNothing,
		ModelComment,
		VertexSelect,
		VertexMaterial,
		VertexCollection,
		VertexCollection2,
		FaceSelect,
		FaceCollection,
		MaterialSelect,
		BoneLocal,
		BoneSelect,
		MorphSelect,
		NodeSelect,
		BodySelect,
		JointSelect,
		SoftBodySelect,
		AnchorAndVertex,
		AnchorAndVertexAddRemove,
		AnchorAddRemove,
		AnchorSelect,
		ExData,
		PmxHeader,
		PmxModelInfo,
		PmxVertex,
		PmxFace,
		PmxMaterial,
		PmxBone,
		PmxMorph,
		PmxNode,
		PmxBody,
		PmxJoint,
		PmxSoftBody,
		PmxFaceUpdate,
		PmxBones,
		PmxJoints,
		PmxSoftBodys,
		BlockStart,
		FaceVertex,
		Normal,
		VertexWeight,
		PmxVertex_Add,
		PmxBone_Add,
		PmxBone_Set,
		PmxBody_Add,
		PmxBody_Set,
		PmxJoint_Add,
		PmxJoint_Set,
		PmxFace_Add,
		PmxMaterial_Set,
		VertexEdit,
		CreateVertex,
		ModifyFace,
		SizeMaterialFace,
		ModifyMaterialFace,
		CreateBone,
		CreateBody,
		CreateJoint,
		Weight_Bone,
		SurfaceMesh_Anchor_Vertex,
		/// <summary>
		/// None lands at 143, not zero, so a default value of this enum is Null.
		/// </summary>
		None,
		VertexFugou,
		MaterialSizingList,
		ModelReplace,
		WeightAll,
		Rigid,
		ChangeAnchor,
		Load_Skeleton,
		Create_Anchor,
		Edit_Anchor,
		SelectAnchor_SelectState,
		Move_Anchor,
		SelectAnchor_SelectDeleteIndex,
		SelectAnchor_SelectClear,
		SetAnchorExceptState,
		SetAnchorState,
		SetAnchorBoneState,
		MoveAnchors_2,
		ChangeAnchorShape,
		Anchor_Insert,
		Anchor_Data,
		AnchorWithMirror_Data,
		ReferSkeleton,
		AllAnchor_Fix,
		Anchor_Mask_Change,
		AllPmx,
		AddAnchor,
		材質追加,
		骨設定_色,
		刚体変更,
		MaterialAdd,
		MaterialName,
		MorphMake,
		/// <summary>
		/// Other is 176, the highest value.
		/// </summary>
		Other,
	}
	#endregion

	#region Pmx Option
	#region Body
	/// <summary>
	/// Each edit-type enum sets Add to 0, Remove to 1, MoveUp to 2 and MoveDown to 3.
	/// </summary>
	enum BodyEditType {
		Add,
		Remove,
		MoveUp,
		MoveDown,
	}
	#endregion

	#region Bone
	enum BoneEditType {
		Add,
		Remove,
		MoveUp,
		MoveDown,
	}
	#endregion

	#region Material
	enum MaterialEditType {
		Add,
		Remove,
		MoveUp,
		MoveDown,
		/// <summary>
		/// Insert is 4 and exists only for materials.
		/// </summary>
		Insert,
	}
	#endregion

	#region Morph
	enum MorphEditType {
		Add,
		Remove,
		MoveUp,
		MoveDown,
	}
    #endregion
    #endregion
}
