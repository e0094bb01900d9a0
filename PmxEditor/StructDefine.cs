/*
 * Wraps a Direct3D 9 effect through SlimDX. It loads the effect from a file or from embedded
 * resources, looks up every named shader parameter once into EffectHandle fields, and offers
 * setters that push material, texture-offset and light values through those handles. A load must
 * succeed before any setter or SetTec is called, because they all dereference the effect it
 * creates. The second namespace holds plain data objects for MME effect values, all derived from
 * one empty base class. It also has a class that sorts an effect's techniques by type and takes
 * the first of each type as the default.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Security.Cryptography;
using SlimDX;
using SlimDX.Direct3D9;
using CommonLib;

namespace PmxEditor
{
    //----------------------------------
    //Direct3D用エフェクトラッパー
    internal class PmxEffectManager : IDisposable
    {
        //テクニック名
        public static string TecModel = "tec_model";
        public static string TecEdge = "tec_edge";
        public static string TecVCol = "tec_vcol";
        public static string TecZ = "tec_z";
        public static string TecZ_VCol = "tec_z_vcol";
        public static string TecSelfShadow = "tec_selfShadow";
        public static string TecFloorShadow = "tec_floorShadow";
        public static string TecWeight = "tec_weight";
        public static string TecWeightType = "tec_weight_type";
        public static string TecUV = "tec_uv";
        public static string TecUVA = "tec_uva";

        /// <summary>
        /// Chooses which embedded resource InitializeDeafultEffect compiles: true takes the fxd
        /// resource as text, false takes the PmxEffect resource as bytes.
        /// </summary>
        public static bool DefaultFxResourcesF { get; set; }

        //---------------

        //エフェクト
        private Effect m_ef = null;
        public Effect Effect { get { return m_ef; } }

        //ハンドル
        public EffectHandle WVPMatrix;
        public EffectHandle WorldView_NonScale;
        public EffectHandle WorldMatrix;
        public EffectHandle ViewMatrix;
        public EffectHandle WVP_Light;
        public EffectHandle MaterialDiffuse;
        public EffectHandle MaterialAmbient;
        public EffectHandle MaterialSpecular;
        public EffectHandle MaterialShininess;
        public EffectHandle LightDirect;
        public EffectHandle LightColor;
        public EffectHandle FlatLighting;
        public EffectHandle Texture;
        public EffectHandle Sphere;
        public EffectHandle MatrixTex;
        public EffectHandle MatrixTexSize;
        public EffectHandle VertexMorphTex;
        public EffectHandle VertexMorphTexSize;
        public EffectHandle UVMorphTex;
        public EffectHandle UVMorphTexSize;
        public EffectHandle SDEFTex;
        public EffectHandle SDEFTexSize;
        public EffectHandle ToonTex;
        public EffectHandle ZTex;
        public EffectHandle ShadowTex;
        public EffectHandle ShadowBlur;
        public EffectHandle ShadowMargin;
        public EffectHandle SelfStrength;
        public EffectHandle FloorStrength;
        public EffectHandle CameraPosition;
        public EffectHandle AmbientColor;
        public EffectHandle EdgeValue;
        public EffectHandle EdgeColor;
        public EffectHandle EnableTexture;
        public EffectHandle ToonMode;
        public EffectHandle SphereMode;
        public EffectHandle EnableSelfShadow;
        public EffectHandle SwOffset;
        public EffectHandle OffsetCf;
        public EffectHandle DrawZ_View;
        public EffectHandle EnableTransform;
        public EffectHandle EnableSoftBody;
        public EffectHandle WeightBaseColor;
        public EffectHandle WeightBone1;
        public EffectHandle WeightBone2;
        public EffectHandle WeightBone3;
        public EffectHandle WeightColor1;
        public EffectHandle WeightColor2;
        public EffectHandle WeightColor3;
        public EffectHandle UVAObject;
        public EffectHandle UVAWFix1;
        public EffectHandle OffsetMul_EdgeSize;
        public EffectHandle OffsetAdd_EdgeSize;
        public EffectHandle OffsetMul_Tex;
        public EffectHandle OffsetAdd_Tex;
        public EffectHandle OffsetMul_Sph;
        public EffectHandle OffsetAdd_Sph;
        public EffectHandle OffsetMul_Toon;
        public EffectHandle OffsetAdd_Toon;

        /// <summary>
        /// Compiles the .fx file at fxPath on device d and then resolves all handles. Handles are
        /// looked up only after the effect is assigned, because InitializeHandle reads m_ef.
        /// </summary>
        public void InitializeEffect(Device d, string fxPath) {
            try
            {
                // ShaderFlags.None keeps normal validation, unlike the SkipValidation used for the
                // embedded PmxEffect resource.
                m_ef = Effect.FromFile(d, fxPath, ShaderFlags.None);
                InitializeHandle();
            }
            catch (System.Exception)
            {
                // Every exception is caught here and only a warning box is shown. If FromFile
                // threw, m_ef keeps its earlier value; if a handle lookup threw, some handles stay
                // unset.
                MessageBox.Show("阴影初始化失败了...", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Loads the built-in effect instead of a file. Failures are handled the same way as in
        /// InitializeEffect.
        /// </summary>
        public void InitializeDeafultEffect(Device d) {
            try
            {
                if (DefaultFxResourcesF)
                {
                    // The fxd resource goes through CommonLib's EArcLib with the fixed arguments
                    // shown, and the resulting string is compiled as effect source with
                    // FromString.
                    string str = CommonLib.Data.EArcLib.FromEArcData(PmxEditorLib.Properties.Resources.fxd, true, 53372901, 100);
                    m_ef = Effect.FromString(d, str, ShaderFlags.None);
                }
                else
                {
                    // Compiles the raw bytes of the PmxEffect resource with validation skipped.
                    m_ef = Effect.FromMemory(d, PmxEditorLib.Properties.Resources.PmxEffect, ShaderFlags.SkipValidation);
                }
                // Runs for both resource branches, so handles always match whichever effect was
                // just compiled.
                InitializeHandle();
            }
            catch (System.Exception)
            {
                MessageBox.Show("阴影初始化失败了...", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// The string is converted to an effect handle when it is assigned, so the name must match
        /// a technique in the loaded effect. The ref modifier is not needed for this plain read.
        /// </summary>
        public void SetTec(ref string tec) { m_ef.Technique = tec; }

        /// <summary>
        /// ハンドルを初期化する
        /// </summary>
        private void InitializeHandle() {
            //ハンドル
            WVPMatrix = m_ef.GetParameter(null, "WorldViewProj");
            WorldMatrix = m_ef.GetParameter(null, "World");
            ViewMatrix = m_ef.GetParameter(null, "View");
            WorldView_NonScale = m_ef.GetParameter(null, "WorldView_NonScale");

            //マテリアル
            MaterialDiffuse = m_ef.GetParameter(null, "Material_Diffuse");
            MaterialAmbient = m_ef.GetParameter(null, "Material_Ambient");
            MaterialSpecular = m_ef.GetParameter(null, "Material_Specular");
            MaterialShininess = m_ef.GetParameter(null, "Material_Shininess");
            LightDirect = m_ef.GetParameter(null, "LightDirect");
            LightColor = m_ef.GetParameter(null, "LightColor");
            FlatLighting = m_ef.GetParameter(null, "FlatLighting");
            CameraPosition = m_ef.GetParameter(null, "CameraPosition");
            AmbientColor = m_ef.GetParameter(null, "AmbientColor");

            //テクスチャ
            Texture = m_ef.GetParameter(null, "Tex1");
            Sphere = m_ef.GetParameter(null, "Sphere");
            ToonTex = m_ef.GetParameter(null, "ToonTex");

            //自己影有効
            EnableSelfShadow = m_ef.GetParameter(null, "EnableSelfShadow");

            //輪郭線
            EdgeValue = m_ef.GetParameter(null, "EdgeValue");
            EdgeColor = m_ef.GetParameter(null, "EdgeColor");

            //VMD
            EnableTexture = m_ef.GetParameter(null, "EnableTexture");
            ToonMode = m_ef.GetParameter(null, "ToonMode");
            SphereMode = m_ef.GetParameter(null, "SphereMode");

            // These offset handles are reset by SetMaterial and set by SetMaterialTexOffset. The
            // EdgeSize pair is fetched here, but neither of those methods writes it.
            OffsetMul_EdgeSize = m_ef.GetParameter(null, "OffsetMul_EdgeSize");
            OffsetAdd_EdgeSize = m_ef.GetParameter(null, "OffsetAdd_EdgeSize");
            OffsetMul_Tex = m_ef.GetParameter(null, "OffsetMul_Tex");
            OffsetAdd_Tex = m_ef.GetParameter(null, "OffsetAdd_Tex");
            OffsetMul_Sph = m_ef.GetParameter(null, "OffsetMul_Sph");
            OffsetAdd_Sph = m_ef.GetParameter(null, "OffsetAdd_Sph");
            OffsetMul_Toon = m_ef.GetParameter(null, "OffsetMul_Toon");
            OffsetAdd_Toon = m_ef.GetParameter(null, "OffsetAdd_Toon");

            //トランスフォームフィードバック
            EnableTransform = m_ef.GetParameter(null, "EnableTransform");

            // SoftBody
            EnableSoftBody = m_ef.GetParameter(null, "EnableSoftBody");
            MatrixTex = m_ef.GetParameter(null, "MatrixTex");
            MatrixTexSize = m_ef.GetParameter(null, "MatrixTexSize");
            VertexMorphTex = m_ef.GetParameter(null, "VertexMorphTex");
            VertexMorphTexSize = m_ef.GetParameter(null, "VertexMorphTexSize");
            UVMorphTex = m_ef.GetParameter(null, "UVMorphTex");
            UVMorphTexSize = m_ef.GetParameter(null, "UVMorphTexSize");
            SDEFTex = m_ef.GetParameter(null, "SDEFTex");
            SDEFTexSize = m_ef.GetParameter(null, "SDEFTexSize");
            WVP_Light = m_ef.GetParameter(null, "WVP_Light");

            //ソフト影
            SwOffset = m_ef.GetParameter(null, "SwOffset");
            OffsetCf = m_ef.GetParameter(null, "g_offsetSizeCf");
            ShadowBlur = m_ef.GetParameter(null, "g_enableBlur");
            ShadowMargin = m_ef.GetParameter(null, "g_shadowMargin");
            SelfStrength = m_ef.GetParameter(null, "g_selfStrength");
            FloorStrength = m_ef.GetParameter(null, "g_floorStrength");
            DrawZ_View = m_ef.GetParameter(null, "DrawZ_View");
            ZTex = m_ef.GetParameter(null, "ZTex");
            ShadowTex = m_ef.GetParameter(null, "ShadowTex");

            //重みペイント
            WeightBaseColor = m_ef.GetParameter(null, "WeightBaseColor");
            WeightBone1 = m_ef.GetParameter(null, "WeightBone1");
            WeightBone2 = m_ef.GetParameter(null, "WeightBone2");
            WeightBone3 = m_ef.GetParameter(null, "WeightBone3");
            WeightColor1 = m_ef.GetParameter(null, "WeightColor1");
            WeightColor2 = m_ef.GetParameter(null, "WeightColor2");
            WeightColor3 = m_ef.GetParameter(null, "WeightColor3");

            UVAObject = m_ef.GetParameter(null, "UVAObject");
            UVAWFix1 = m_ef.GetParameter(null, "UVAWFix1");
        }

        /// <summary>
        /// パーサー情報からマテリアルを設定する
        /// </summary>
        public bool SetMaterial(Material material, bool noset_A0=true) {
            // With the default noset_A0, a diffuse alpha of exactly 0 returns false before
            // anything is written, so the effect keeps the previous material's values. An alpha of
            // 0.001 passes and is drawn.
            if (noset_A0 && material.Diffuse.Alpha == 0f) return false;

            m_ef.SetValue(MaterialDiffuse, material.Diffuse.ToVector4());
            m_ef.SetValue(MaterialAmbient, material.Ambient.ToVector4());
            m_ef.SetValue(MaterialSpecular, material.Specular.ToVector4());
            m_ef.SetValue(MaterialShininess, material.Power);

            // Ones for the multipliers and zero vectors for the addends: the values used when no
            // material morph applies.
            var def = new Vector4(1, 1, 1, 1);
            m_ef.SetValue(OffsetMul_Tex, def);
            m_ef.SetValue(OffsetAdd_Tex, Vector4.Zero);
            m_ef.SetValue(OffsetMul_Sph, def);
            m_ef.SetValue(OffsetAdd_Sph, Vector4.Zero);
            m_ef.SetValue(OffsetMul_Toon, def);
            m_ef.SetValue(OffsetAdd_Toon, Vector4.Zero);

            return true;
        }
        /// <summary>
        /// 解析用構造体からマテリアルを設定する
        /// </summary>
        public bool SetMaterialColor(ref PmxModelEf.MaterialParameter md, bool noset_A0 = true) {
            // Diffuse.W is the alpha here. A value of 0 with noset_A0 true returns false and
            // writes nothing.
            if (noset_A0 && md.Diffuse.W == 0f) return false;

            m_ef.SetValue(MaterialDiffuse, md.Diffuse);
            // Ambient and specular are stored as Vector3, so they are widened to Vector4 with w
            // fixed at 1. For example, ambient (0.2, 0.3, 0.4) becomes (0.2, 0.3, 0.4, 1).
            m_ef.SetValue(MaterialAmbient, new Vector4(md.Ambient, 1.0f));
            m_ef.SetValue(MaterialSpecular, new Vector4(md.Specular, 1.0f));
            m_ef.SetValue(MaterialShininess, md.Power);

            return true;
        }
        /// <summary>
        /// テクスチャモーフを設定する
        /// </summary>
        public void SetMaterialTexOffset(
            ref PmxLib.PmxMaterialMorph.MorphData mul,
            ref PmxLib.PmxMaterialMorph.MorphData add) {
            m_ef.SetValue(OffsetMul_Tex, mul.Tex);
            m_ef.SetValue(OffsetAdd_Tex, add.Tex);
            m_ef.SetValue(OffsetMul_Sph, mul.Sphere);
            m_ef.SetValue(OffsetAdd_Sph, add.Sphere);
            m_ef.SetValue(OffsetMul_Toon, mul.Toon);
            m_ef.SetValue(OffsetAdd_Toon, add.Toon);
        }

        /// <summary>
        /// 平行光源の向きを設定する
        /// </summary>
        public void SetLightDirect(Vector3 dir) {
            // The direction is padded with w = 1. For example, (0, -1, 0) is sent as (0, -1, 0,
            // 1).
            m_ef.SetValue(LightDirect, new Vector4(dir.X, dir.Y, dir.Z, 1.0f));
        }
        /// <summary>
        /// 平行光源の照射色を設定する
        /// </summary>
        public void SetLightColor(Color4 col) {
            // Channels are copied in RGBA order into x, y, z and w.
            m_ef.SetValue(LightColor, new Vector4(col.Red, col.Green, col.Blue, col.Alpha));
        }

        /// <summary>
        /// 廃棄処理
        /// </summary>
        public void Dispose() {
            // Clearing the field after disposing makes a second Dispose call do nothing.
            if (m_ef != null) {
                m_ef.Dispose();
                m_ef = null;
            }
        }
    }
}

//-----------------------------------------------------------------
//MMEエフェクト
namespace MMEEffectClass
{
    /// <summary>
    /// Empty common base, so the MME value objects below can be handled through one type.
    /// </summary>
    internal class MMEEffectShareObject
    {
    };

    //----------------------------------
    //固定値パラメータ
    internal class MMEEffectFixParameterObject: MMEEffectShareObject
    {
        public bool parthf;	//パースペクティブフラグ
        public bool transp;		//半透明フラグ
        public bool use_toon; //トゥーンを使用するか    
        public bool opadd;		//加算合成フラグ
        public int VertexCount;	//頂点数
        public int SubsetCount;	//サーフェイスによるインデックスの集合の数
    }

    /// <summary>
    /// The view and projection matrices start as identity and the vectors start at zero until the
    /// caller fills them.
    /// </summary>
    internal class MMEEffectCameraObject : MMEEffectShareObject
    {
        public SlimDX.Matrix ViewMatrix = Matrix.Identity;
        public SlimDX.Matrix ProjMatrix = Matrix.Identity;

        public SlimDX.Vector3 CameraPosition = Vector3.Zero;
        public SlimDX.Vector3 CameraDirection = Vector3.Zero;

        public SlimDX.Vector2 ViewportSize = Vector2.Zero;
    }

    /// <summary>
    /// Colour values start at zero and EdgeSize starts at 1. The textures stay null until they are
    /// assigned.
    /// </summary>
    internal class MMEEffectMaterialObject : MMEEffectShareObject
    {
        public SlimDX.Vector4 Diffuse = Vector4.Zero;
        public SlimDX.Vector3 Ambient = Vector3.Zero;
        public SlimDX.Vector3 Emissive = Vector3.Zero;
        public SlimDX.Vector3 Specular = Vector3.Zero;
        public float SpecularPower;

        public Texture Tex { get; set; }
        public Texture SphereMap { get; set; }
        public Texture ToonMap { get; set; }
        public bool EnableTex { get; set; }
        public bool EnableSphere { get; set; }
        public bool EnableToon { get; set; }
        public bool AddSphere { get; set; }
        public bool SubTex { get; set; }
        public bool VertexColor { get; set; }

        public SlimDX.Vector4 ToonColor = Vector4.Zero;
        public SlimDX.Vector4 EdgeColor = Vector4.Zero;
        public float EdgeSize = 1.0f;
    }
    internal class MMEEffectMaterialMorphObject : MMEEffectShareObject
    {
        /// <summary>
        /// Field initializers run before this body, so MulTex and MulSphere end as (1, 1, 1, 1)
        /// despite their zero initializers, while AddTex and AddSphere stay zero.
        /// </summary>
        public MMEEffectMaterialMorphObject() {
            AddTex = SlimDX.Vector4.Zero;
            MulTex = new SlimDX.Vector4(1, 1, 1, 1);
            AddSphere = SlimDX.Vector4.Zero;
            MulSphere = new SlimDX.Vector4(1, 1, 1, 1);
        }

        public SlimDX.Vector4 AddTex = SlimDX.Vector4.Zero;
        public SlimDX.Vector4 MulTex = SlimDX.Vector4.Zero;
        public SlimDX.Vector4 AddSphere = SlimDX.Vector4.Zero;
        public SlimDX.Vector4 MulSphere = SlimDX.Vector4.Zero;
    }

    /// <summary>
    /// Light matrices start as identity and the colours and vectors start at zero.
    /// </summary>
    internal class MMEEffectLightObject : MMEEffectShareObject
    {
        public SlimDX.Vector3 Diffuse = Vector3.Zero;
        public SlimDX.Vector3 Ambient = Vector3.Zero;
        public SlimDX.Vector3 Specular = Vector3.Zero;
        public SlimDX.Matrix LightViewMatrix = Matrix.Identity;
        public SlimDX.Matrix LightProjMatrix = Matrix.Identity;

        public SlimDX.Vector3 LightPosition = Vector3.Zero;
        public SlimDX.Vector3 LightDirection = Vector3.Zero;

        /// <summary>
        /// RGB = 地面影色　A = 各オブジェクト側の地面影設定を利用
        /// </summary>
        public SlimDX.Vector4 GroundShadow = Vector4.Zero;
    }

    /// <summary>
    /// Time and ElapsedTime both start at 0 until they are assigned.
    /// </summary>
    internal class MMEEffectTimeObject : MMEEffectShareObject
    {
        public float Time;
        public float ElapsedTime;
    }

    /// <summary>
    /// Each button gets its own new MouseState instance, so changing one button's state does not
    /// affect the others.
    /// </summary>
    internal class MMEEffectMouseObject : MMEEffectShareObject
    {
        public SlimDX.Vector2 Position = Vector2.Zero;
        public MMEMouseParameter.MouseState LeftButtonState = new MMEMouseParameter.MouseState();
        public MMEMouseParameter.MouseState RightButtonState = new MMEMouseParameter.MouseState();
        public MMEMouseParameter.MouseState MiddleButtonState = new MMEMouseParameter.MouseState();
    }

    /// <summary>
    /// Holds the texture exposed as the Z-plot map; null until assigned.
    /// </summary>
    internal class MMEEffectZPlotObject : MMEEffectShareObject
    {
        public Texture Map { get; set; }
    }

    //テクニック
    /// <summary>
    /// エフェクトテクニックを予めひとつのクラスに纏めておきます。
    /// </summary>
    internal class MMEEffectTechniques
    {
        /// <summary>
        /// One array per technique type, filled from the effect in its enumeration order. Every
        /// array is empty, never null, when no effect is given.
        /// </summary>
        public MMETechnique[] Object { get; private set; }
        public MMETechnique[] ObjectSS { get; private set; }
        public MMETechnique[] ZPlot { get; private set; }
        public MMETechnique[] Shadow { get; private set; }
        public MMETechnique[] Edge { get; private set; }
        public MMETechnique[] Other { get; private set; }
        public MMETechnique[] Empty { get; private set; }

        /// <summary>
        /// The default technique for each type: the first entry of the matching array, or null when
        /// that array is empty. Other and Empty have no default.
        /// </summary>
        public MMETechnique TecObject { get; private set; }
        public MMETechnique TecObjectSS { get; private set; }
        public MMETechnique TecZPlot { get; private set; }
        public MMETechnique TecShadow { get; private set; }
        public MMETechnique TecEdge { get; private set; }

        public MMEEffectTechniques(MMEEffectObject ef) {

            // A null effect produces seven empty arrays and five null defaults, so callers can
            // test Length or null without checking for a missing effect first.
            if (ef == null)
            {
                Object = new MMETechnique[0];
                ObjectSS = new MMETechnique[0];
                ZPlot = new MMETechnique[0];
                Shadow = new MMETechnique[0];
                Edge = new MMETechnique[0];
                Other = new MMETechnique[0];
                Empty = new MMETechnique[0];
                TecObject = null;
                TecObjectSS = null;
                TecZPlot = null;
                TecShadow = null;
                TecEdge = null;
                return;
            }

            Object = ef.EnumTechnique(MMETechnique.TecType.Object).ToArray();
            ObjectSS = ef.EnumTechnique(MMETechnique.TecType.ObjectSS).ToArray();
            ZPlot = ef.EnumTechnique(MMETechnique.TecType.ZPlot).ToArray();
            Shadow = ef.EnumTechnique(MMETechnique.TecType.Shadow).ToArray();
            Edge = ef.EnumTechnique(MMETechnique.TecType.Edge).ToArray();
            Other = ef.EnumTechnique(MMETechnique.TecType.Other).ToArray();
            // Empty is taken from the full TecList with the IsEmptyTecType filter rather than from
            // EnumTechnique, so it is not one of the six type categories.
            Empty = ef.TecList.Where(p => p.IsEmptyTecType).ToArray();

            // For example, if the effect has two Edge techniques, TecEdge is the first one
            // enumerated, and a type with no technique keeps its default of null.
            if (Object.Length > 0) TecObject = Object[0];
            if (ObjectSS.Length > 0) TecObjectSS = ObjectSS[0];
            if (ZPlot.Length > 0) TecZPlot = ZPlot[0];
            if (Shadow.Length > 0) TecShadow = Shadow[0];
            if (Edge.Length > 0) TecEdge = Edge[0];

        }
    }

}
