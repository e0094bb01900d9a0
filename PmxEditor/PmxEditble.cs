/*
 * Defines the shared vocabularies for a PMX model editor: which table an index refers to, what
 * numeric shape a value has, and which field or group of fields an edit targets. It also defines a
 * small interface that pairs a Direct3D 9 vertex format with an integer size. The enumerations
 * hold no logic, so their meaning comes from member names and declaration order. In the edit-item
 * list, each group member comes right before its component members, and each category member comes
 * before all of its items.
 */
using SlimDX;
using SlimDX.Direct3D9;

namespace PmxEditor
{
    /// <summary>
    /// インデックスの値の種類を表します。
    /// <para>PMXエディタではインデックスの値がどのテーブルから参照されるものかを示します。</para>
    /// </summary>
    internal enum PmxIndexKind : int
    {
        /// <summary>
        /// No member has an explicit value, so the values run from Vertex = 0 up to Joint = 10.
        /// Inserting a member in the middle renumbers every member after it.
        /// </summary>
        Vertex,
        Face,
        Material,
        Bone,
        IKLink,
        Morph,
        MorphOffset,
        Node,
        NodeElement,
        Body,
        Joint,
    }

    /// <summary>
    /// 値の種類を表します。
    /// </summary>
    internal enum PmxValueKind
    {
        /// <summary>
        /// Values run from Int = 0 to Vector4 = 4. The vector kinds match in count the component
        /// groups of PmxEditItem: Vertex_UV has X and Y, Vertex_Position has X, Y and Z, and
        /// Vertex_UVA1 has X to W.
        /// </summary>
        Int,
        Float,
        Vector2,
        Vector3,
        Vector4,
    }

    #region name

    /// <summary>
    /// 編集項目を表します。
    /// </summary>
    internal enum PmxEditItem : int
    {
        /// <summary>
        /// None is 0, so a zero-initialized or default PmxEditItem reads as None. Counting on from
        /// here, Header = 1, Header_Ver = 2, Header_Enc = 3, Header_UVACount = 4 and ModelInfo = 5.
        /// </summary>
        None,

        // -----------------------------------------------------
        // ヘッダ
        Header,
        Header_Ver,
        Header_Enc,
        Header_UVACount,

        // -----------------------------------------------------
        // モデル情報
        ModelInfo,
        ModelInfo_Name,
        ModelInfo_NameE,
        ModelInfo_Comment,
        ModelInfo_CommentE,

        // -----------------------------------------------------
        // 頂点情報
        Vertex,

        /// <summary>
        /// A group member followed by one member per axis lets an edit target either the whole
        /// vector or a single coordinate.
        /// </summary>
        Vertex_Position,
        Vertex_Position_X,
        Vertex_Position_Y,
        Vertex_Position_Z,

        Vertex_Normal,
        Vertex_Normal_X,
        Vertex_Normal_Y,
        Vertex_Normal_Z,

        Vertex_UV,
        Vertex_UV_X,
        Vertex_UV_Y,

        /// <summary>
        /// Vertex_UVA has no axis members of its own. It is followed by four groups, UVA1 to UVA4,
        /// each with X, Y, Z and W.
        /// </summary>
        Vertex_UVA,

        Vertex_UVA1,
        Vertex_UVA1_X,
        Vertex_UVA1_Y,
        Vertex_UVA1_Z,
        Vertex_UVA1_W,

        Vertex_UVA2,
        Vertex_UVA2_X,
        Vertex_UVA2_Y,
        Vertex_UVA2_Z,
        Vertex_UVA2_W,

        Vertex_UVA3,
        Vertex_UVA3_X,
        Vertex_UVA3_Y,
        Vertex_UVA3_Z,
        Vertex_UVA3_W,

        Vertex_UVA4,
        Vertex_UVA4_X,
        Vertex_UVA4_Y,
        Vertex_UVA4_Z,
        Vertex_UVA4_W,

        Vertex_DeformType,
        Vertex_Weight,

