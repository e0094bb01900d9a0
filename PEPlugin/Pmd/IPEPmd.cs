using System;

namespace PEPlugin.Pmd
{
    // 更新対象（PMD コネクター、フォームのリスト更新で使う）
    public enum UpdateObject
    {
        /// <summary>
        /// None is 0, the default of an unset UpdateObject; PEPmd.UpdatePmx has no case for it and
        /// writes nothing.
        /// </summary>
        None,
        All,
        Header,
        DisplayName,
        Vertex,
        Face,
        Material,
        TexMaterial,
        Bone,
        BoneKind,
        IK,
        Morph,
        MorphPanel,
        Node,
        MorphFrame,
        BoneFrame,
        Body,
        Joint,

        // 同じ対象の別名
        BoneList = Bone,
        MorphList = Morph,
        FrameExpression = MorphFrame,
        FrameBone = BoneFrame,
        RigidBody = Body,
    }

    // PMD ボーン種類（PMD の種類番号と同じ並び）
    public enum BoneKind
    {
        Rotate = 0,
        RotateMove = 1,
        IK = 2,
        Unknown = 3,
        IKLink = 4,
        RotateEffect = 5,
        IKTo = 6,
        Unvisible = 7,
        Twist = 8,
        /// <summary>
        /// RotateRatio and WrittenWithTargetBone share the value 9, so ToString on that value may
        /// give either name.
        /// </summary>
        RotateRatio = 9,

        /// <summary>
        /// IK 親の欄に回転連動の割合を書く種類（RotateRatio の別名）
        /// </summary>
        WrittenWithTargetBone = RotateRatio,
    }

    // 剛体の形状
    public enum BodyBoxKind
    {
        Sphere = 0,
        Box = 1,
        Capsule = 2,
    }

    // 剛体の演算方法
    public enum BodyMode
    {
        /// <summary>
        /// ボーン追従
        /// </summary>
        Static = 0,
        /// <summary>
        /// 物理演算
        /// </summary>
        Dynamic = 1,
        /// <summary>
        /// 物理演算（ボーン位置合わせ）
        /// </summary>
        DynamicWithBone = 2,
    }

    // ベクトル
    public interface IPEVector2
    {
        float X { get; set; }
        float Y { get; set; }
    }

    public interface IPEVector3
    {
        float X { get; set; }
        float Y { get; set; }
        float Z { get; set; }
    }

    public interface IPEVector4
    {
        float X { get; set; }
        float Y { get; set; }
        float Z { get; set; }
        float W { get; set; }
    }

    public interface IPEQuaternion
    {
        float X { get; set; }
        float Y { get; set; }
        float Z { get; set; }
        float W { get; set; }
    }

    // PMD モデル
    public interface IPEPmd : ICloneable
    {
        string FilePath { get; set; }
    }

    // 参照型 PMD モデル
    public interface IPEXPmd : ICloneable
    {
        /// <summary>
        /// インデックス参照の PMD へ戻す
        /// </summary>
        IPEPmd ConvertToBasePmd();
    }

    // PMD コネクター
    public interface IPEPmdConnector
    {
        IPEPmd GetCurrentState();
        IPEXPmd GetCurrentStateEx();
        string CurrentPath { get; set; }
        void Update(IPEPmd pe);
        void Update(IPEPmd pe, UpdateObject obj, int index);
        void Update(IPEPmd pe, UpdateObject obj, int[] indices);
        void UpdateEx(IPEXPmd pex);
        /// <summary>
        /// LockUndo and UnlockUndo are separate calls, so an exception between them leaves undo
        /// locked unless UnlockUndo runs in a finally block.
        /// </summary>
        void LockUndo();
        void UnlockUndo();
    }
}
