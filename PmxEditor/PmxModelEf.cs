using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using SlimDX;
using SlimDX.Direct3D9;
using SDXLib;
using PmxLib;

namespace PmxEditor
{
    /// <summary>
    /// PMX をエフェクト（PmxEffectManager）で描く。スキニング・モーフのテクスチャ、セルフ影、
    /// 輪郭線、ウェイト・UV 表示を扱う。
    /// </summary>
    internal class PmxModelEf : PmxModel
    {
        /// <summary>
        /// 描画の種類（テクニックの選択）
        /// </summary>
        public enum DrawModeType
        {
            Drawing,
            Weight,
            WeightType,
            UV,
            UVA,
        }

        /// <summary>
        /// 影のZテクスチャの大きさ（0=512 … 3=4096）
        /// </summary>
        public enum ZTexSize
        {
            Size512,
            Size1024,
            Size2048,
            Size4096,
        }

        /// <summary>
        /// シェーダに渡す材質の値
        /// </summary>
        public struct MaterialParameter
        {
            public Vector4 Diffuse;
            public Vector3 Ambient;
            public Vector3 Specular;
            public float Power;
            public Vector4 EdgeColor;
            public float EdgeSize;
        }

        /// <summary>
        /// エフェクト用の頂点
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct EfVertex
        {
            public Vector3 Position;
            public Vector3 Normal;
            public Vector2 UV;
            public Vector4 Bone;
            public Vector4 Weight;
            /// <summary>
            /// X=頂点番号 Y=エッジ倍率 Z=変形方式
            /// </summary>
            public Vector4 Extra;
            public Vector4 UVA1;

            /// <summary>
            /// Sequential layout gives 12+12+8+16×4 = 96 bytes. The offsets in Elements follow the
            /// field order, so moving or adding a field means changing both.
            /// </summary>
            public static readonly int StrideSize = Marshal.SizeOf(typeof(EfVertex));
            public static VertexElement[] Elements
            {
                get
                {
                    return new VertexElement[]
                    {
                        new VertexElement(0, 0, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0),
                        new VertexElement(0, 12, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Normal, 0),
                        new VertexElement(0, 24, DeclarationType.Float2, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 0),
                        new VertexElement(0, 32, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 1),
                        new VertexElement(0, 48, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 2),
                        new VertexElement(0, 64, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 3),
                        new VertexElement(0, 80, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, 4),
                        VertexElement.VertexDeclarationEnd,
                    };
                }
            }
        }

        /// <summary>
        /// 画面テクスチャ（ポストエフェクトの結果）を描画先へ写す
        /// </summary>
        public class ScreenTextureObject : IDisposable
        {
            private PmxModelEf m_owner;
            public bool Enable { get; set; }
            /// <summary>
            /// 写す元のテクスチャ
            /// </summary>
            public Texture Texture { get; set; }

            public ScreenTextureObject(PmxModelEf owner)
            {
                m_owner = owner;
                Enable = false;
            }

            public void DrawScreen(Surface target)
            {
                // Needs the owner's TextureCopy from InitializeShadow.
                if (!Enable || Texture == null || m_owner.m_copy == null)
                    return;
                Device d = m_owner.Device;
                d.SetRenderTarget(0, target);
                bool z = d.GetRenderState<bool>(RenderState.ZEnable);
                d.SetRenderState(RenderState.ZEnable, false);
                d.BeginScene();
                m_owner.m_copy.DrawTexture(Texture);
                d.EndScene();
                d.SetRenderState(RenderState.ZEnable, z);
                m_owner.Manager.ResetRenderTarget();
            }

            public void Dispose()
            {
                // Only drops the reference. The texture stays with whoever set it.
                Texture = null;
            }
        }

        /// <summary>
        /// 頂点ごとの値を DataBufferTexture に置いてシェーダから頂点番号で参照する
        /// </summary>
        public class VertexDataTexture : IDisposable
        {
            public DataBufferTexture Data { get; private set; }
            protected Vector4[] m_buf;

            public VertexDataTexture(Device d, int count, int units)
            {
                // At least one entry, so a model without vertices still gets a texture.
                Data = new DataBufferTexture(d, Math.Max(count, 1), units);
                m_buf = new Vector4[Data.DataCount * Data.Units];
            }

            /// <summary>
            /// シェーダに渡す大きさ（テクスチャ幅, 高さ, 1データ行の幅, ユニット数）
            /// </summary>
            public Vector4 TexSize
            {
                // Example: Width 256, Height 4 and 2 units give (512, 4, 256, 2).
                get { return new Vector4(Data.Width * Data.Units, Data.Height, Data.Width, Data.Units); }
            }

            protected void Clear()
            {
                Array.Clear(m_buf, 0, m_buf.Length);
            }
            protected void Set(int index, int unit, Vector4 v)
            {
                // Indices outside the data count are dropped silently. unit is not checked and
                // must be below Units.
                if (0 <= index && index < Data.DataCount)
                    m_buf[index * Data.Units + unit] = v;
            }
            protected void Upload()
            {
                if (Data.Units == 1)
                {
                    Data.SetData(m_buf);
                    return;
                }
                // Only units 0 and 1 are packed, which covers the two-unit textures made here.
                var d2 = new DataTextureDual.Float4x2[Data.DataCount];
                for (int i = 0; i < d2.Length; i++)
                {
                    d2[i].F1 = m_buf[i * Data.Units];
                    d2[i].F2 = m_buf[i * Data.Units + 1];
                }
                Data.SetData(d2);
            }