        /// <summary>
        /// Each of the four weight slots is a group that splits into a Bone member and a Value
        /// member, so the two halves of a slot can be edited separately.
        /// </summary>
        Vertex_Weight0,
        Vertex_Weight0_Bone,
        Vertex_Weight0_Value,
        Vertex_Weight1,
        Vertex_Weight1_Bone,
        Vertex_Weight1_Value,
        Vertex_Weight2,
        Vertex_Weight2_Bone,
        Vertex_Weight2_Value,
        Vertex_Weight3,
        Vertex_Weight3_Bone,
        Vertex_Weight3_Value,

        Vertex_EdgeScale,

        /// <summary>
        /// The three SDEF vectors, C, R0 and R1, each split into X, Y and Z in the same pattern as
        /// Vertex_Position.
        /// </summary>
        Vertex_SDEF_C,
        Vertex_SDEF_C_X,
        Vertex_SDEF_C_Y,
        Vertex_SDEF_C_Z,

        Vertex_SDEF_R0,
        Vertex_SDEF_R0_X,
        Vertex_SDEF_R0_Y,
        Vertex_SDEF_R0_Z,

        Vertex_SDEF_R1,
        Vertex_SDEF_R1_X,
        Vertex_SDEF_R1_Y,
        Vertex_SDEF_R1_Z,

        // -----------------------------------------------------
        // 面情報
        Face,

        /// <summary>
        /// V0, V1 and V2 have no component members, so each is a single editable value.
        /// </summary>
        Face_V0,
        Face_V1,
        Face_V2,

        // -----------------------------------------------------
        // 材料情報
        Material,

        Material_Name,
        Material_NameE,

        /// <summary>
        /// The colour groups differ in shape. Diffuse has R, G, B and A, Specular ends in Power
        /// instead of an alpha, and Ambient has only R, G and B.
        /// </summary>
        Material_Diffuse,
        Material_Diffuse_R,
        Material_Diffuse_G,
        Material_Diffuse_B,
        Material_Diffuse_A,

        Material_Specular,
        Material_Specular_R,
        Material_Specular_G,
        Material_Specular_B,
        Material_Specular_Power,

        Material_Ambient,
        Material_Ambient_R,
        Material_Ambient_G,
        Material_Ambient_B,

        /// <summary>
        /// This member stands alone with no component members after it.
        /// </summary>
        Material_DiffuseAmbient,

        /// <summary>
        /// Each of the seven flags is its own item, so a single flag can be targeted without
        /// touching the others.
        /// </summary>
        Material_Flags_DrawBoth,
        Material_Flags_Shadow,
        Material_Flags_SelfShadowMap,
        Material_Flags_SelfShadow,
        Material_Flags_Edge,
        Material_Flags_VertexColor,
        Material_Flags_ExDraw,

        Material_EdgeSize,
        Material_EdgeColor,
        Material_EdgeColor_R,
        Material_EdgeColor_G,
        Material_EdgeColor_B,
        Material_EdgeColor_A,

        Material_FaceCount,

        Material_Tex,
        Material_Sphere,

        Material_SphereMode,
        Material_Toon,

        Material_Memo,

        // -----------------------------------------------------
        // ボーン情報
        Bone,
        /// <summary>
        /// Thirteen flag members, from ToBone to ExtParent, follow the two name items, one item per
        /// bone flag.
        /// </summary>
        Bone_Name,
        Bone_NameE,

        Bone_Flags_ToBone,
        Bone_Flags_Rotation,
        Bone_Flags_Translation,
        Bone_Flags_Visible,
        Bone_Flags_Enable,
        Bone_Flags_IK,
        Bone_Flags_AppendLocal,
        Bone_Flags_AppendRotation,
        Bone_Flags_AppendTranslation,
        Bone_Flags_FixAxis,
        Bone_Flags_LocalFrame,
        Bone_Flags_AfterPhysics,
        Bone_Flags_ExtParent,

        Bone_Parent,
        Bone_To_Bone,
        Bone_To_Offset,
        Bone_To_Offset_X,
        Bone_To_Offset_Y,
        Bone_To_Offset_Z,

