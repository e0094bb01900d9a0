using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using PEPlugin.Pmd;
using P=PEPlugin;
using PEPlugin.Pmx;
using PEPlugin.Vmd;
using PEPlugin.Vme;
using PEPlugin.SDX;
using PEPlugin.View;

namespace PEPlugin.Pmx
{
    // 材質（モーファーとしても使われる）
    public interface IPXMaterial : ICloneable
    {
        /// <summary>
        /// 材料名
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// 英名
        /// </summary>
        string NameE { get; set; }
        /// <summary>
        /// ディフューズ色（alpha値が通常のalpha値として解釈）
        /// </summary>
        V4 Diffuse { get; set; }
        /// <summary>
        /// スペキュラ色
        /// </summary>
        V3 Specular { get; set; }
        /// <summary>
        /// 環境色
        /// </summary>
        V3 Ambient { get; set; }
        /// <summary>
        /// スペキュラ係数
        /// </summary>
        float Power { get; set; }
        /// <summary>
        /// 両面描画
        /// </summary>
        bool BothDraw { get; set; }
        /// <summary>
        /// 地面影
        /// </summary>
        bool Shadow { get; set; }
        /// <summary>
        /// セルフシャドウマップへの描画
        /// </summary>
        bool SelfShadowMap { get; set; }
        /// <summary>
        /// セルフシャドウの描画
        /// </summary>
        bool SelfShadow { get; set; }
        /// <summary>
        /// 頂点カラー
        /// </summary>
        bool VertexColor { get; set; }
        /// <summary>
        /// ポリゴン描画方法
        /// </summary>
        PrimitiveType PrimitiveType { get; set; }
        /// <summary>
        /// エッジ描画
        /// </summary>
        bool Edge { get; set; }
        /// <summary>
        /// エッジ色（alpha値が通常のalpha値として解釈）
        /// </summary>
        V4 EdgeColor { get; set; }
        /// <summary>
        /// エッジ描画時のエッジサイズ
        /// </summary>
        float EdgeSize { get; set; }
        /// <summary>
        /// 通常テクスチャ
        /// </summary>
        string Tex { get; set; }
        /// <summary>
        /// スフィアテクスチャ
        /// </summary>
        string Sphere { get; set; }
        /// <summary>
        /// スフィアモード
        /// </summary>
        SphereType SphereMode { get; set; }
        /// <summary>
        /// Toonテクスチャ
        /// </summary>
        string Toon { get; set; }
        /// <summary>
        /// メモ
        /// </summary>
        string Memo { get; set; }





        /// <summary>
        /// Faces are held by the material they belong to, not in a model-wide face list.
        /// </summary>
        IList<IPXFace> Faces { get; }
    }

    // 材質モーファー
    public interface IPXMaterialMorphOffset : IPXMorphOffset, ICloneable
    {
        /// <summary>
        /// 材料
        /// </summary>
        IPXMaterial Material { get; set; }
        /// <summary>
        /// Op
        /// </summary>
        int Op { get; set; }
        /// <summary>
        /// ディフューズ色（alpha値が通常のalpha値として解釈）
        /// </summary>
        V4 Diffuse { get; set; }
        /// <summary>
        /// スペキュラ色
        /// </summary>
        V3 Specular { get; set; }
        /// <summary>
        /// 環境色
        /// </summary>
        V3 Ambient { get; set; }
        /// <summary>
        /// スペキュラ係数
        /// </summary>
        float Power { get; set; }
        /// <summary>
        /// エッジサイズ
        /// </summary>
        float EdgeSize { get; set; }
        /// <summary>
        /// エッジ色（alpha値が通常のalpha値として解釈）
        /// </summary>
        V4 EdgeColor { get; set; }
        /// <summary>
        /// テクスチャ係数
        /// </summary>
        V4 Tex { get; set; }
        /// <summary>
        /// スフィアテクスチャ係数
        /// </summary>
        V4 Sphere { get; set; }
        /// <summary>
        /// Toonテクスチャ係数
        /// </summary>
        V4 Toon { get; set; }
        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="v">初期化する値。</param>
        new void Clear(float v = 0f);
    }

    // PMX モデル情報
    public interface IPXModelInfo : ICloneable
    {
        /// <summary>
        /// モデル名
        /// </summary>
        string ModelName { get; set; }
        /// <summary>
        /// モデル名(英訳)
        /// </summary>
        string ModelNameE { get; set; }
        /// <summary>
        /// モデル情報
        /// </summary>
        string Comment { get; set; }
        /// <summary>
        /// モデル情報(英訳)
        /// </summary>
        string CommentE { get; set; }
    }

    // モーフ
    public interface IPXMorph : ICloneable
    {
        /// <summary>
        /// モーフ名
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// 英名
        /// </summary>
        string NameE { get; set; }
        /// <summary>
        /// 操作する表情枠
        /// </summary>
        int Panel { get; set; }
        /// <summary>
        /// モーフの種類
        /// </summary>
        MorphKind Kind { get; set; }
        /// <summary>
        /// 頂点モーフかどうか
        /// </summary>
        bool IsVertex { get; }
        /// <summary>
        /// UVモーフかどうか
        /// </summary>
        bool IsUV { get; }
        /// <summary>
        /// ボーンモーフかどうか
        /// </summary>
        bool IsBone { get; }
        /// <summary>
        /// 材料モーフかどうか
        /// </summary>
        bool IsMaterial { get; }
        /// <summary>
        /// グループモーフかどうか
        /// </summary>
        bool IsGroup { get; }
        /// <summary>
        /// 反転モーフかどうか
        /// </summary>
        bool IsFlip { get; }
        /// <summary>
        /// インパルスモーフかどうか
        /// </summary>
        bool IsImpulse { get; }





        /// <summary>
        /// Offsets is declared with the base offset type only. Entries are read through the derived
        /// interfaces (IPXVertexMorphOffset, IPXUVMorphOffset, IPXMaterialMorphOffset), so cast
        /// each entry to the one that matches Kind.
        /// </summary>
        IList<IPXMorphOffset> Offsets { get; }
    }

    // モーフノードアイテム
    public interface IPXMorphNodeItem : IPXNodeItem, ICloneable
    {
        /// <summary>
        /// Points to the morph this display item shows.
        /// </summary>
        IPXMorph Morph { get; set; }
    }

    // 表示枠
    public interface IPXNode : ICloneable
    {
        /// <summary>
        /// 枠名
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// 枠名(英訳)
        /// </summary>
        string NameE { get; set; }
        /// <summary>
        /// ボーン又はモーフを格納するリスト
        /// </summary>
        IList<IPXNodeItem> Items { get; }
    }

    // 表示枠アイテム
    public interface IPXNodeItem : ICloneable
    {
        /// <summary>
        /// ボーンアイテムかどうか
        /// </summary>
        bool IsBone { get; }
        /// <summary>
        /// モーフアイテムかどうか
        /// </summary>
        bool IsMorph { get; }

        /// <summary>
        /// Only one of BoneItem and MorphItem fits a given item. Check IsBone or IsMorph before
        /// choosing which to read.
        /// </summary>
        IPXBoneNodeItem BoneItem { get; }
        IPXMorphNodeItem MorphItem { get; }
    }

    // Pmxインターフェース
    public interface IPXPmx : ICloneable
    {
        /// <summary>
        /// Read-only properties: the objects and lists are reached through these getters and cannot
        /// be replaced here.
        /// </summary>
        IPXHeader Header { get; }
        IPXModelInfo ModelInfo { get; }
        /// <summary>
        /// Vertices, offsets, anchors and pins hold object references, not list indices. Reordering
        /// these lists does not change what those references point to.
        /// </summary>
        IList<IPXVertex> Vertex { get; }
        IList<IPXMaterial> Material { get; }
        IList<IPXBone> Bone { get; }
        IList<IPXMorph> Morph { get; }
        /// <summary>
        /// The root and expression groups are separate properties from the Node list.
        /// </summary>
        IPXNode RootNode { get; }
        IPXNode ExpressionNode { get; }
        IList<IPXNode> Node { get; }
        IList<IPXBody> Body { get; }
        IList<IPXJoint> Joint { get; }
        IList<IPXSoftBody> SoftBody { get; }

