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
		/// Members are numbered implicitly from Null = 0, so inserting one shifts every later value
		/// and the int37/43/47 notes.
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
		/// Pinned to 48, one past Group, so user types start after the built-in range.
		/// </summary>
		User = 48,
	}
	#endregion

	#region Pmx Option
	#region Body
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