        Bone_Position,
        Bone_Position_X,
        Bone_Position_Y,
        Bone_Position_Z,

        Bone_Level,
        Bone_AppendParent,
        Bone_AppendRatio,

        Bone_Axis,
        Bone_Axis_X,
        Bone_Axis_Y,
        Bone_Axis_Z,

        Bone_LocalX,
        Bone_LocalX_X,
        Bone_LocalX_Y,
        Bone_LocalX_Z,

        Bone_LocalZ,
        Bone_LocalZ_X,
        Bone_LocalZ_Y,
        Bone_LocalZ_Z,

        Bone_ExtKey,

        // -----------------------------------------------------
        // IKリンク情報
        IK,

        IK_Target,
        IK_LoopCount,
        IK_Angle,

        /// <summary>
        /// IK_Link ends the IK group. IKLink then opens its own category with its own items.
        /// </summary>
        IK_Link,
        IKLink,
        IKLink_Bone,
        IKLink_IsLimit,

        /// <summary>
        /// X, Y and Z here are standalone members with no group member before them. Low and High
        /// below are groups, each with X, Y and Z.
        /// </summary>
        IKLink_X,
        IKLink_Y,
        IKLink_Z,

        IKLink_Low,
        IKLink_Low_X,
        IKLink_Low_Y,
        IKLink_Low_Z,

        IKLink_High,
        IKLink_High_X,
        IKLink_High_Y,
        IKLink_High_Z,

        // -----------------------------------------------------
        // モーフ情報
        Morph,

        Morph_Name,
        Morph_NameE,
        Morph_Panel,
        Morph_Kind,
        Morph_Offset,

        /// <summary>
        /// Each morph kind opens with its own group member, usually followed by an Index member and
        /// that kind's value groups.
        /// </summary>
        BaseMorph,
        BaseMorph_BaseIndex,

        VertexMorph,
        VertexMorph_Index,
        VertexMorph_Offset,
        VertexMorph_Offset_X,
        VertexMorph_Offset_Y,
        VertexMorph_Offset_Z,

        UVMorph,
        UVMorph_Index,
        UVMorph_Offset,
        UVMorph_Offset_X,
        UVMorph_Offset_Y,
        UVMorph_Offset_Z,
        UVMorph_Offset_W,

        BoneMorph,
        BoneMorph_Index,
        BoneMorph_Translation,
        BoneMorph_Translation_X,
        BoneMorph_Translation_Y,
        BoneMorph_Translation_Z,
        /// <summary>
        /// The rotation group has only X, Y and Z, with no W member.
        /// </summary>
        BoneMorph_Rotaion,
        BoneMorph_Rotaion_X,
        BoneMorph_Rotaion_Y,
        BoneMorph_Rotaion_Z,

        ImpulseMorph,
        ImpulseMorph_Index,
        ImpulseMorph_Local,
        ImpulseMorph_Translation,
        ImpulseMorph_Translation_X,
        ImpulseMorph_Translation_Y,
        ImpulseMorph_Translation_Z,
        ImpulseMorph_Rotaion,
        ImpulseMorph_Rotaion_X,
        ImpulseMorph_Rotaion_Y,
        ImpulseMorph_Rotaion_Z,

        MaterialMorph,
        MaterialMorph_Index,
        /// <summary>
        /// MaterialMorph_Op is a single value that sits between the index and the colour groups.
        /// </summary>
        MaterialMorph_Op,

        MaterialMorph_Diffuse,
        MaterialMorph_Diffuse_R,
        MaterialMorph_Diffuse_G,
        MaterialMorph_Diffuse_B,
        MaterialMorph_Diffuse_A,

        MaterialMorph_Specular,
        MaterialMorph_Specular_R,
        MaterialMorph_Specular_G,
        MaterialMorph_Specular_B,
        MaterialMorph_Specular_Power,

        MaterialMorph_Ambient,
        MaterialMorph_Ambient_R,
        MaterialMorph_Ambient_G,
        MaterialMorph_Ambient_B,

        MaterialMorph_EdgeSize,