        /// <summary>
        /// Applies to the whole model held by this instance.
        /// </summary>
        void Normalize();
        /// <summary>
        /// Builder for adding primitive shapes to this model.
        /// </summary>
        IPXPrimitiveBuilder Primitive { get; }
        void Clear();

        /// <summary>
        /// FilePath is separate from the FromFile and ToFile arguments.
        /// </summary>
        string FilePath { get; set; }
        void FromFile(string path);
        void ToFile(string path);
        /// <summary>
        /// Stream overloads of FromFile and ToFile, for data that is not in a file.
        /// </summary>
        void FromStream(System.IO.Stream s);
        void ToStream(System.IO.Stream s);



    }

    // PMX アップデートオブジェクト
    public enum PmxUpdateObject
    {
        /// <summary>
        /// Numbers follow declaration order from 0. None and All sit beside the per-part values, so
        /// code that switches on this enum must handle both.
        /// </summary>
        None, All, Header, ModelInfo, Vertex, Face, Material, Bone, Morph, Node, Body, Joint, SoftBody,

        // 同じ対象の別名
        AllData = All, Info = ModelInfo, DisplayNode = Node
    }

    // PMX コネクター
    public interface IPXPmxConnector
    {
        /// <summary>
        /// Returns a model object. Changes made to it are passed back through one of the Update
        /// overloads.
        /// </summary>
        IPXPmx GetCurrentState();
        string CurrentPath { get; set; }
        void Update(IPXPmx px);
        /// <summary>
        /// Updates only one part of the model: the PmxUpdateObject value picks which part, and the
        /// index picks an entry in that part's list.
        /// </summary>
        void Update(IPXPmx px, PmxUpdateObject obj, int index);
        /// <summary>
        /// Same as the single-index overload, but for several entries of the chosen part at once.
        /// </summary>
        void Update(IPXPmx px, PmxUpdateObject obj, int[] indices);
        /// <summary>
        /// LockUndo and UnlockUndo are separate calls, so if an exception is thrown between them
        /// nothing here unlocks. Call UnlockUndo from a finally block.
        /// </summary>
        void LockUndo();
        void UnlockUndo();
    }

    // プリミティブを生成する
    public interface IPXPrimitiveBuilder
    {
        /// <summary>
        /// 平面系プリミティブを生成する
        /// </summary>
        void AddPlane(int material, V3 pos, float width, float height, int uc, int vc, int dir, bool uv, IPXBone bone);
        /// <summary>
        /// 立方体プリミティブを生成する
        /// </summary>
        void AddBox(int material, V3 pos, float width, float height, float depth, IPXBone bone);
        /// <summary>
        /// 球体プリミティブを生成する
        /// </summary>
        void AddSphere(int material, V3 pos, float r, int slices, int stacks, IPXBone bone);
        /// <summary>
        /// 円柱プリミティブを生成する
        /// </summary>
        void AddCylinder(int material, V3 pos, float r1, float r2, float length, int slices, int stacks, IPXBone bone);
        /// <summary>
        /// 円環プリミティブを生成する
        /// </summary>
        void AddTorus(int material, V3 pos, float r1, float r2, int sides, int rings, IPXBone bone);
        /// <summary>
        /// 立体テキストプリミティブを生成する
        /// </summary>
        void AddText(int material, V3 pos, System.Drawing.Font font, string text, float d, float ex, IPXBone bone);
    }

    // ソフトボディ
    public interface IPXSoftBody : ICloneable
    {
        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// 英名
        /// </summary>
        string NameE { get; set; }

        /// <summary>
        /// ソフトボディの形状を指定
        /// </summary>
        SoftBodyShape Shape { get; set; }

        /// <summary>
        /// 対象となる材質
        /// </summary>
        IPXMaterial Material { get; set; }

        /// <summary>
        /// グループを指定（ボーンの剛体グループの指定とは少し異なる形式）
        /// </summary>
        int Group { get; set; }

        /// <summary>
        /// グループとの当たり判定を指定
        /// </summary>
        bool[] PassGroup { get; }

        /// <summary>
        /// フラグ B0：Bending Constraintsを有効
        /// </summary>
        bool GenerateBendingLinks { get; set; }

        /// <summary>
        /// フラグ B1：クラスターを有効
        /// </summary>
        bool GenerateClusters { get; set; }

        /// <summary>
        /// フラグ B2：コンストレイントブレンドを有効
        /// </summary>
        bool RandomizeConstraints { get; set; }

        /// <summary>
        /// リンク距離
        /// </summary>
        int BendingLinkDistance { get; set; }

        /// <summary>
        /// クラスター数
        /// </summary>
        int ClusterCount { get; set; }

        /// <summary>
        /// 全体の質量
        /// </summary>
        float TotalMass { get; set; }

        /// <summary>
        /// 衝突マージン
        /// </summary>
        float Margin { get; set; }

        /// <summary>
        /// 0：BP判定を使用
        /// 1：各面の裏表の向きも使用
        /// 2：各面の頂点ごとの向きも使用
        /// </summary>
        int AeroModel { get; set; }

        /// <summary>
        /// 排気の弾性力
        /// </summary>
        float VCF { get; set; }

        /// <summary>
        /// 排気前の空気抵抗力
        /// </summary>
        float DP { get; set; }

        /// <summary>
        /// 摩擦力
        /// </summary>
        float DG { get; set; }

        /// <summary>
        /// 揚力
        /// </summary>
        float LF { get; set; }

        /// <summary>
        /// 圧力
        /// </summary>
        float PR { get; set; }

        /// <summary>
        /// 排気体積
        /// </summary>
        float VC { get; set; }

        /// <summary>
        /// ダイナミックフリクション
        /// </summary>
        float DF { get; set; }

        /// <summary>
        /// ポーズマッチング
        /// </summary>
        float MT { get; set; }

        /// <summary>
        /// コリジョン硬さ
        /// </summary>
        float CHR { get; set; }
        
        /// <summary>
        /// キネマティック硬さ
        /// </summary>
        float KHR { get; set; }

        /// <summary>
        /// ソフト物理硬さ
        /// </summary>
        float SHR { get; set; }

        /// <summary>
        /// アンカー硬さ
        /// </summary>
        float AHR { get; set; }

        /// <summary>
        /// コリジョン部分硬さ
        /// </summary>
        float SRHR_CL { get; set; }

        /// <summary>
        /// キネマティック部分硬さ
        /// </summary>
        float SKHR_CL { get; set; }

        /// <summary>
        /// 物理部分硬さ
        /// </summary>
        float SSHR_CL { get; set; }

        /// <summary>
        /// コリジョン部分硬さ解決分割数
        /// </summary>
        float SR_SPLT_CL { get; set; }

        /// <summary>
        /// キネマティック部分硬さ解決分割数
        /// </summary>
        float SK_SPLT_CL { get; set; }

        /// <summary>
        /// 物理部分硬さ解決分割数
        /// </summary>
        float SS_SPLT_CL { get; set; }

        /// <summary>
        /// ボリューム保持分割数
        /// </summary>
        int V_IT { get; set; }

        /// <summary>
        /// 物理部分硬さ解決分割数
        /// </summary>
        int P_IT { get; set; }

        /// <summary>
        /// ドリフト分割数
        /// </summary>
        int D_IT { get; set; }

        /// <summary>
        /// クラスター分割数
        /// </summary>
        int C_IT { get; set; }

        /// <summary>
        /// 線形弾性
        /// </summary>
        float LST { get; set; }

        /// <summary>
        /// 非線形弾性
        /// </summary>
        float AST { get; set; }

        /// <summary>
        /// 体積保持
        /// </summary>
        float VST { get; set; }