            public void Dispose()
            {
                if (Data != null)
                {
                    Data.Dispose();
                    Data = null;
                }
            }
        }

        /// <summary>
        /// 頂点モーフ（位置・法線のオフセット）
        /// </summary>
        public class VertexMorphTexture : VertexDataTexture
        {
            public VertexMorphTexture(Device d, int count) : base(d, count, 2) { }

            public void SetVertexValue(VertexOffsetData[] offset)
            {
                Clear();
                foreach (var o in offset)
                    Set(o.Index, 0, new Vector4(o.Offset, 0));
                Upload();
            }

            /// <summary>
            /// モーフのオフセットに、ソフトボディの位置（置き換え）と法線のオフセットを重ねる。W=1 が置き換えの印
            /// </summary>
            public void SetVertexSoftBodyValue(VertexOffsetData[] offset, VertexOffsetData[] softPos, VertexOffsetData[] softNormal)
            {
                Clear();
                foreach (var o in offset)
                    Set(o.Index, 0, new Vector4(o.Offset, 0));
                // Written after the morph offsets, so a soft-body position replaces the morph
                // offset of the same vertex. W=1 marks the replacement.
                foreach (var o in softPos)
                    Set(o.Index, 0, new Vector4(o.Offset, 1));
                foreach (var o in softNormal)
                    Set(o.Index, 1, new Vector4(o.Offset, 1));
                Upload();
            }
        }

        /// <summary>
        /// UV モーフのオフセット
        /// </summary>
        public class UVMorphTexture : VertexDataTexture
        {
            public UVMorphTexture(Device d, int count) : base(d, count, 1) { }

            public void SetUVValue(TransformMorphing.UVMorphOffset offset)
            {
                Clear();
                foreach (var o in offset.UV)
                    Set(o.Index, 0, o.Offset);
                Upload();
            }
        }

        /// <summary>
        /// SDEF / QDEF で CPU 変形した位置と法線（W=1 が有効の印）
        /// </summary>
        public class SDEFTexture : VertexDataTexture
        {
            public SDEFTexture(Device d, int count) : base(d, count, 2) { }

            public void SetValue(SDEFVertexData[] sdef, SDEFVertexData[] qdef)
            {
                Clear();
                foreach (var v in sdef)
                {
                    Set(v.Index, 0, new Vector4(v.Position, 1));
                    Set(v.Index, 1, new Vector4(v.Normal, 1));
                }
                // QDEF entries come after SDEF, so the QDEF value wins if a vertex appears in
                // both.
                foreach (var v in qdef)
                {
                    Set(v.Index, 0, new Vector4(v.Position, 1));
                    Set(v.Index, 1, new Vector4(v.Normal, 1));
                }
                Upload();
            }
        }

        private string m_fxPath;
        private PmxEffectManager m_ef;
        private VertexDeclaration m_decl;
        private VertexBuffer m_efVb;
        private MaterialParameter[] m_matPara = new MaterialParameter[0];
        private PmxMaterialMorph.MorphData[] m_matMul;
        private PmxMaterialMorph.MorphData[] m_matAdd;
        private TextureCopy m_copy;
        private RenderBuffer m_zBuffer;
        private Matrix m_lightWVP = Matrix.Identity;
        private int[] m_weightBone = new int[] { -1, -1, -1 };

        public DrawModeType DrawMode { get; set; }
        public bool EnableEdge { get; set; }
        public bool ExtEffectDraw { get; set; }
        public Vector4[] ToonColors { get; private set; }
        public MaterialParameter[] MaterialParameters { get { return m_matPara; } }
        public ScreenTextureObject ScreenTexture { get; private set; }
        public PmxEffectManager EffectManager { get { return m_ef; } }

        #region 変形
        private bool m_enableTransform;
        /// <summary>
        /// ボーン行列・モーフのテクスチャで頂点シェーダ変形するか
        /// </summary>
        public bool EnableTransform
        {
            get { return m_enableTransform; }
            set
            {
                m_enableTransform = value;
                // Setting this always rebuilds the textures, even with the same value.
                CreateTransformTextures();
            }
        }
        public bool EnableSoftBody { get; set; }
        public MatrixTexture MatrixTex { get; private set; }
        public VertexMorphTexture VertexMorphTex { get; private set; }
        public UVMorphTexture UVMorphTex { get; private set; }
        public SDEFTexture SDEFTex { get; private set; }
        #endregion

        #region 影
        private bool m_enableShadow;
        /// <summary>
        /// 影を使うか。有効にすると影のZテクスチャを作る
        /// </summary>
        public bool EnableShadow
        {
            get { return m_enableShadow; }
            set
            {
                // Setting the same value again does nothing, unlike EnableTransform.
                if (m_enableShadow == value)
                    return;
                m_enableShadow = value;
                CreateShadowBuffer();
            }
        }
        public bool ShowSelfShadow { get; set; }
        public bool ShowFloorShadow { get; set; }
        /// <summary>
        /// 影のZテクスチャを画面の左上に表示するか（確認用）
        /// </summary>
        public bool DrawShadowMap { get; set; }
        public float ShadowBlueCf { get; set; }
        public float SelfShadowStrength { get; set; }
        public float FloorShadowStrength { get; set; }
        public float ShadowMargin { get; set; }
        public bool EnableShadowBlur { get; set; }
        public ZTexSize ZTexSizeType { get; private set; }
        public bool AutoShadowRegion { get; set; }
        public Vector3 ManualShadowRegion_Origin { get; set; }
        public float ManualShadowRegion_Size { get; set; }
        /// <summary>
        /// 自動の影範囲に OptionShadowRegion_Min/Max の範囲を加える
        /// </summary>
        public bool OptionShadowRegion { get; set; }
        public Vector3 OptionShadowRegion_Min { get; set; }
        public Vector3 OptionShadowRegion_Max { get; set; }
        private Vector3 m_boundMin = new Vector3(-10, 0, -10);
        private Vector3 m_boundMax = new Vector3(10, 20, 10);
        #endregion