        MaterialMorph_EdgeColor,
        MaterialMorph_EdgeColor_R,
        MaterialMorph_EdgeColor_G,
        MaterialMorph_EdgeColor_B,
        MaterialMorph_EdgeColor_A,

        /// <summary>
        /// Tex, Sphere and Toon each have R, G, B and A, so each can be edited as four separate
        /// channels.
        /// </summary>
        MaterialMorph_Tex,
        MaterialMorph_Tex_R,
        MaterialMorph_Tex_G,
        MaterialMorph_Tex_B,
        MaterialMorph_Tex_A,

        MaterialMorph_Sphere,
        MaterialMorph_Sphere_R,
        MaterialMorph_Sphere_G,
        MaterialMorph_Sphere_B,
        MaterialMorph_Sphere_A,

        MaterialMorph_Toon,
        MaterialMorph_Toon_R,
        MaterialMorph_Toon_G,
        MaterialMorph_Toon_B,
        MaterialMorph_Toon_A,

        GroupMorph,
        GroupMorph_Index,
        GroupMorph_Ratio,

        // -----------------------------------------------------
        // 表示枠情報
        Node,
        Node_Name,
        Node_NameE,
        Node_SystemNode,
        Node_Element,

        NodeElement,
        NodeElement_ElementType,
        NodeElement_Index,

        // -----------------------------------------------------
        // 物理情報
        Body,
        Body_Name,
        Body_NameE,

        Body_Mode,
        Body_Bone,
        Body_Group,

        Body_PassGroup,

        /// <summary>
        /// The sixteen members follow the group member in order, so Body_PassGroup_n equals
        /// Body_PassGroup + n. For example, Body_PassGroup_5 minus Body_PassGroup is 5.
        /// </summary>
        Body_PassGroup_1,
        Body_PassGroup_2,
        Body_PassGroup_3,
        Body_PassGroup_4,
        Body_PassGroup_5,
        Body_PassGroup_6,
        Body_PassGroup_7,
        Body_PassGroup_8,
        Body_PassGroup_9,
        Body_PassGroup_10,
        Body_PassGroup_11,
        Body_PassGroup_12,
        Body_PassGroup_13,
        Body_PassGroup_14,
        Body_PassGroup_15,
        Body_PassGroup_16,

        Body_BoxType,

        Body_BoxSize,
        Body_BoxSize_X,
        Body_BoxSize_Y,
        Body_BoxSize_Z,

        Body_Position,
        Body_Position_X,
        Body_Position_Y,
        Body_Position_Z,

        Body_Rotation,
        Body_Rotation_X,
        Body_Rotation_Y,
        Body_Rotation_Z,

        Body_Mass,
        Body_PositionDamping,
        Body_RotationDamping,

        Body_Restitution,
        Body_Friction,

        /// <summary>
        /// Joint members follow straight after the body members, inside the same physics section of
        /// the list.
        /// </summary>
        Joint,
        Joint_Name,
        Joint_NameE,
        Joint_Kind,

        Joint_BodyA,
        Joint_BodyB,

        Joint_Position,
        Joint_Position_X,
        Joint_Position_Y,
        Joint_Position_Z,

        Joint_Rotation,
        Joint_Rotation_X,
        Joint_Rotation_Y,
        Joint_Rotation_Z,

        /// <summary>
        /// The three per-axis move members come before the MoveLow and MoveHigh groups, and the
        /// three angle members below follow the same layout.
        /// </summary>
        Joint_Limit_MoveX,
        Joint_Limit_MoveY,
        Joint_Limit_MoveZ,

        Joint_Limit_MoveLow,
        Joint_Limit_MoveLow_X,
        Joint_Limit_MoveLow_Y,
        Joint_Limit_MoveLow_Z,

        Joint_Limit_MoveHigh,
        Joint_Limit_MoveHigh_X,
        Joint_Limit_MoveHigh_Y,
        Joint_Limit_MoveHigh_Z,

        Joint_Limit_AngleX,
        Joint_Limit_AngleY,
        Joint_Limit_AngleZ,