        /// <summary>
        /// Each anchor ties one vertex to one body.
        /// </summary>
        IList<IPXSoftBodyAnchor> Anchors { get; }

        /// <summary>
        /// Pins are listed as vertex references.
        /// </summary>
        IList<IPXVertex> Pins { get; }
    }

    // ソフトボディアンカー
    public interface IPXSoftBodyAnchor : ICloneable
    {
        /// <summary>
        /// 対象となる剛体インデックス
        /// </summary>
        IPXBody Body { get; set; }

        /// <summary>
        /// 対象となる頂点インデックス
        /// </summary>
        IPXVertex Vertex { get; set; }

        /// <summary>
        /// Near
        /// </summary>
        bool Near { get; set; }
    }

    // UVモーフ
    public interface IPXUVMorphOffset : IPXMorphOffset, ICloneable
    {
        /// <summary>
        /// Offset has four components while IPXVertex.UV has only two; UVA1 to UVA4 are the
        /// four-component channels.
        /// </summary>
        IPXVertex Vertex { get; set; }
        /// <summary>
        /// Four components, matching the width of the UVA channels.
        /// </summary>
        V4 Offset { get; set; }
    }

    // PMX頂点
    public interface IPXVertex : ICloneable
    {
        V3 Position { get; set; }
        V3 Normal { get; set; }
        V2 UV { get; set; }
        V4 UVA1 { get; set; }
        V4 UVA2 { get; set; }
        V4 UVA3 { get; set; }
        V4 UVA4 { get; set; }
        /// <summary>
        /// Bones and weights come in matching slots: Weight1 goes with Bone1, and so on up to slot
        /// 4.
        /// </summary>
        IPXBone Bone1 { get; set; }
        IPXBone Bone2 { get; set; }
        IPXBone Bone3 { get; set; }
        IPXBone Bone4 { get; set; }
        /// <summary>
        /// Slot n's weight applies to slot n's bone, so changing a bone without its weight, or the
        /// other way round, breaks the pairing.
        /// </summary>
        float Weight1 { get; set; }
        float Weight2 { get; set; }
        float Weight3 { get; set; }
        float Weight4 { get; set; }
        /// <summary>
        /// QDEFを使用するかどうか
        /// </summary>
        bool QDEF { get; set; }
        /// <summary>
        /// SDEFを使用するかどうか
        /// </summary>
        /// <remarks>Sdef同士はweight-normalizationしない.</remarks>
        bool SDEF { get; set; }
        /// <summary>
        /// SDEFの中心座標値
        /// </summary>
        V3 SDEF_C { get; set; }
        /// <summary>
        /// SDEFの参照点0座標値
        /// </summary>
        V3 SDEF_R0 { get; set; }
        /// <summary>
        /// SDEFの参照点1座標値
        /// </summary>
        V3 SDEF_R1 { get; set; }
        /// <summary>
        /// エッジ samples (0.0f~2.0f)
        /// </summary>
        float EdgeScale { get; set; }
    }

    // 頂点モーフ
    public interface IPXVertexMorphOffset : IPXMorphOffset, ICloneable
    {
        /// <summary>
        /// Per-vertex position offset; its three components match Position.
        /// </summary>
        IPXVertex Vertex { get; set; }
        V3 Offset { get; set; }
    }

    // ジョイント
    public enum JointKind : int
    {
        /// <summary>
        /// No explicit values are given, so each member's number follows declaration order starting
        /// at 0. Inserting or reordering members changes the number of every member after it.
        /// </summary>
        Sp6DOF, G6DOF, P2P, ConeTwist, Slider, Hinge
    }

    // モーフ種類
    public enum MorphKind
    {
        /// <summary>
        /// Numbers follow declaration order from 0, so reordering changes the value of every member
        /// after the change.
        /// </summary>
        Group, Vertex, Bone, UV, UVA1, UVA2, UVA3, UVA4, Material, Flip, Impulse
    }

    // プリミティブ種類
    public enum PrimitiveType : int
    {
        /// <summary>
        /// The values are given explicitly, so they stay fixed even if members are reordered.
        /// </summary>
        Tri = 0, Point = 1, Line = 2
    }

    // ソフトボディの種類
    public enum SoftBodyShape : int
    {
        /// <summary>
        /// 布
        /// </summary>
        TriMesh = 0,
        /// <summary>
        /// ロープ
        /// </summary>
        Rope = 1
    }

    // スフィアモード
    public enum SphereType : int
    {
        /// <summary>
        /// The values are given explicitly, so they stay fixed even if members are reordered.
        /// </summary>
        None = 0, Mul = 1, Add = 2, SubTex = 3
    }

}

namespace PEPlugin.View
{
    // アンチエイリアシングの種類
    public enum AntiAliasingType
    {
        /// <summary>
        /// Numbers follow declaration order from 0, so None is 0 and x16 is 4.
        /// </summary>
        None, x2, x4, x8, x16
    }

    // FillMode の状態
    public enum FillMode
    {
        /// <summary>
        /// Numbers follow declaration order from 0, so reordering changes them.
        /// </summary>
        Solid, Flat, WireFrame, WirePlus, Wire2
    }

    // 基本となるウィンドウ用のコネクター
    public interface IPEBaseWindowConnector
    {
        /// <summary>
        /// ウィンドウの表示と非表示を変更します。
        /// </summary>
        bool Visible { get; set; }
        /// <summary>
        /// ウィンドウのスクリーン上の座標を変更します。
        /// </summary>
        System.Drawing.Point Location { get; set; }
        /// <summary>
        /// ウィンドウにフォーカスを移動します。
        /// </summary>
        bool Focus();
    }

    // PMD,PMX编辑器 コネクター
    public interface IPEPMDViewConnector : IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
    {
        /// <summary>
        /// Redraw only. The UpdateModel family below is for model data changes.
        /// </summary>
        void UpdateView();



        /// <summary>
        /// Refreshes the whole model. The methods below refresh one kind of data each.
        /// </summary>
        void UpdateModel();
        void UpdateModel_Vertex();
        void UpdateModel_Bone();
        void UpdateModel_Weight();
        void UpdateModel_Body();
        void UpdateModel_Joint();
        /// <summary>
        /// Refreshes one material, chosen by its index in the material list.
        /// </summary>
        void UpdateModel_Material(int index);

        /// <summary>
        /// The scale factor is passed to the view.
        /// </summary>
        void UpdateModelSize(float scale);

        // オブジェクト選択, 指定
        int[] GetVertexIndices();
        /// <summary>
        /// Selection methods take and return arrays of indices into the model's lists.
        /// </summary>
        void SetVertexIndices(int[] indices);
        int[] GetSelectedVertexIndices();
        void SetSelectedVertexIndices(int[] indices);
        int[] GetSelectedFaceIndices();
        void SetSelectedFaceIndices(int[] indices);
        int[] GetSelectedBoneIndices();
        void SetSelectedBoneIndices(int[] indices);
        /// <summary>
        /// Read-only array. IPXBodyJointVisibleChange provides getter and setter methods for the
        /// same kind of flags.
        /// </summary>
        bool[] BodyVisible { get; }
        /// <summary>
        /// Single-index form. The array methods below handle several indices.
        /// </summary>
        int SelectedBodyIndex { get; set; }
        int SelectedJointIndex { get; set; }
        void SetSelectedBodyIndices(int[] indices);
        void SetSelectedJointIndices(int[] indices);
        int[] GetSelectedBodyIndices();
        int[] GetSelectedJointIndices();

        /// <summary>
        /// Camera vectors can be set one at a time, or all three together with SetCameraView.
        /// </summary>
        IPEVector3 CameraRotateCenter { get; set; }
        IPEVector3 CameraTarget { get; set; }
        IPEVector3 CameraPosition { get; set; }
        IPEVector3 CameraUpVector { get; set; }
        void SetCameraView(IPEVector3 target, IPEVector3 position, IPEVector3 upVector);
        bool IsShaderMode { get; }
        /// <summary>
        /// Returns an array of vectors, one per view axis.
        /// </summary>
        IPEVector3[] GetViewAxis();