        public PmxModelEf(D3DManager manager, bool regEvent, string fxPath)
            : base(manager, regEvent)
        {
            m_fxPath = fxPath;
            DrawMode = DrawModeType.Drawing;
            EnableEdge = true;
            ShowSelfShadow = true;
            ShowFloorShadow = true;
            ShadowBlueCf = 30;
            SelfShadowStrength = 0.3f;
            FloorShadowStrength = 0.3f;
            ShadowMargin = 0.003f;
            EnableShadowBlur = true;
            AutoShadowRegion = true;
            ManualShadowRegion_Origin = new Vector3(0, 10, 0);
            ManualShadowRegion_Size = 30;
            ZTexSizeType = ZTexSize.Size2048;
            ToonColors = new Vector4[0];
            ScreenTexture = new ScreenTextureObject(this);

            m_ef = new PmxEffectManager();
            // Without a readable fx file the built-in default effect is used.
            if (!string.IsNullOrEmpty(fxPath) && File.Exists(fxPath))
                m_ef.InitializeEffect(Device, fxPath);
            else
                m_ef.InitializeDeafultEffect(Device);
            if (m_ef.Effect != null)
                Manager.RestoreManager.AppendEffect(m_ef.Effect);
            m_decl = new VertexDeclaration(Device, EfVertex.Elements);
            Manager.ResetUnload += Manager_ResetUnload;
            Manager.ResetLoad += Manager_ResetLoad;
        }

        // The shadow depth texture is in the default pool, so it is released before a device
        // reset and made again after it.
        private void Manager_ResetUnload(object sender, EventArgs e)
        {
            if (m_zBuffer != null)
            {
                m_zBuffer.Dispose();
                m_zBuffer = null;
            }
        }
        private void Manager_ResetLoad(object sender, EventArgs e)
        {
            // The buffer is made again only if shadows are enabled.
            CreateShadowBuffer();
        }

        public override void InitializePMX(PmxS pmx)
        {
            // The base sets Pmx and the buffers first, because the transform textures are sized
            // from its bone and vertex counts. Old material morph data indexes the previous
            // materials, so it is cleared.
            base.InitializePMX(pmx);
            CreateTransformTextures();
            ClearMaterialOffset();
            // Until SetBoundingMatrix is called, the shadow region comes from the rest-pose
            // vertices.
            UpdateBoundingFromVertex();
        }

        #region バッファ
        protected override void CreateVertexBuffer()
        {
            // base.CreateVertexBuffer calls the overridden WriteVertexBuffer. m_efVb is null at
            // that point, so the effect buffer is written only once, by the call below.
            if (m_efVb != null)
            {
                m_efVb.Dispose();
                m_efVb = null;
            }
            base.CreateVertexBuffer();
            if (m_vertexCount <= 0)
                return;
            m_efVb = new VertexBuffer(Device, EfVertex.StrideSize * m_vertexCount, Usage.None, VertexFormat.None, Pool.Managed);
            WriteEfVertexBuffer();
        }
        protected override void WriteVertexBuffer()
        {
            base.WriteVertexBuffer();
            // Null when the base made no buffer for zero vertices.
            if (m_efVb != null)
                WriteEfVertexBuffer();
        }
        private void WriteEfVertexBuffer()
        {
            var data = new EfVertex[m_vertexCount];
            for (int i = 0; i < m_vertexCount; i++)
            {
                var v = Pmx.VertexList[i];
                data[i].Position = v.Position;
                data[i].Normal = v.Normal;
                data[i].UV = v.UV;
                var w = v.Weight;
                // Only the first four weights fit. Unused slots stay bone 0 with weight 0, which
                // adds nothing. Bone numbers are stored as floats.
                int n = (w == null) ? 0 : Math.Min(w.Length, 4);
                float[] b = new float[] { 0, 0, 0, 0 };
                float[] wv = new float[] { 0, 0, 0, 0 };
                for (int k = 0; k < n; k++)
                {
                    b[k] = w[k].Bone;
                    wv[k] = w[k].Value;
                }
                data[i].Bone = new Vector4(b[0], b[1], b[2], b[3]);
                data[i].Weight = new Vector4(wv[0], wv[1], wv[2], wv[3]);
                // X holds the vertex number, so the shader can read this vertex's entry in the
                // morph and SDEF data textures.
                data[i].Extra = new Vector4(i, v.EdgeScale, (float)v.Deform, 0);
                // Only the first additional UV is passed.
                data[i].UVA1 = (v.UVA != null && v.UVA.Length > 0) ? v.UVA[0] : Vector4.Zero;
            }
            BufferProc.SetVertexData(m_efVb, data);
        }

