/*
 * Holds the serializable display settings, with their default values. Colors are kept as ARGB
 * integers, either taken from ToArgb on DrawVertexEffect defaults or written as hex literals.
 */
using System;
using SDXLib;

namespace PmxViewForm
{
    /// <summary>
    /// 表示に必要な全データ
    /// </summary>
    [Serializable]
    public class ViewSettingData
    {
        // 頂点
        public bool ShowVertex;
        /// <summary>
        /// Fields without an initializer start at false or 0.
        /// </summary>
        public bool ShowBoneUV;
        public bool ShowFaceS;  // 面頂点
        public bool ShowNormal;
        public bool ShowNormalS;    // 法線(対象)
        // 剛体
        public bool ShowBody;
        public bool ShowSolidBody;   // 剛体を面で表示
        // ジョイント
        public bool ShowJoint;

        public int MaterialType;
        public bool WeightMapEnable;
        public bool WeightMapVertex;

        public int ShowState;
        // ガイド背面
        public bool BackShowGridAxis;

        public bool SelfShadow;
        public bool ShowBone = true;           // 骨描画
        public bool ShowVertexS = true;        // 選択頂点描画
        public int UVAObject;
        public bool UVAWFix1;
        /// <summary>
        /// Colors are kept as int ARGB values rather than color objects, so they are stored as
        /// plain numbers.
        /// </summary>
        public int WeightMapOutColor = DrawVertexEffect.DefaultWeightColorNone.ToArgb();// ウェイト0表示色
        public int WeightMapColorHigh = DrawVertexEffect.DefaultWeightColorHigh.ToArgb();
        public int WeightMapColorLow = DrawVertexEffect.DefaultWeightColorLow.ToArgb();
        public bool FrontVertex;        // 常時手前に
        public bool FrontVertexOnFace = true;  // 選択頂点を面より手前に
        public bool PerseOff;
        public float ViewSize = 1;        // 視野
        /// <summary>
        /// Default field of view is taken from the CameraParameter constant, given in degrees.
        /// </summary>
        public float ViewY = CameraParameter.DefaultFieldOfViewY_Degree; // 視野
        /// <summary>
        /// Default clipping range runs from 1 to 100000.
        /// </summary>
        public float ZNear = 1;           // 手前クリップ
        public float ZFar = 100000;           // 奥クリップ
        public bool PerseChangeZFar = true;   // 視線の移動距離によって、奥クリップを変動
        public bool ShowAxis = true;        // 軸、グリッド
        public float GridSize = 5;        // グリッドの密度
        public bool FloorShadow = true;        // 平面に投影
        /// <summary>
        /// A SlimDX Direct3D9 multisample setting; it defaults to four samples.
        /// </summary>
        public SlimDX.Direct3D9.MultisampleType MultiSamples = SlimDX.Direct3D9.MultisampleType.FourSamples;      // アンチエイリアス回数
        /// <summary>
        /// unchecked is needed because 0xFFFFFFFF is a uint literal above int.MaxValue; cast to int
        /// it becomes -1, which is the same ARGB bits.
        /// </summary>
        public int BackColor = unchecked((int)0xFFFFFFFF);          // 画面背景色
        public int AmbientColor = unchecked((int)0xFFFFFFFF);          // 環境光
        public int LightColor = unchecked((int)0xFF7F7F7F);           // ライト色
        
        public float PointSize = 3;       // 頂点サイズ
        public int PointColor = DrawVertexEffect.DefaultVertexColor.ToArgb();       // 頂点色
        public int PointSColor = DrawVertexEffect.DefaultSelectedVertexColor.ToArgb();      // 選択頂点色
        /// <summary>
        /// Unlike the other literals here, this color's alpha byte is EB rather than FF.
        /// </summary>
        public int FaceSColor = unchecked((int)0xEBFF3232);     // 選択面色
        public float NormalLength = DrawVertexEffect.DefaultNormalLength;    // 法線長
        public int NormalColor = DrawVertexEffect.DefaultNormalColor.ToArgb();     // 法線色
        public int NormalSColor = DrawVertexEffect.DefaultSelectedNormalColor.ToArgb(); // 選択法線色
        /// <summary>
        /// Light direction components are stored separately and are not unit length: (-0.5, -1,
        /// 0.5) has length about 1.22.
        /// </summary>
        public float LightDirX = -0.5f;   // ライト向き
        public float LightDirY = -1;
        public float LightDirZ = 0.5f;


        /// <summary>
        /// Body colors cover the plain, physics with bone, physics with position, and selected
        /// cases.
        /// </summary>
        public int BodyColor = unchecked((int)(0xFFADFF2F));         // 剛体色
        public int Body2Color = unchecked((int)0xFFFF8C00);        // 物理＋BONE
        public int Body3Color = unchecked((int)0xffffff00);        // 物理＋位置
        public int BodySColor = unchecked((int)0xffff0000);        // 選択剛体色
        public float BodyAxisSize = 2;        // 剛体の向き
        public int JointSColor = unchecked((int)0xFFB200FF);        // ジョイント選択色
        /// <summary>
        /// Joint size and body axis size are floats in the same units as the other size settings
        /// here.
        /// </summary>
        public float JointSize = 0.3f;    // ジョイントのサイズ

        public int ToonMode = 1;          // トゥーンモード
        public bool Sphere = true;            // スフィアモード
        public bool EdgeEnable = true;        // エッジ(アウトライン)表示
        public float EdgeSize = 1;        // エッジサイズ
        public int EdgeColor = unchecked((int)0xff000000);          // 輪郭線の色
        /// <summary>
        /// Opaque dark color used for the wire outlines.
        /// </summary>
        public int WireColor = unchecked((int)0xFF191926);          // 枠線色
    }
}