        bool EnableHandleEdit { get; set; }

        /// <summary>
        /// Reports whether the motion view is already started. There are three BootupVmdView
        /// overloads: no model, a PMD model or a PMX model.
        /// </summary>
        bool IsVmdViewBootup { get; }
        void BootupVmdView();
        void BootupVmdView(IPEPmd pmd, IPEVmd vmd);
        void BootupVmdView(IPXPmx pmx, IPEVmd vmd);
        /// <summary>
        /// Play and stop are separate calls, so the caller keeps track of which one was last
        /// called.
        /// </summary>
        void PlayVmdView();
        void StopVmdView();
        bool ShowBoneVmdView { get; set; }
        bool EnableCameraVmdView { get; set; }
        /// <summary>
        /// begin and end are frame numbers. One overload takes a VME script, the other a
        /// precomputed result.
        /// </summary>
        void SetVmeEvent(IPEVme vme, int begin, int end);
        void SetVmeEvent(IPEVmeResult result, int begin, int end);
    }

    /// <summary>
    /// パーツセレクトのオブジェクトの種類
    /// </summary>
    public enum PartsSelectObject
    {
        /// <summary>
        /// Numbers follow declaration order from 0, so reordering changes them.
        /// </summary>
        All, Range, Material, Bone, Expression
    }


    /// <summary>
    /// PMD 編集ウィンドウを実装する為のツールヘルパー
    /// </summary>
    public interface IPEPMDViewHelper
    {
        /// <summary>
        /// 頂点編集ウィンドウコネクター
        /// </summary>
        IPEVertexEditConnector VertexEdit { get; }
        /// <summary>
        /// パーツセレクトウィンドウコネクター
        /// </summary>
        IPEPartsSelectConnector PartsSelect { get; }
        /// <summary>
        /// サブビューウィンドウコネクター
        /// </summary>
        IPESubViewConnector SubView { get; }
        /// <summary>
        /// サブビューウィンドウ設定コネクター
        /// </summary>
        IPEViewSettingConnector SubViewSetting { get; }
        /// <summary>
        /// 頂点ガイドウィンドウのコネクター
        /// </summary>
        IPEVertexGuideConnector VertexGuide { get; }
        /// <summary>
        /// ウェイト編集ウィンドウのコネクター
        /// </summary>
        IPEWeightEditConnector WeightEdit { get; }
        /// <summary>
        /// オブジェクト選択ウィンドウのコネクター
        /// </summary>
        IPEObjectSelectConnector ObjectSelect { get; }
        /// <summary>
        /// 拡張編集ウィンドウのコネクター
        /// </summary>
        IPEExtensionEditConnector ExtensionEdit { get; }
    }

    /// <summary>
    /// パーツ選択ウィンドウのコネクター
    /// </summary>
    public interface IPEPartsSelectConnector : IPEBaseWindowConnector
    {
        /// <summary>
        /// 選択オブジェクトの種類
        /// </summary>
        PartsSelectObject SelectObject { get; set; }
        /// <summary>
        /// パーツ選択のレンジの開始インデックス
        /// </summary>
        int RangeBegin { get; set; }
        /// <summary>
        /// パーツ選択のレンジの終了インデックス
        /// </summary>
        int RangeEnd { get; set; }
        /// <summary>
        /// パーツ選択の材料アイテムの数
        /// </summary>
        int MaterialItemsCount { get; }
        /// <summary>
        /// パーツ選択のボーンアイテムの数
        /// </summary>
        int BoneItemsCount { get; }
        /// <summary>
        /// パーツ選択の表情アイテムの数
        /// </summary>
        int ExpressionItemsCount { get; }
        /// <summary>
        /// パーツ選択の選択表示されている材料アイテムのインデックス番号
        /// </summary>
        int SelectedMaterialIndex { get; set; }
        /// <summary>
        /// パーツ選択の選択表示されているボーンアイテムのインデックス番号
        /// </summary>
        int SelectedBoneIndex { get; set; }
        /// <summary>
        /// パーツ選択の選択表示されている表情アイテムのインデックス番号
        /// </summary>
        int SelectedExpressionIndex { get; set; }
        /// <summary>
        /// パーツ選択の、チェックされている材料アイテムのインデックス番号配列
        /// </summary>
        /// <returns>インデックス番号配列</returns>
        int[] GetCheckedMaterialIndices();
        /// <summary>
        /// パーツ選択の、チェックされている材料アイテムのインデックス番号をセット
        /// </summary>
        /// <param name="indices">インデックス番号配列</param>
        void SetCheckedMaterialIndices(int[] indices);
        /// <summary>
        /// パーツ選択の、チェックされているボーンアイテムのインデックス番号配列
        /// </summary>
        /// <returns>インデックス番号配列</returns>
        int[] GetCheckedBoneIndices();
        /// <summary>
        /// パーツ選択の、チェックされているボーンアイテムのインデックス番号を配列でセット
        /// </summary>
        /// <param name="indices">インデックス番号</param>
        void SetCheckedBoneIndices(int[] indices);
        /// <summary>
        /// パーツ選択の、チェックされている表情アイテムのインデックス番号配列
        /// </summary>
        /// <returns>インデックス番号配列</returns>
        int[] GetCheckedExpressionIndices();
        /// <summary>
        /// パーツ選択の、チェックされている表情アイテムのインデックス番号を配列でセット
        /// </summary>
        /// <param name="indices">インデックス番号</param>
        void SetCheckedExpressionIndices(int[] indices);
        /// <summary>
        /// パーツ選択の選択表示されているパーツの表示
        /// </summary>
        bool SelectedPartsVisible { get; set; }
        /// <summary>
        /// ボーンが選択状態か
        /// </summary>
        bool BoneSelected { get; set; }
    }

    /// <summary>
    /// サイズの変更できるウィンドウのコネクター
    /// </summary>
    public interface IPESizableWindowConnector : IPEBaseWindowConnector
    {
        /// <summary>
        /// ウィンドウのサイズを取得または設定します。
        /// </summary>
        System.Drawing.Size Size { get; set; }
        /// <summary>
        /// ウィンドウの通常, 最大, 最小表示を変更します。
        /// </summary>
        System.Windows.Forms.FormWindowState WindowState { get; set; }
    }

    /// <summary>
    /// PMD 編集ウィンドウに実装される機能の共通部分の契約
    /// </summary>
    public interface IPESubViewConnector : IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
    {
        /// <summary>
        /// 親フォームから再描画を促された場合に最低限実行しなければならないメソッド
        /// </summary>
        void UpdateView();
    }

    /// <summary>
    /// PMD 編集ウィンドウに実装される機能の共通部分の契約
    /// </summary>
    public interface IPETransformViewConnector : IPESizableWindowConnector, IPEBaseWindowConnector, IPXBodyJointVisibleChange
    {
        /// <summary>
        /// 親フォームから再描画を促された場合に最低限実行しなければならないメソッド
        /// </summary>
        void UpdateView();
    }

    /// <summary>
    /// Chooses whether the vertex edit window acts on vertices or on bones.
    /// </summary>
    public enum VertexEditObject
    {
        /// <summary>
        /// Numbers follow declaration order from 0, so Vertex is 0 and Bone is 1.
        /// </summary>
        Vertex, Bone
    }

    /// <summary>
    /// 頂点編集ウィンドウのコネクター
    /// </summary>
    public interface IPEVertexEditConnector : IPEBaseWindowConnector
    {
        /// <summary>
        /// 頂点編集対象オブジェクト
        /// </summary>
        VertexEditObject EditObject { get; set; }

        /// <summary>
        /// Step sizes used by the edit operations.
        /// </summary>
        float MoveOffset { get; set; }
        float RotateOffset { get; set; }
        float ScaleOffset { get; set; }

        float RotateNormalOffset { get; set; }
        float NormalAxisMoveOffset { get; set; }

        bool ControlYDirection { get; set; }

        bool NormalControlXDirection { get; set; }