        protected override void LoadTextures()
        {
            base.LoadTextures();
            int mc = Pmx.MaterialList.Count;
            // Rebuilt with every material change, since GetMaterialParameter indexes it by
            // material number.
            m_matPara = new MaterialParameter[mc];
            for (int i = 0; i < mc; i++)
            {
                var m = Pmx.MaterialList[i];
                m_matPara[i].Diffuse = new Vector4(m.Diffuse.Red, m.Diffuse.Green, m.Diffuse.Blue, m.Diffuse.Alpha);
                m_matPara[i].Ambient = new Vector3(m.Ambient.Red, m.Ambient.Green, m.Ambient.Blue);
                m_matPara[i].Specular = new Vector3(m.Specular.Red, m.Specular.Green, m.Specular.Blue);
                m_matPara[i].Power = m.Power;
                m_matPara[i].EdgeColor = new Vector4(m.EdgeColor.Red, m.EdgeColor.Green, m.EdgeColor.Blue, m.EdgeColor.Alpha);
                m_matPara[i].EdgeSize = m.EdgeSize;
            }
        }

        /// <summary>
        /// 各材質のトゥーンの色（トゥーン画像の一番下の色、無ければ白）を読む
        /// </summary>
        public void LoadToonColor()
        {
            if (Pmx == null)
                return;
            int mc = Pmx.MaterialList.Count;
            ToonColors = new Vector4[mc];
            for (int i = 0; i < mc; i++)
            {
                ToonColors[i] = new Vector4(1, 1, 1, 1);
                string path = GetToonPath(Pmx.MaterialList[i].Toon);
                if (path == null)
                    continue;
                try
                {
                    using (var bmp = new Bitmap(path))
                    {
                        // Bottom-left pixel. A file that cannot be read leaves the colour white.
                        Color c = bmp.GetPixel(0, bmp.Height - 1);
                        ToonColors[i] = new Vector4(c.R / 255f, c.G / 255f, c.B / 255f, 1);
                    }
                }
                catch (Exception) { }
            }
        }

        private void CreateTransformTextures()
        {
            ReleaseTransformTextures();
            if (!m_enableTransform || Pmx == null)
                return;
            Device d = Device;
            int bc = Pmx.BoneList.Count;
            MatrixTex = new MatrixTexture(d, MatrixTexture.GetRequireTexSize(bc), bc);
            int vc = Pmx.VertexList.Count;
            VertexMorphTex = new VertexMorphTexture(d, vc);
            UVMorphTex = new UVMorphTexture(d, vc);
            SDEFTex = new SDEFTexture(d, vc);
        }
        private void ReleaseTransformTextures()
        {
            if (MatrixTex != null) { MatrixTex.Dispose(); MatrixTex = null; }
            if (VertexMorphTex != null) { VertexMorphTex.Dispose(); VertexMorphTex = null; }
            if (UVMorphTex != null) { UVMorphTex.Dispose(); UVMorphTex = null; }
            if (SDEFTex != null) { SDEFTex.Dispose(); SDEFTex = null; }
        }
        #endregion

        #region 材質
        public void SetWeightBone(int b1, int b2, int b3)
        {
            m_weightBone = new int[] { b1, b2, b3 };
        }

        public void SetMaterialOffset(PmxMaterialMorph.MorphData[] mul, PmxMaterialMorph.MorphData[] add)
        {
            m_matMul = mul;
            m_matAdd = add;
        }
        public void ClearMaterialOffset()
        {
            m_matMul = null;
            m_matAdd = null;
        }