        Joint_Limit_AngleLow,
        Joint_Limit_AngleLow_X,
        Joint_Limit_AngleLow_Y,
        Joint_Limit_AngleLow_Z,

        Joint_Limit_AngleHigh,
        Joint_Limit_AngleHigh_X,
        Joint_Limit_AngleHigh_Y,
        Joint_Limit_AngleHigh_Z,

        Joint_SpConst_Move,
        Joint_SpConst_Move_X,
        Joint_SpConst_Move_Y,
        Joint_SpConst_Move_Z,

        Joint_SpConst_Rotate,
        Joint_SpConst_Rotate_X,
        Joint_SpConst_Rotate_Y,
        Joint_SpConst_Rotate_Z,

        //-----------------------------------------------
        // ソフトボディ情報
        SoftBody,
        /// <summary>
        /// The soft-body items come last in the enumeration, after all the joint items.
        /// </summary>
        SoftBody_Name,
        SoftBody_NameE,
        SoftBody_Shape,
        SoftBody_Material,

        SoftBody_TotalMass,
        SoftBody_Margin,

        SoftBody_Group,

        SoftBody_PassGroup,
        /// <summary>
        /// These follow the same numbering rule as the body groups: SoftBody_PassGroup_n equals
        /// SoftBody_PassGroup + n.
        /// </summary>
        SoftBody_PassGroup_1,
        SoftBody_PassGroup_2,
        SoftBody_PassGroup_3,
        SoftBody_PassGroup_4,
        SoftBody_PassGroup_5,
        SoftBody_PassGroup_6,
        SoftBody_PassGroup_7,
        SoftBody_PassGroup_8,
        SoftBody_PassGroup_9,
        SoftBody_PassGroup_10,
        SoftBody_PassGroup_11,
        SoftBody_PassGroup_12,
        SoftBody_PassGroup_13,
        SoftBody_PassGroup_14,
        SoftBody_PassGroup_15,
        SoftBody_PassGroup_16,

        SoftBody_IsGenerateBendingLinks,
        SoftBody_IsGenerateClusters,
        SoftBody_IsRandomizeConstraints,
        SoftBody_BendingLinkDistance,
        SoftBody_ClusterCount,

        /// <summary>
        /// Each configuration member is a single item with no component members.
        /// </summary>
        SoftBody_Config_Aero,
        SoftBody_Config_VCF,
        SoftBody_Config_DP,
        SoftBody_Config_DG,
        SoftBody_Config_LF,
        SoftBody_Config_PR,
        SoftBody_Config_VC,
        SoftBody_Config_DF,
        SoftBody_Config_MT,

        SoftBody_Config_CHR,
        SoftBody_Config_KHR,
        SoftBody_Config_SHR,
        SoftBody_Config_AHR,
        
        SoftBody_Config_SRHR_CL,
        SoftBody_Config_SKHR_CL,
        SoftBody_Config_SSHR_CL,
        SoftBody_Config_SR_SPLT_CL,
        SoftBody_Config_SK_SPLT_CL,
        SoftBody_Config_SS_SPLT_CL,

        SoftBody_Config_V_IT,
        SoftBody_Config_P_IT,
        SoftBody_Config_D_IT,
        SoftBody_Config_C_IT,

        /// <summary>
        /// These are the last members, so a member added after SoftBody_MaterialConfig_VST leaves
        /// the values of all earlier members unchanged.
        /// </summary>
        SoftBody_MaterialConfig_LST,
        SoftBody_MaterialConfig_AST,
        SoftBody_MaterialConfig_VST,
    }

    #endregion
}

namespace SDXLib
{
    /// <summary>
    /// Lets code that handles several vertex types read each type's format and size through one
    /// interface, without knowing the concrete type.
    /// </summary>
    internal interface ICustomVertex
    {
        /// <summary>
        /// VertexFormat is the SlimDX Direct3D 9 flags enumeration, so the value can combine
        /// several format bits.
        /// </summary>
        VertexFormat Format { get; }
        /// <summary>
        /// A get-only integer that each implementer supplies alongside Format.
        /// </summary>
        int StrideSize { get; }
    }
}