        bool CenterOrigin { get; set; }

        bool MirrorMode { get; set; }

        /// <summary>
        /// Each operation has a parameterless overload and an overload that takes an explicit
        /// value.
        /// </summary>
        IPEVector3 MoveValue { get; set; }
        IPEVector3 RotateValue { get; set; }
        IPEVector3 ScaleValue { get; set; }
        IPEVector3 CenterValue { get; set; }
        void Move();
        void Move(IPEVector3 val);
        void Rotate();
        void Rotate(IPEVector3 rot);
        void Scaling();
        void Scaling(IPEVector3 val);
        IPEVector3 RotateNormalValue { get; set; }
        void RotateNormal();
        void RotateNormal(IPEVector3 rot);
        float MoveNormalAxisValue { get; set; }
        void MoveNormalAxis();
        void MoveNormalAxis(float val);
        /// <summary>
        /// num picks a memory slot, and the indices array is stored in or read from that slot.
        /// </summary>
        int[] GetVertexMemory(int num);
        void SetVertexMemory(int num, int[] indices);
    }

    /// <summary>
    /// 頂点ガイドウィンドウのコネクター
    /// </summary>
    public interface IPEVertexGuideConnector : IPEBaseWindowConnector
    {
        /// <summary>
        /// 頂点ガイドウィンドウの「カレント選択頂点を取得」メソッドを呼び出す
        /// </summary>
        void GetSelectedCurrentVertex();
        /// <summary>
        /// 頂点ガイドウィンドウの「頂点を選択」メソッドを呼び出す
        /// </summary>
        void SelectVertex();
        /// <summary>
        /// 頂点ガイドに格納されている頂点インデックス番号の配列を取得
        /// </summary>
        /// <returns>頂点インデックス番号の配列</returns>
        int[] GetVertexIndices();
        /// <summary>
        /// 頂点ガイドにテンポラリーとして保持されている頂点インデックス番号の配列をセット
        /// </summary>
        /// <param name="indices">頂点インデックス番号の配列</param>
        void SetVertexIndices(int[] indices);
    }

    /// <summary>
    /// Type of the ToonType view setting.
    /// </summary>
    public enum ToonType
    {
        /// <summary>
        /// Numbers follow declaration order from 0, so None is 0.
        /// </summary>
        None, Type1, Type2
    }

    /// <summary>
    /// ウェイト編集ウィンドウのコネクター
    /// </summary>
    public interface IPEWeightEditConnector : IPEBaseWindowConnector
    {
        /// <summary>
        /// ウェイト編集ウィンドウで描画モードにして使用する場合の、描画状態にしたり解除したりできるフラグ
        /// </summary>
        bool Drawing { get; set; }
        /// <summary>
        /// 描画モードを開始します
        /// </summary>
        void BeginDraw();
        /// <summary>
        /// 描画モードを終了します
        /// </summary>
        void EndDraw();
        /// <summary>
        /// 描画の半径
        /// </summary>
        /// <remarks>1～の値</remarks>
        int DrawSize { get; set; }
        /// <summary>
        /// ウェイト編集ウィンドウのプリセット筆圧がセンタリングされているかどうか
        /// </summary>
        bool IsGradation { get; set; }
        /// <summary>
        /// ウェイト編集ウィンドウの、描画に使用するウェイト値
        /// </summary>
        /// <remarks>0～100の値</remarks>
        int WeightValue { get; set; }
        /// <summary>
        /// 塗布開始
        /// </summary>
        bool Spray { get; set; }
        /// <summary>
        /// 塗布開始
        /// </summary>
        void SprayOn();
        /// <summary>
        /// 塗布停止
        /// </summary>
        void SprayOff();
        /// <summary>
        /// 塗布する強さ
        /// </summary>
        int SprayPower { get; set; }
        /// <summary>
        /// 塗布の頻度
        /// </summary>
        int SprayInterval { get; set; }
        /// <summary>
        /// 塗布にオフセットを加えるか
        /// </summary>
        bool SprayOffset { get; set; }
    }

    /// <summary>
    /// ウィンドウの各表示機能
    /// </summary>
    public interface IPEViewSettingConnector : IPEBaseWindowConnector
    {
        /// <summary>
        /// 表示設定タブの選択インデックス
        /// </summary>
        int SelectedTabPage { get; set; }

        /// <summary>
        /// 背景色
        /// </summary>
        System.Drawing.Color BackColor { get; set; }
        /// <summary>
        /// アンビエント色
        /// </summary>
        System.Drawing.Color AmbientColor { get; set; }
        /// <summary>
        /// ライト色
        /// </summary>
        System.Drawing.Color LightColor { get; set; }
        /// <summary>
        /// ライト方向
        /// </summary>
        IPEVector3 LightDirection { get; set; }
        /// <summary>
        /// Resets the lighting settings above.
        /// </summary>
        void InitializeLight();

        /// <summary>
        /// ボーンの表示
        /// </summary>
        bool Visible_Bone { get; set; }
        /// <summary>
        /// 全ての頂点の表示
        /// </summary>
        bool Visible_Vertex { get; set; }
        /// <summary>
        /// 選択頂点の表示
        /// </summary>
        bool Visible_SelectedVertex { get; set; }
        /// <summary>
        /// 非可視頂点の表示
        /// </summary>
        bool Visible_UnvisibleVertex { get; set; }
        /// <summary>
        /// 選択面の表示
        /// </summary>
        bool Visible_SelectedFace { get; set; }
        /// <summary>
        /// 法線の表示
        /// </summary>
        bool Visible_Normal { get; set; }
        /// <summary>
        /// 選択法線の表示
        /// </summary>
        bool Visible_SelectedNormal { get; set; }

        /// <summary>
        /// 剛体の表示
        /// </summary>
        bool Visible_Body { get; set; }
        /// <summary>
        /// ソリッドの剛体表示
        /// </summary>
        bool Visible_SolidBody { get; set; }
        /// <summary>
        /// ジョイントの表示
        /// </summary>
        bool Visible_Joint { get; set; }

        /// <summary>
        /// ウェイトマップの表示
        /// </summary>
        bool Visible_WeightMap { get; set; }
        /// <summary>
        /// ウェイトが乗っている頂点のみ表示
        /// </summary>
        bool OnlyWeighting { get; set; }
        /// <summary>
        /// ウェイトの無い(割り当てられていない)頂点の、表示色
        /// </summary>
        System.Drawing.Color NonWeightingVertexColor { get; set; }

        /// <summary>
        /// Display settings with no other description.
        /// </summary>
        float ModelSize { get; set; }
        float Perspective { get; set; }
        AntiAliasingType AAType { get; set; }
        bool ColorBlending { get; set; }
        FillMode FillMode { get; set; }

        /// <summary>
        /// Sizes and colours for points, normals and joints.
        /// </summary>
        float VertexPointSize { get; set; }
        System.Drawing.Color VertexPointColor { get; set; }
        System.Drawing.Color SelectedVertexPointColor { get; set; }
        float NormalLength { get; set; }
        System.Drawing.Color NormalColor { get; set; }
        System.Drawing.Color SelectedNormalColor { get; set; }
        float JointPointSize { get; set; }
        ToonType ToonType { get; set; }
        bool Edge { get; set; }
        float EdgeSize { get; set; }

        /// <summary>
        /// LoadViewSetting returns a bool, while SaveViewSetting returns nothing, so only loading
        /// reports success.
        /// </summary>
        void InitializeViewSetting();
        bool LoadViewSetting(string path);
        void SaveViewSetting(string path);

    }