        /// <summary>
        /// 材質モーフを掛けた材質の値
        /// </summary>
        private MaterialParameter GetMaterialParameter(int i)
        {
            // This is a copy, so morphs never change m_matPara. Each morphed channel is base × mul
            // + add, applied only when both arrays cover this material. Example: diffuse red 0.8
            // with mul 0.5 and add 0.1 gives 0.5.
            MaterialParameter p = m_matPara[i];
            if (m_matMul != null && m_matAdd != null && i < m_matMul.Length && i < m_matAdd.Length)
            {
                var mul = m_matMul[i];
                var add = m_matAdd[i];
                p.Diffuse = Mul(p.Diffuse, mul.Diffuse) + add.Diffuse;
                p.Ambient = Mul(p.Ambient, mul.Ambient) + add.Ambient;
                p.Specular = Mul(p.Specular, mul.Specular) + add.Specular;
                p.Power = p.Power * mul.Power + add.Power;
                p.EdgeColor = Mul(p.EdgeColor, mul.EdgeColor) + add.EdgeColor;
                p.EdgeSize = p.EdgeSize * mul.EdgeSize + add.EdgeSize;
            }
            // The colour mode swaps in another colour but keeps the morphed diffuse alpha.
            switch (ColorType)
            {
                case MaterialColorType.Ambient:
                    p.Diffuse = new Vector4(p.Ambient, p.Diffuse.W);
                    break;
                case MaterialColorType.Specular:
                    p.Diffuse = new Vector4(p.Specular, p.Diffuse.W);
                    break;
                case MaterialColorType.White:
                    p.Diffuse = new Vector4(1, 1, 1, p.Diffuse.W);
                    break;
            }
            return p;
        }
        private static Vector4 Mul(Vector4 a, Vector4 b) { return new Vector4(a.X * b.X, a.Y * b.Y, a.Z * b.Z, a.W * b.W); }
        private static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.X * b.X, a.Y * b.Y, a.Z * b.Z); }
        #endregion

        #region 影
        public void ReconstructShadowBuffer(Size size)
        {
            int s = size.Width;
            // Only the width is used. Example: 1500 gives Size2048 and 3000 gives Size4096.
            ZTexSizeType = s <= 512 ? ZTexSize.Size512 : s <= 1024 ? ZTexSize.Size1024 : s <= 2048 ? ZTexSize.Size2048 : ZTexSize.Size4096;
            CreateShadowBuffer();
        }
        /// <summary>
        /// Example: Size2048 is 512 &lt;&lt; 2 = 2048 texels per side.
        /// </summary>
        private int ZTexSizeValue { get { return 512 << (int)ZTexSizeType; } }

        private void CreateShadowBuffer()
        {
            if (m_zBuffer != null)
            {
                m_zBuffer.Dispose();
                m_zBuffer = null;
            }
            if (!EnableShadow)
                return;
            m_zBuffer = new RenderBuffer();
            // R32F holds one float of depth per texel.
            m_zBuffer.CreateRenderTarget(Device, new Size(ZTexSizeValue, ZTexSizeValue), Format.R32F);
        }

        /// <summary>
        /// 影のZテクスチャ作りに使うテクスチャ複写のエフェクトを読み、影のバッファを作る
        /// </summary>
        public void InitializeShadow(byte[] copyEffect, bool enable)
        {
            if (m_copy != null)
                m_copy.Dispose();
            m_copy = new TextureCopy(Device, true, false);
            if (copyEffect != null)
                m_copy.LoadEffect(Device, copyEffect);
            // The field is set directly so that CreateShadowBuffer runs even if the value has not
            // changed.
            m_enableShadow = enable;
            CreateShadowBuffer();
        }

        /// <summary>
        /// ボーン行列で変形したボーン位置から影の範囲を決める
        /// </summary>
        public void SetBoundingMatrix(Matrix[] m)
        {
            if (Pmx == null || m.Length <= 0)
                return;
            Vector3 min = new Vector3(float.MaxValue);
            Vector3 max = new Vector3(float.MinValue);
            int n = Math.Min(m.Length, Pmx.BoneList.Count);
            for (int i = 0; i < n; i++)
            {
                // Each bone's rest position is moved by its own matrix. Bones beyond the matrix
                // array are left out.
                Vector3 p = Vector3.TransformCoordinate(Pmx.BoneList[i].Position, m[i]);
                min = Vector3.Minimize(min, p);
                max = Vector3.Maximize(max, p);
            }
            // With no bones the previous bounds stay.
            if (n > 0)
            {
                m_boundMin = min;
                m_boundMax = max;
            }
        }
        private void UpdateBoundingFromVertex()
        {
            if (Pmx == null || Pmx.VertexList.Count <= 0)
                return;
            Vector3 min = new Vector3(float.MaxValue);
            Vector3 max = new Vector3(float.MinValue);
            foreach (var v in Pmx.VertexList)
            {
                min = Vector3.Minimize(min, v.Position);
                max = Vector3.Maximize(max, v.Position);
            }
            m_boundMin = min;
            m_boundMax = max;
        }

        /// <summary>
        /// ライトから見た影の範囲の行列
        /// </summary>
        private Matrix GetLightViewProjection()
        {
            Vector3 center;
            float size;
            if (AutoShadowRegion)
            {
                Vector3 min = m_boundMin;
                Vector3 max = m_boundMax;
                if (OptionShadowRegion)
                {
                    min = Vector3.Minimize(min, OptionShadowRegion_Min);
                    max = Vector3.Maximize(max, OptionShadowRegion_Max);
                }
                center = (min + max) * 0.5f;
                // Half the diagonal, at least 1. Example: bounds (-10,0,-10) to (10,20,10) give
                // center (0,10,0) and size about 17.3.
                size = Math.Max((max - min).Length() * 0.5f, 1.0f);
            }
            else
            {
                center = ManualShadowRegion_Origin;
                size = Math.Max(ManualShadowRegion_Size, 1.0f);
            }
            Vector3 dir = Manager.GetLightDirection();
            // A zero light direction cannot be normalized, so straight down is used.
            if (dir.LengthSquared() <= 0)
                dir = new Vector3(0, -1, 0);
            dir.Normalize();
            // A light almost parallel to the Y axis would make a Y up vector degenerate in LookAt,
            // so Z is used instead.
            Vector3 up = Math.Abs(dir.Y) > 0.99f ? new Vector3(0, 0, 1) : new Vector3(0, 1, 0);
            // The eye sits 2×size back along the light. Depth 0.1 to 4×size then spans center
            // ±2×size, and the 2×size square covers the region sphere of radius size.
            Matrix view = Matrix.LookAtLH(center - dir * size * 2, center, up);
            Matrix proj = Matrix.OrthoLH(size * 2, size * 2, 0.1f, size * 4);
            return view * proj;
        }
        #endregion

        #region 描画
        private void SetCommonParameter(Matrix world)
        {
            Effect ef = m_ef.Effect;
            Device d = Device;
            Matrix view = d.GetTransform(TransformState.View);
            Matrix proj = d.GetTransform(TransformState.Projection);
            ef.SetValue(m_ef.WVPMatrix, world * view * proj);
            ef.SetValue(m_ef.WorldMatrix, world);
            ef.SetValue(m_ef.ViewMatrix, view);
            ef.SetValue(m_ef.WorldView_NonScale, RemoveScale(world * view));
            // m_lightWVP is computed in DrawZMap, so the Z map has to be drawn before the model
            // for the lookups to match the map.
            ef.SetValue(m_ef.WVP_Light, world * m_lightWVP);
            m_ef.SetLightDirect(Manager.GetLightDirection());
            m_ef.SetLightColor(Manager.GetLightColor());
            ef.SetValue(m_ef.AmbientColor, new Color4(Manager.Ambient).ToVector4());
            ef.SetValue(m_ef.CameraPosition, new Vector4(Manager.Camera.CameraPosition, 1));
            ef.SetValue(m_ef.FlatLighting, d.GetRenderState<ShadeMode>(RenderState.ShadeMode) == ShadeMode.Flat);
            // Self shadow is off whenever there is no Z buffer, for example after a device reset
            // before the buffer is made again.
            ef.SetValue(m_ef.EnableSelfShadow, EnableShadow && ShowSelfShadow && m_zBuffer != null);
            ef.SetValue(m_ef.SelfStrength, SelfShadowStrength);
            ef.SetValue(m_ef.FloorStrength, FloorShadowStrength);
            ef.SetValue(m_ef.ShadowMargin, ShadowMargin);
            ef.SetValue(m_ef.ShadowBlur, EnableShadowBlur);
            ef.SetValue(m_ef.OffsetCf, ShadowBlueCf);
            if (m_zBuffer != null)
                ef.SetTexture(m_ef.ZTex, m_zBuffer.TargetTex);

            // If EnableTransform was turned on before a model was set, the textures stay null
            // until InitializePMX, and the effect is told not to transform.
            bool transform = m_enableTransform && MatrixTex != null;
            ef.SetValue(m_ef.EnableTransform, transform);
            ef.SetValue(m_ef.EnableSoftBody, EnableSoftBody);
            if (transform)
            {
                ef.SetTexture(m_ef.MatrixTex, MatrixTex.Tex);
                ef.SetValue(m_ef.MatrixTexSize, (float)MatrixTex.TexSize);
                ef.SetTexture(m_ef.VertexMorphTex, VertexMorphTex.Data.Buffer);
                ef.SetValue(m_ef.VertexMorphTexSize, VertexMorphTex.TexSize);
                ef.SetTexture(m_ef.UVMorphTex, UVMorphTex.Data.Buffer);
                ef.SetValue(m_ef.UVMorphTexSize, UVMorphTex.TexSize);
                ef.SetTexture(m_ef.SDEFTex, SDEFTex.Data.Buffer);
                ef.SetValue(m_ef.SDEFTexSize, SDEFTex.TexSize);
            }

            // Weight display colours: the three chosen bones get red, green and blue.
            ef.SetValue(m_ef.WeightBaseColor, new Vector4(0.2f, 0.2f, 0.2f, 1));
            ef.SetValue(m_ef.WeightBone1, (float)m_weightBone[0]);
            ef.SetValue(m_ef.WeightBone2, (float)m_weightBone[1]);
            ef.SetValue(m_ef.WeightBone3, (float)m_weightBone[2]);
            ef.SetValue(m_ef.WeightColor1, new Vector4(1, 0, 0, 1));
            ef.SetValue(m_ef.WeightColor2, new Vector4(0, 1, 0, 1));
            ef.SetValue(m_ef.WeightColor3, new Vector4(0, 0, 1, 1));
        }

        /// <summary>
        /// 行列の回転部分の各行を単位長にして拡大を除く
        /// </summary>
        private static Matrix RemoveScale(Matrix m)
        {
            // The translation row stays. Only the three rotation rows become unit length.
            Vector3 r1 = Vector3.Normalize(new Vector3(m.M11, m.M12, m.M13));
            Vector3 r2 = Vector3.Normalize(new Vector3(m.M21, m.M22, m.M23));
            Vector3 r3 = Vector3.Normalize(new Vector3(m.M31, m.M32, m.M33));
            m.M11 = r1.X; m.M12 = r1.Y; m.M13 = r1.Z;
            m.M21 = r2.X; m.M22 = r2.Y; m.M23 = r2.Z;
            m.M31 = r3.X; m.M32 = r3.Y; m.M33 = r3.Z;
            return m;
        }

        private void SetMaterial(int i)
        {
            Effect ef = m_ef.Effect;
            var m = Pmx.MaterialList[i];
            if (IsNonMaterialDraw)
            {
                // Opaque black with texture, toon and sphere off. Edge values and texture offsets
                // are not set in this mode.
                var md = new MaterialParameter { Diffuse = new Vector4(0, 0, 0, 1) };
                m_ef.SetMaterialColor(ref md, false);
                ef.SetValue(m_ef.EnableTexture, false);
                ef.SetValue(m_ef.ToonMode, false);
                ef.SetValue(m_ef.SphereMode, 0);
                return;
            }
            var p = GetMaterialParameter(i);
            m_ef.SetMaterialColor(ref p, false);
            ef.SetValue(m_ef.EdgeColor, p.EdgeColor);
            ef.SetValue(m_ef.EdgeValue, p.EdgeSize);
            Texture tex = GetMaterialTexture(i);
            Texture sph = GetMaterialSphere(i);
            Texture toon = GetMaterialToon(i);
            ef.SetValue(m_ef.EnableTexture, tex != null);
            ef.SetTexture(m_ef.Texture, tex);
            ef.SetValue(m_ef.SphereMode, sph != null ? (int)m.SphereMode : 0);
            ef.SetTexture(m_ef.Sphere, sph);
            ef.SetValue(m_ef.ToonMode, toon != null);
            ef.SetTexture(m_ef.ToonTex, toon);
            // Effect parameters keep their last value. Without morph data, fresh multiply and add
            // data are passed so the previous material's offsets do not carry over.
            if (m_matMul != null && m_matAdd != null && i < m_matMul.Length && i < m_matAdd.Length)
                m_ef.SetMaterialTexOffset(ref m_matMul[i], ref m_matAdd[i]);
            else
            {
                var mul = new PmxMaterialMorph.MorphData();
                mul.Clear(PmxMaterialMorph.OpType.Mul);
                var add = new PmxMaterialMorph.MorphData();
                add.Clear(PmxMaterialMorph.OpType.Add);
                m_ef.SetMaterialTexOffset(ref mul, ref add);
            }
        }

        private string GetModelTechnique()
        {
            switch (DrawMode)
            {
                case DrawModeType.Weight: return PmxEffectManager.TecWeight;
                case DrawModeType.WeightType: return PmxEffectManager.TecWeightType;
                case DrawModeType.UV: return PmxEffectManager.TecUV;
                case DrawModeType.UVA: return PmxEffectManager.TecUVA;
                default: return PmxEffectManager.TecModel;
            }
        }

        /// <summary>
        /// 材質ごとに tec のテクニックで描く。edge なら輪郭線を描く材質だけを表面カリングで描く
        /// </summary>
        private void DrawTechnique(string tec, bool edge, bool shadowCaster)
        {
            Device d = Device;
            Effect ef = m_ef.Effect;
            m_ef.SetTec(ref tec);
            d.VertexDeclaration = m_decl;
            d.SetStreamSource(0, m_efVb, 0, EfVertex.StrideSize);
            d.Indices = m_ib;
            int mc = Math.Min(m_faceCount.Length, Pmx.MaterialList.Count);
            for (int i = 0; i < mc; i++)
            {
                if (m_faceCount[i] <= 0 || (i < EnableParts.Length && !EnableParts[i]))
                    continue;
                var m = Pmx.MaterialList[i];
                if (edge && !m.GetFlag(PmxMaterial.MaterialFlags.Edge))
                    continue;
                if (shadowCaster && !m.GetFlag(PmxMaterial.MaterialFlags.SelfShadowMap))
                    continue;
                // Skipped only when both the stored and the morphed alpha are zero or less. The
                // morph is only computed when the stored alpha is already zero or less.
                if (!IsNonMaterialDraw && m_matPara[i].Diffuse.W <= 0 && GetMaterialParameter(i).Diffuse.W <= 0)
                    continue;
                SetMaterial(i);
                bool both = m.GetFlag(PmxMaterial.MaterialFlags.DrawBoth);
                // Outlines cull clockwise faces, the reverse of the default Culling, so the
                // outline shell shows its back faces.
                d.SetRenderState(RenderState.CullMode, edge ? Cull.Clockwise : (both ? Cull.None : Culling));
                int passes = ef.Begin();
                for (int p = 0; p < passes; p++)
                {
                    ef.BeginPass(p);
                    d.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, m_vertexCount, m_faceStart[i], m_faceCount[i]);
                    ef.EndPass();
                }
                ef.End();
            }
        }

        public Texture GetMaterialTexture(int i) { return GetTexture(TexInfos, i); }
        public Texture GetMaterialSphere(int i) { return GetTexture(SphInfos, i); }
        public Texture GetMaterialToon(int i) { return GetTexture(ToonInfos, i); }

        /// <summary>
        /// 材質 i の面だけを描く（エフェクトのパスの中から呼ぶ）
        /// </summary>
        public void DrawMaterial(int i)
        {
            // Draws with the current device state and effect pass. No material values or world
            // matrix are set here.
            if (m_efVb == null || m_ib == null || i < 0 || i >= m_faceCount.Length || m_faceCount[i] <= 0)
                return;
            Device d = Device;
            d.VertexDeclaration = m_decl;
            d.SetStreamSource(0, m_efVb, 0, EfVertex.StrideSize);
            d.Indices = m_ib;
            bool both = Pmx.MaterialList[i].GetFlag(PmxMaterial.MaterialFlags.DrawBoth);
            d.SetRenderState(RenderState.CullMode, both ? Cull.None : Culling);
            d.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, m_vertexCount, m_faceStart[i], m_faceCount[i]);
        }

        private bool CanDrawEffect
        {
            get { return Enable && Pmx != null && m_ef.Effect != null && m_efVb != null && m_ib != null; }
        }

        /// <summary>
        /// エフェクトで描く。model でモデル、edge で輪郭線
        /// </summary>
        public void DrawEffect(bool model, bool edge)
        {
            if (!CanDrawEffect)
                return;
            Device d = Device;
            Matrix world = d.GetTransform(TransformState.World);
            Cull cull = d.GetRenderState<Cull>(RenderState.CullMode);
            try
            {
                // Same order as the fixed-function path: the model's placement first, then the
                // device world.
                Matrix w = FixedWorldTransform ? world : WorldMatrix * world;
                SetCommonParameter(w);
                if (model)
                    DrawTechnique(GetModelTechnique(), false, false);
                // Outlines are drawn only in the normal drawing mode with material colours.
                if (edge && EnableEdge && DrawMode == DrawModeType.Drawing && !IsNonMaterialDraw)
                    DrawTechnique(PmxEffectManager.TecEdge, true, false);
            }
            finally
            {
                d.SetRenderState(RenderState.CullMode, cull);
                d.VertexDeclaration = null;
            }
        }

        /// <summary>
        /// 深度だけを描く（頂点の隠れ判定用）。vcol なら頂点色のテクニック
        /// </summary>
        public void DrawEffect_ModelZ(bool vcol)
        {
            if (!CanDrawEffect)
                return;
            Device d = Device;
            Matrix world = d.GetTransform(TransformState.World);
            Cull cull = d.GetRenderState<Cull>(RenderState.CullMode);
            try
            {
                SetCommonParameter(FixedWorldTransform ? world : WorldMatrix * world);
                // This is true here and false in DrawZMap, so the same Z technique serves both the
                // camera view and the light view.
                m_ef.Effect.SetValue(m_ef.DrawZ_View, true);
                DrawTechnique(vcol ? PmxEffectManager.TecZ_VCol : PmxEffectManager.TecZ, false, false);
            }
            finally
            {
                d.SetRenderState(RenderState.CullMode, cull);
                d.VertexDeclaration = null;
            }
        }

        /// <summary>
        /// 影のZテクスチャをライトから描く
        /// </summary>
        private void DrawZMap()
        {
            if (m_zBuffer == null)
                return;
            Device d = Device;
            m_lightWVP = GetLightViewProjection();
            Matrix world = d.GetTransform(TransformState.World);
            Manager.ChangeRenderTarget(m_zBuffer);
            // Cleared to 1, the far end of the depth range, wherever nothing is drawn.
            d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, new Color4(1, 1, 1, 1), 1.0f, 0);
            SetCommonParameter(FixedWorldTransform ? world : WorldMatrix * world);
            m_ef.Effect.SetValue(m_ef.DrawZ_View, false);
            DrawTechnique(PmxEffectManager.TecZ, false, true);
            Manager.ResetRenderTarget();
        }

        /// <summary>
        /// 影のZテクスチャを画面の左上（縦横 1/3）に写す
        /// </summary>
        private void DrawZMapView()
        {
            if (m_zBuffer == null || m_copy == null)
                return;
            Device d = Device;
            Viewport vp = d.Viewport;
            // A square a third of the shorter side. Example: 1280×720 gives 240×240.
            int size = Math.Min(vp.Width, vp.Height) / 3;
            d.Viewport = new Viewport(vp.X, vp.Y, size, size, 0, 1);
            bool z = d.GetRenderState<bool>(RenderState.ZEnable);
            d.SetRenderState(RenderState.ZEnable, false);
            m_copy.DrawTexture(m_zBuffer.TargetTex);
            d.SetRenderState(RenderState.ZEnable, z);
            d.Viewport = vp;
        }

        public override void Draw(object sender, EventArgs e)
        {
            // Without a usable effect and buffers, the fixed-function base drawing is used.
            if (!CanDrawEffect)
            {
                base.Draw(sender, e);
                return;
            }
            Device d = Device;
            try
            {
                bool drawing = DrawMode == DrawModeType.Drawing && !IsNonMaterialDraw;
                // The Z map is drawn first because the model pass reads it and m_lightWVP.
                if (EnableShadow && ShowSelfShadow && drawing)
                    DrawZMap();
                if (EnableShadow && ShowFloorShadow && drawing)
                {
                    Matrix world = d.GetTransform(TransformState.World);
                    SetCommonParameter(FixedWorldTransform ? world : WorldMatrix * world);
                    DrawTechnique(PmxEffectManager.TecFloorShadow, false, false);
                }
                DrawEffect(true, true);
                // Drawn last so the map lies over the scene.
                if (EnableShadow && DrawShadowMap && drawing)
                    DrawZMapView();
            }
            finally
            {
                d.VertexDeclaration = null;
            }
        }
        #endregion

        public override void Dispose()
        {
            // Reset handlers are removed first, so a device reset cannot make the Z buffer again
            // after it is freed.
            Manager.ResetUnload -= Manager_ResetUnload;
            Manager.ResetLoad -= Manager_ResetLoad;
            ReleaseTransformTextures();
            if (m_zBuffer != null)
            {
                m_zBuffer.Dispose();
                m_zBuffer = null;
            }
            if (m_copy != null)
            {
                m_copy.Dispose();
                m_copy = null;
            }
            if (ScreenTexture != null)
                ScreenTexture.Dispose();
            if (m_efVb != null)
            {
                m_efVb.Dispose();
                m_efVb = null;
            }
            if (m_decl != null)
            {
                m_decl.Dispose();
                m_decl = null;
            }
            if (m_ef != null)
            {
                if (m_ef.Effect != null)
                    Manager.RestoreManager.RemoveEffect(m_ef.Effect);
                m_ef.Dispose();
            }
            // Runs last: the base removes the Draw handler and frees the base buffers.
            base.Dispose();
        }
    }
}
