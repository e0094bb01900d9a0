using System;
using System.Collections.Generic;
using PEPlugin.Pmd;
using PEPlugin.SDX;

namespace PEPlugin.Pmx
{
    // PMX ヘッダ
    public interface IPXHeader : ICloneable
    {
        /// <summary>
        /// PMX バージョン
        /// </summary>
        float Version { get; set; }
        /// <summary>
        /// 文字コード（0:UTF16 1:UTF8）
        /// </summary>
        int StringEncode { get; set; }
        /// <summary>
        /// 追加UV数
        /// </summary>
        int UVACount { get; set; }
    }

    // 面
    public interface IPXFace : ICloneable
    {
        /// <summary>
        /// The three corners are held as vertex objects rather than as indices into the vertex
        /// list.
        /// </summary>
        IPXVertex Vertex1 { get; set; }
        IPXVertex Vertex2 { get; set; }
        IPXVertex Vertex3 { get; set; }
    }

    // ボーン
    public interface IPXBone : ICloneable
    {
        string Name { get; set; }
        string NameE { get; set; }
        V3 Position { get; set; }
        IPXBone Parent { get; set; }
        /// <summary>
        /// 表示先ボーン（null なら ToOffset を使う）
        /// </summary>
        IPXBone ToBone { get; set; }
        V3 ToOffset { get; set; }
        bool IsRotation { get; set; }
        bool IsTranslation { get; set; }
        bool Visible { get; set; }
        bool Controllable { get; set; }
        bool IsIK { get; set; }
        bool IsAppendLocal { get; set; }
        bool IsAppendRotation { get; set; }
        bool IsAppendTranslation { get; set; }
        bool IsFixAxis { get; set; }
        bool IsLocalFrame { get; set; }
        bool IsAfterPhysics { get; set; }
        bool IsExternal { get; set; }
        /// <summary>
        /// 変形階層
        /// </summary>
        int Level { get; set; }
        IPXBone AppendParent { get; set; }
        float AppendRatio { get; set; }
        V3 FixAxis { get; set; }
        int ExternalKey { get; set; }
        /// <summary>
        /// IK 情報（IsIK の時のみ意味を持つ）
        /// </summary>
        IPXIK IK { get; }
        /// <summary>
        /// PMD のボーン種類に合わせてフラグを設定する
        /// </summary>
        void SetPMDBoneKind(BoneKind kind);
        void SetLocalAxis(V3 x, V3 z);
        void GetLocalAxis(out V3 x, out V3 y, out V3 z);
    }

    // IK
    public interface IPXIK : ICloneable
    {
        /// <summary>
        /// Target is an object reference, so it stays attached to the same bone when the bone list
        /// is reordered.
        /// </summary>
        IPXBone Target { get; set; }
        int LoopCount { get; set; }
        /// <summary>
        /// 単位角（ラジアン）
        /// </summary>
        float Angle { get; set; }
        /// <summary>
        /// Links has no setter, so callers edit the returned list in place rather than replacing
        /// it.
        /// </summary>
        IList<IPXIKLink> Links { get; }
    }

    // IK リンク
    public interface IPXIKLink : ICloneable
    {
        IPXBone Bone { get; set; }
        bool IsLimit { get; set; }
        V3 Low { get; set; }
        V3 High { get; set; }
    }

    // 剛体
    public interface IPXBody : ICloneable
    {
        string Name { get; set; }
        string NameE { get; set; }
        /// <summary>
        /// In PXBody this reference is resolved from the stored bone index, and it is null when
        /// that index is out of range.
        /// </summary>
        IPXBone Bone { get; set; }
        int Group { get; set; }
        /// <summary>
        /// There is no setter. In PXBody the returned array is the body's own flag storage, so
        /// writing an element changes the body.
        /// </summary>
        bool[] PassGroup { get; }
        BodyBoxKind BoxKind { get; set; }
        V3 BoxSize { get; set; }
        V3 Position { get; set; }
        V3 Rotation { get; set; }
        float Mass { get; set; }
        float PositionDamping { get; set; }
        float RotationDamping { get; set; }
        float Restitution { get; set; }
        float Friction { get; set; }
        BodyMode Mode { get; set; }
    }

    // ジョイント
    public interface IPXJoint : ICloneable
    {
        string Name { get; set; }
        string NameE { get; set; }
        JointKind Kind { get; set; }
        /// <summary>
        /// In PXJoint each body is resolved on its own, so either BodyA or BodyB can be null while
        /// the other is set.
        /// </summary>
        IPXBody BodyA { get; set; }
        IPXBody BodyB { get; set; }
        V3 Position { get; set; }
        V3 Rotation { get; set; }
        V3 Limit_MoveLow { get; set; }
        V3 Limit_MoveHigh { get; set; }
        V3 Limit_AngleLow { get; set; }
        V3 Limit_AngleHigh { get; set; }
        V3 SpringConst_Move { get; set; }
        V3 SpringConst_Rotate { get; set; }
    }

    // モーフオフセット（各種オフセットの基底）
    public interface IPXMorphOffset : ICloneable
    {
    }

    // ボーンモーフ
    public interface IPXBoneMorphOffset : IPXMorphOffset, ICloneable
    {
        /// <summary>
        /// The bone is an object reference, not an index.
        /// </summary>
        IPXBone Bone { get; set; }
        V3 Translation { get; set; }
        Q Rotation { get; set; }
    }

    // グループモーフ
    public interface IPXGroupMorphOffset : IPXMorphOffset, ICloneable
    {
        /// <summary>
        /// The target morph is an object reference, not an index.
        /// </summary>
        IPXMorph Morph { get; set; }
        float Ratio { get; set; }
    }

    // インパルスモーフ
    public interface IPXImpulseMorphOffset : IPXMorphOffset, ICloneable
    {
        /// <summary>
        /// Body is null-able like the other references. It is an object, not an index.
        /// </summary>
        IPXBody Body { get; set; }
        bool Local { get; set; }
        V3 Velocity { get; set; }
        V3 Torque { get; set; }
    }

    // ボーンノードアイテム
    public interface IPXBoneNodeItem : IPXNodeItem, ICloneable
    {
        /// <summary>
        /// In PXBoneNodeItem this is null when the stored index does not name a bone in the model.
        /// </summary>
        IPXBone Bone { get; set; }
    }
}