    /// <summary>
    /// ボディ・ジョイントの表示.非表示のみ可能な操作を実装する
    /// </summary>
    public interface IPXBodyJointVisibleChange
    {
        /// <summary>
        /// 剛体の表示フラグ配列を取得
        /// </summary>
        /// <returns><b>bool</b>配列(可視状態は表示)</returns>
        bool[] GetBodyVisibles();
        /// <summary>
        /// 剛体の表示フラグ配列を設定(可視状態は表示)
        /// </summary>
        /// <param name="v"><b>bool</b>配列(可視状態は表示)</param>
        void SetBodyVisibles(bool[] v);
        /// <summary>
        /// ジョイントの表示フラグ配列を取得
        /// </summary>
        /// <returns><b>bool</b>配列(可視状態は表示)</returns>
        bool[] GetJointVisibles();
        /// <summary>
        /// ジョイントの表示フラグ配列を設定(可視状態は表示)
        /// </summary>
        /// <param name="v"><b>bool</b>配列(可視状態は表示)</param>
        void SetJointVisibles(bool[] v);

    }

    /// <summary>
    /// PMX 編集ウィンドウに実装される機能のコネクタ
    /// </summary>
    public interface IPXPmxViewConnector : IPEPMDViewConnector
    {
        /// <summary>
        /// PMX 編集ウィンドウの現在のビュー変換行列を取得
        /// </summary>
        /// <param name="screen">取得したいビュー(0:メイン 1:サブ)</param>
        /// <returns>変換行列</returns>
        M GetViewMatrix(int screen = 0);
        /// <summary>
        /// PMX 編集ウィンドウの現在の射影変換行列を取得
        /// </summary>
        /// <param name="screen">取得したいビュー(0:メイン 1:サブ)</param>
        /// <returns>変換行列</returns>
        M GetProjectionMatrix(int screen = 0);
    }

    /// <summary>
    /// PMX編集ウィンドウを実装する為のツールヘルパー
    /// </summary>
    public interface IPXPmxViewHelper
    {
        /// <summary>
        /// 従来のPMDツールの機能を実装するヘルパー
        /// </summary>
        IPEPMDViewHelper PMDHelper { get; }

    }

    /// <summary>
    /// PMEditor View インスタンスにアクセスする統合ポイント。
    /// </summary>
    public interface IPEViewConnector
    {
        /// <summary>
        /// PMX window, its settings and its helper.
        /// </summary>
        IPXPmxViewConnector PmxView { get; }
        IPEViewSettingConnector PmxViewSetting { get; }
        IPXPmxViewHelper PmxViewHelper { get; }

        /// <summary>
        /// Transform window and its settings.
        /// </summary>
        IPETransformViewConnector TransformView { get; }
        IPEViewSettingConnector TransformViewSetting { get; }

        /// <summary>
        /// PMD window, its settings and its helper.
        /// </summary>
        IPEPMDViewConnector PMDView { get; }
        IPEViewSettingConnector PMDViewSetting { get; }
        IPEPMDViewHelper PMDViewHelper { get; }
    }

}

namespace PEPlugin.Vmd
{
    // VMD
    public interface IPEVmd : ICloneable
    {
        /// <summary>
        /// モデル名を取得または設定します。
        /// </summary>
        string ModelName { get; set; }
        /// <summary>
        /// ボーンキーを取得します。
        /// </summary>
        IList<IPEVmdBoneKey> Bone { get; }
        /// <summary>
        /// モーフキーを取得します。
        /// </summary>
        IList<IPEVmdMorphKey> Morph { get; }
        /// <summary>
        /// カメラキーを取得します。
        /// </summary>
        IList<IPEVmdCameraKey> Camera { get; }
        /// <summary>
        /// 照明キーを取得します。
        /// </summary>
        IList<IPEVmdLightKey> Light { get; }
        /// <summary>
        /// セルフシャドウキーを取得します。
        /// </summary>
        IList<IPEVmdSelfShadowKey> SelfShadow { get; }
        /// <summary>
        /// 可視/IKキーを取得します。
        /// </summary>
        IList<IPEVmdVisibleIKKey> VisibleIK { get; }
        /// <summary>
        /// ファイルのパスを取得または設定します。
        /// </summary>
        string FilePath { get; set; }

        /// <summary>
        /// 指定したボーン名を内部のボーン名配列にセットします。
        /// </summary>
        /// <param name="names">ボーン名配列</param>
        void SetBoneNames(string[] names);

        /// <summary>
        /// 指定したボーンインデックスに対応するボーン名を取得します。
        /// </summary>
        /// <param name="index">ボーンインデックス。</param>
        /// <returns>ボーン名。</returns>
        string GetBoneName(int index);

        /// <summary>
        /// 内部のボーン名配列を取得します。
        /// </summary>
        /// <returns>ボーン名配列。</returns>
        string[] GetBoneNames();

        /// <summary>
        /// 指定したボーン名に対応するインデックスを取得します。
        /// </summary>
        /// <param name="name">ボーン名。</param>
        /// <returns>ボーンインデックス。</returns>
        int GetBoneIndex(string name);

        /// <summary>
        /// 指定したモーフ名を内部のモーフ名配列にセットします。
        /// </summary>
        /// <param name="names">モーフ名配列</param>
        void SetMorphNames(string[] names);

        /// <summary>
        /// 指定したモーフインデックスに対応するモーフ名を取得します。
        /// </summary>
        /// <param name="index">モーフインデックス。</param>
        /// <returns>モーフ名。</returns>
        string GetMorphName(int index);

        /// <summary>
        /// 内部のモーフ名配列を取得します。
        /// </summary>
        /// <returns>モーフ名配列。</returns>
        string[] GetMorphNames();

        /// <summary>
        /// 指定したモーフ名に対応するインデックスを取得します。
        /// </summary>
        /// <param name="name">モーフ名。</param>
        /// <returns>モーフインデックス。</returns>
        int GetMorphIndex(string name);

        /// <summary>
        /// 参照したPmdファイルから、ボーン名とモーフ名をセットします。
        /// </summary>
        /// <param name="pmd">参照するPmdファイル。</param>
        void SetNamesFromPmd(IPEPmd pmd);

        /// <summary>
        /// 指定したPmdファイルから、キーを初期化します。
        /// </summary>
        /// <param name="pmd">初期化するキーを持ったPmdファイル</param>
        void Init(IPEPmd pmd);

        /// <summary>
        /// 指定したPmxファイルから、キーを初期化します。
        /// </summary>
        /// <param name="pmx">初期化するキーを持ったPmxファイル</param>
        void Init(P.Pmx.IPXPmx pmx);

        /// <summary>
        /// すべてのキーをクリアします。
        /// </summary>
        void ClearKeys();

        /// <summary>
        /// キーのフレーム番号を0以上に正規化します。
        /// </summary>
        void NormalizeKeys();

        /// <summary>
        /// 最初にキーが入力されているフレーム番号から、キーが始まるようにトリムします。
        /// </summary>
        void TrimStartBlankKeys();

        /// <summary>
        /// キーを正規化し、最後のフレーム番号が0の時に、値が0のキーを足してトリムします。
        /// </summary>
        void TrimKeys();

        /// <summary>
        /// ボーンキーのみを正規化し、最後のフレーム番号が0の時に、値が0のキーを足してトリムします。
        /// </summary>
        void TrimBoneKeys();

        /// <summary>
        /// モーフキーのみを正規化し、最後のフレーム番号が0の時に、値が0のキーを足してトリムします。
        /// </summary>
        void TrimMorphKeys();

        /// <summary>
        /// カメラキーのみを正規化し、最後のフレーム番号が0の時に、値が0のキーを足してトリムします。
        /// </summary>
        void TrimCameraKeys();

        /// <summary>
        /// 照明キーのみを正規化し、最後のフレーム番号が0の時に、値が0のキーを足してトリムします。
        /// </summary>
        void TrimLightKeys();

        /// <summary>
        /// カメラと照明の、モデル名フィールドをセットします。
        /// </summary>
        void SetModelNameForCameraLight();

        /// <summary>
        /// 指定したファイルからVMDクラスに読み込みます。
        /// </summary>
        /// <param name="path">ファイル名</param>
        void FromFile(string path);

        /// <summary>
        /// VMDをファイルに書き込みます。
        /// </summary>
        /// <param name="path">ファイル名</param>
        void ToFile(string path, bool trimKeys = true);
    }

    // フレームキー
    public interface IPEVmdFrameKey : IComparable<IPEVmdFrameKey>, ICloneable
    {
        /// <summary>
        /// キーのフレームインデックスを取得または設定します。
        /// </summary>
        int FrameIndex { get; set; }
    }

    // ボーンキー
    public interface IPEVmdBoneKey : IPEVmdFrameKey, IComparable<IPEVmdBoneKey>
    {
        /// <summary>
        /// キーのボーンインデックスを取得または設定します。
        /// </summary>
        int BoneIndex { get; set; }
        /// <summary>
        /// 移動量
        /// </summary>
        IPEVector3 Translation { get; set; }
        /// <summary>
        /// 回転量
        /// </summary>
        IPEQuaternion Rotation { get; set; }
        /// <summary>
        /// 移動量xのIPL
        /// </summary>
        IPEVmdIPL IplX { get; set; }
        /// <summary>
        /// 移動量yのIPL
        /// </summary>
        IPEVmdIPL IplY { get; set; }
        /// <summary>
        /// 移動量zのIPL
        /// </summary>
        IPEVmdIPL IplZ { get; set; }
        /// <summary>
        /// 回転量のIPL
        /// </summary>
        IPEVmdIPL IplR { get; set; }
        /// <summary>
        /// 物理演算オフ(true)かどうか
        /// </summary>
        bool PhysicsOff { get; set; }
    }

    // ボーンキーの姿勢
    public interface IPEVmdBonePoseState
    {
        /// <summary>
        /// Fills the pose state from one bone's keys in a motion. The bone is chosen by its index.
        /// </summary>
        void FromVmd(IPEVmd vmd, int boneIndex);
        /// <summary>
        /// Pose arrays can be written in and read back out.
        /// </summary>
        void FromPoseArray(P.PEVmdBonePose[] arr);
        P.PEVmdBonePose[] ToPoseArray();
        /// <summary>
        /// startOffset defaults to 0.
        /// </summary>
        IPEVmdBoneKey[] ToBoneKeyArray(int boneIndex, int startOffset = 0);
        void Clear();
        /// <summary>
        /// Returns the pose at a frame number.
        /// </summary>
        P.PEVmdBonePose GetPose(int frame);
    }

    // カメラキー
    public interface IPEVmdCameraKey : IPEVmdFrameKey, IComparable<IPEVmdCameraKey>
    {
        /// <summary>
        /// 距離
        /// </summary>
        float Distance { get; set; }
        /// <summary>
        /// ビュー中心位置
        /// </summary>
        IPEVector3 Position { get; set; }
        /// <summary>
        /// 回転情報
        /// </summary>
        IPEVector3 Angle { get; set; }
        /// <summary>
        /// 視野角
        /// </summary>
        int FOV { get; set; }
        /// <summary>
        /// パース
        /// </summary>
        bool IsPers { get; set; }

        /// <summary>
        /// 中心位置xのIPL
        /// </summary>
        IPEVmdIPL IplX { get; set; }
        /// <summary>
        /// 中心位置yのIPL
        /// </summary>
        IPEVmdIPL IplY { get; set; }
        /// <summary>
        /// 中心位置zのIPL
        /// </summary>
        IPEVmdIPL IplZ { get; set; }
        /// <summary>
        /// 回転情報のIPL
        /// </summary>
        IPEVmdIPL IplR { get; set; }
        /// <summary>
        /// 距離のIPL
        /// </summary>
        IPEVmdIPL IplD { get; set; }
        /// <summary>
        /// 視野角のIPL
        /// </summary>
        IPEVmdIPL IplFOV { get; set; }
    }

    /// <summary>
    /// 可視・IKキーのIKフレームのEnableフィールド
    /// </summary>
    public interface IPEVmdIKEnable : ICloneable
    {
        /// <summary>
        /// IKボーンのインデックス
        /// </summary>
        int IKBoneIndex { get; set; }
        /// <summary>
        /// IKのオンオフ
        /// </summary>
        bool Enable { get; set; }
    }

    /// <summary>
    /// IPLクラスは、補間パラメータの2つのX軸の座標からなるリストを含んだ座標クラスを扱うクラスです。
    /// </summary>
    public interface IPEVmdIPL : ICloneable
    {
        /// <summary>
        /// Interpolation control point coordinates, stored as ints.
        /// </summary>
        int X1 { get; set; }
        int Y1 { get; set; }
        int X2 { get; set; }
        int Y2 { get; set; }
        /// <summary>
        /// Sets the control points to a straight-line interpolation.
        /// </summary>
        void SetLinear();
    }

    // 照明キー
    public interface IPEVmdLightKey : IPEVmdFrameKey, IComparable<IPEVmdLightKey>
    {
        /// <summary>
        /// 照明色
        /// </summary>
        IPEVector3 Color { get; set; }
        /// <summary>
        /// 照明方向
        /// </summary>
        IPEVector3 Direction { get; set; }
    }

    // モーフキー
    public interface IPEVmdMorphKey : IPEVmdFrameKey, IComparable<IPEVmdMorphKey>
    {
        /// <summary>
        /// モーフキーのモーフインデックス
        /// </summary>
        int MorphIndex { get; set; }
        /// <summary>
        /// 値を取得または設定します。
        /// </summary>
        float Value { get; set; }
    }

    // セルフシャドウキー
    public interface IPEVmdSelfShadowKey : IPEVmdFrameKey, IComparable<IPEVmdSelfShadowKey>
    {
        /// <summary>
        /// モード
        /// 0 = OFF
        /// 1 = モード１(OFF ~ 32768)
        /// 2 = モード２(OFF ~ 0.9999)
        /// </summary>
        int Mode { get; set; }
        /// <summary>
        /// 距離
        /// </summary>
        float Distance { get; set; }
    }

    // 可視・IKキー
    public interface IPEVmdVisibleIKKey : IPEVmdFrameKey, IComparable<IPEVmdVisibleIKKey>
    {
        /// <summary>
        /// 表示
        /// </summary>
        bool Visible { get; set; }
        /// <summary>
        /// IK情報の配列
        /// </summary>
        IPEVmdIKEnable[] IK { get; }
        /// <summary>
        /// IK情報の配列をセットします。
        /// </summary>
        /// <param name="indices">IK情報のIKBoneIndexプロパティの配列</param>
        /// <param name="enable">IK情報のEnableプロパティの配列</param>
        void SetIK(int[] indices, bool[] enable);
    }

}

namespace PEPlugin.Vme
{
    // VME
    public interface IPEVme : IPEVmeObject
    {
        /// <summary>
        /// Returns the element it creates, which is the same type Remove methods take.
        /// </summary>
        IPEVmeBone AddBone(string name, SlimDX.Vector3 pos);
        void RemoveBone(IPEVmeBone bone);
        IPEVmeSingleValueElement AddMorph(string name);
        void RemoveMorph(IPEVmeSingleValueElement morph);

        /// <summary>
        /// PMD and PMX references, each with its own flag.
        /// </summary>
        Pmd.IPEPmd Pmd { get; }
        bool EnablePmd { get; }
        P.Pmx.IPXPmx Pmx { get; }
        bool EnablePmx { get; }

        /// <summary>
        /// イベントの最終フレームを取得します。
        /// </summary>
        int LastFrame { get; }

        /// <summary>
        /// 初期化します。
        /// </summary>
        /// <param name="pmd">参照先のPMD。未指定の場合はnull。</param>
        void Init(Pmd.IPEPmd pmd = null);
        /// <summary>
        /// 初期化します(PMX)
        /// </summary>
        /// <param name="pmx">参照先のPMX。未指定の場合はnull。</param>
        void InitFromPmx(P.Pmx.IPXPmx pmx = null);
        /// <summary>
        /// VMEの内容をクリアし、初期化状態になります。
        /// </summary>
        void Clear();


        /// <summary>
        /// Whole-set and index-list overloads. The last group created is exposed through the getter
        /// below.
        /// </summary>
        IPEVmeGroupBone CreateGroupBone(bool all = true);
        IPEVmeGroupBone CreateGroupBone(params int[] index);
        IPEVmeGroupBone GroupBone { get; }

        /// <summary>
        /// Same pattern as CreateGroupBone, for morphs.
        /// </summary>
        IPEVmeGroupMorph CreateGroupMorph(bool all = true);
        IPEVmeGroupMorph CreateGroupMorph(params int[] index);
        IPEVmeGroupMorph GroupMorph { get; }


        /// <summary>
        /// VMDから、割り当てられたすべてのVMEElementのキーデータの割り当てを行います。
        /// </summary>
        /// <param name="vmd">設定するVMD。</param>
        void SetVmd(IPEVmd vmd);

        /// <summary>
        /// 事前計算済みの実行結果をセットします。
        /// </summary>
        /// <param name="result">セットする実行結果。</param>
        void SetVmeResult(IPEVmeResult result);

        /// <summary>
        /// 指定した区間をプレビュー実行し、実行結果を返します。
        /// </summary>
        /// <param name="begin">プレビューする区間のフレーム。</param>
        /// <param name="end">プレビューする区間のフレーム。</param>
        IPEVmeResult Run(int begin, int end);
        /// <summary>
        /// 設定された区間をプレビュー実行し、実行結果を返します。
        /// </summary>
        IPEVmeResult Run();

        /// <summary>
        /// PMDビューヘルパーにオーバーロードして割り込み処理（ビューワーに描画してもらう）を行い、
        /// 実行結果をVMEオブジェクトにセットします。実行結果の返却はしません。
        /// </summary>
        /// <param name="pmd">ビューワーに描画してもらうPMD。</param>
        /// <param name="option">どのように描画するか指定する。未指定の場合はnull。</param>
        /// <returns>プレビューが正常に終了した場合はTrue。</returns>
        bool Preview(Pmd.IPEPmd pmd, PEVmePreviewOption option = null);

        /// <summary>
        /// PMXビューヘルパーにオーバーロードして割り込み処理（ビューワーに実行）を行い、
        /// 実行結果をVMEオブジェクトにセットします。実行結果の返却はしません。
        /// </summary>
        /// <param name="pmx">ビューワーに描画してもらうPMX。</param>
        /// <param name="option">どのように描画するか指定する。未指定の場合はnull。</param>
        /// <returns>プレビューが正常に終了した場合はTrue。</returns>
        bool Preview(P.Pmx.IPXPmx pmx, PEVmePreviewOption option = null);

        /// <summary>
        /// PMDビューヘルパーにオーバーロードして割り込み処理（ビューワーに実行）を行い、
        /// 実行結果をVMEオブジェクトにセットします。実行結果の返却はしません。
        /// </summary>
        /// <param name="option">どのように描画するか指定する。未指定の場合はnull。</param>
        /// <returns>プレビューが正常に終了した場合はTrue。</returns>
        bool Preview(PEVmePreviewOption option = null);
    }

    // VME ボーンエレメント
    public interface IPEVmeBone : IPEVmeEventElement
    {
        /// <summary>
        /// 移動と回転の変形を行っているかどうかを取得します。
        /// </summary>
        bool IsTransformed { get; }
        /// <summary>
        /// ボーンの初期位置。
        /// </summary>
        Vector3 InitialPosition { get; set; }

        /// <summary>
        /// 指定したフレーム番号の、ボーンの変形状態クラスを返します。
        /// </summary>
        /// <param name="state">別のエレメントの変形状態を占める、状態クラス。</param>
        /// <returns>ボーンの変形状態クラス。</returns>
        IPEVmeBoneState ToBoneState(IPEVmeEventState state);
        /// <summary>
        /// 指定したフレーム番号の、ボーンの変形状態クラスを返します。
        /// </summary>
        /// <param name="state">別のエレメントの変形状態を占める、状態クラス。</param>
        /// <returns>ボーンの変形状態クラス。</returns>
        IPEVmeBoneState ToBS(IPEVmeEventState state);
        /// <summary>
        /// 指定したフレーム番号の、ボーンの変形状態クラスを返します。
        /// </summary>
        IPEVmeBoneState BS { get; }


        // プロパティは、意図的にクラス用意するものと、語感が良いメソッドとプロパティを存在させました。
        // 足りないのがあったら言ってください。


        /// <summary>
        /// 指定したフレーム番号の、移動量イベント演算子を返します。
        /// </summary>
        IPEVmeVectorValueEventOperator T { get; }
        /// <summary>
        /// 指定したフレーム番号の、移動量イベント演算子を返します。
        /// </summary>
        IPEVmeVectorValueEventOperator Translate { get; }

        /// <summary>
        /// 指定したフレーム番号の、回転量イベント演算子を返します。
        /// </summary>
        IPEVmeQuaternionValueEventOperator R { get; }
        /// <summary>
        /// 指定したフレーム番号の、回転量イベント演算子を返します。
        /// </summary>
        IPEVmeQuaternionValueEventOperator Rotate { get; }

        /// <summary>
        /// 指定したフレーム番号の、位置イベント演算子を返します。
        /// </summary>
        IPEVmePositionEventOperator P { get; }
        /// <summary>
        /// 指定したフレーム番号の、位置イベント演算子を返します。
        /// </summary>
        IPEVmePositionEventOperator Position { get; }

        /// <summary>
        /// 指定したフレーム番号の、方向イベント演算子を返します。
        /// </summary>
        IPEVmeDirectionEventOperator D { get; }
        /// <summary>
        /// 指定したフレーム番号の、方向イベント演算子を返します。
        /// </summary>
        IPEVmeDirectionEventOperator Direction { get; }

        /// <summary>
        /// 指定したフレーム番号の、拡大率イベント演算子を返します。
        /// </summary>
        IPEVmeScalingEventOperator S { get; }
        /// <summary>
        /// 指定したフレーム番号の、拡大率イベント演算子を返します。
        /// </summary>
        IPEVmeScalingEventOperator Scale { get; }
    }

    // 参照ボーン情報
    public interface IPEVmeBoneResult
    {
        /// <summary>
        /// 指定したフレーム番号における参照ボーンの移動量。
        /// </summary>
        Vector3 T { get; }
        /// <summary>
        /// 指定したフレーム番号における参照ボーンの移動量。
        /// </summary>
        Vector3 Translation { get; }
        /// <summary>
        /// 指定したフレーム番号における参照ボーンの回転量。
        /// </summary>
        Quaternion R { get; }
        /// <summary>
        /// 指定したフレーム番号における参照ボーンの回転量。
        /// </summary>
        Quaternion Rotation { get; }
        /// <summary>
        /// 指定したフレーム番号における参照ボーンの拡大率。
        /// </summary>
        Vector3 S { get; }
        /// <summary>
        /// 指定したフレーム番号における参照ボーンの拡大率。
        /// </summary>
        Vector3 Scale { get; }
        /// <summary>
        /// Clears the stored values.
        /// </summary>
        void Clear();
    }

    // 処理後のボーン状態
    public interface IPEVmeBoneState : IPEVmeEventState, ICloneable
    {
        /// <summary>
        /// 移動量
        /// </summary>
        IPEVmeVectorValue T { get; }
        /// <summary>
        /// 移動量
        /// </summary>
        IPEVmeVectorValue Translation { get; }
        /// <summary>
        /// 回転量
        /// </summary>
        IPEVmeQuaternionValue R { get; }
        /// <summary>
        /// 回転量
        /// </summary>
        IPEVmeQuaternionValue Rotation { get; }

        /// <summary>
        /// Declared as short-name and long-name pairs of the same type, following T/Translation and
        /// R/Rotation above.
        /// </summary>
        IPEVmePosition P { get; }
        IPEVmePosition Position { get; }
        IPEVmeDirection D { get; }
        IPEVmeDirection Direction { get; }
        IPEVmeScale S { get; }
        IPEVmeScale Scale { get; }
    }

}
