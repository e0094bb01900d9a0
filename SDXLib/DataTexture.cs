using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// 1データ＝float4 の描画先テクスチャ。点リストを描いて、頂点シェーダの結果をデータごとに1テクセルへ書き出し、
    /// システムメモリへ写して読み出す。
    /// データ i はテクスチャの (i % Width, i / Width) にあり、ユニットが複数ある型（Dual, Quad）は
    /// ユニット k を横に k * Width ずらした位置に置く。
    /// 書き込み先の点の座標（GetVertexPositions）はユニット1つ分の大きさでの正規化座標で、
    /// どの型でもデータ数が同じなら一致する。シェーダはユニット k に対して
    /// x' = (x + 1) / UnitCount + 2k / UnitCount - 1 と写す。
    /// </summary>
    internal class DataTexture : IDisposable
    {
        public const int MaxWidth = 1024;
        public const Format DataFormat = Format.A32B32G32R32F;

        public int DataCount { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public virtual int Units { get { return 1; } }

        /// <summary>
        /// 描画先
        /// </summary>
        public RenderBuffer Buffer { get; private set; }
        /// <summary>
        /// 読み出し用（システムメモリ）
        /// </summary>
        public RenderBuffer SysBuffer { get; private set; }
        /// <summary>
        /// Draw の後に毎回 SysBuffer へ写すか。false なら CopyToDataBuffer を呼ぶ
        /// </summary>
        public bool BufCopyAtDraw { get; set; }
        public DataTextureVertexBuffer VertexBuffer { get; private set; }
        private bool m_ownVertexBuffer;

        /// <summary>
        /// 次のユニットまでの UV のずれ
        /// </summary>
        public Vector2 UnitOffset { get { return new Vector2(1.0f / Units, 0); } }

        public DataTexture(Device d, int count, DataTextureVertexBuffer vb, bool ownVertexBuffer = false)
        {
            DataCount = count;
            // A count of 0 still gives a 1x1 texture. For example, 2500 gives Width 1024 and
            // Height 3, and the last row holds only 452 data.
            Width = Math.Max(1, Math.Min(count, MaxWidth));
            Height = Math.Max(1, (count + Width - 1) / Width);
            VertexBuffer = vb;
            m_ownVertexBuffer = ownVertexBuffer;
            BufCopyAtDraw = true;
            // CreateBuffer reads the virtual Units through TexSize before the subclass constructor
            // body runs. Overrides must therefore return a constant that does not depend on
            // subclass fields.
            CreateBuffer(d);
        }

        /// <summary>
        /// For example, a DataTextureQuad with 2500 data is 4096 x 3 texels, with units side by
        /// side in blocks of Width columns.
        /// </summary>
        public Size TexSize { get { return new Size(Width * Units, Height); } }

        public void CreateBuffer(Device d)
        {
            ReleaseBuffer();
            Buffer = new RenderBuffer();
            // Buffer and SysBuffer share TexSize and DataFormat, which GetRenderTargetData needs
            // for the copy in CopyToDataBuffer.
            Buffer.CreateRenderTarget(d, TexSize, DataFormat, false);
            SysBuffer = new RenderBuffer();
            SysBuffer.CreateSystemBuffer(d, TexSize, DataFormat);
        }

        public void ReleaseBuffer()
        {
            if (Buffer != null)
            {
                Buffer.Dispose();
                Buffer = null;
            }
            if (SysBuffer != null)
            {
                SysBuffer.Dispose();
                SysBuffer = null;
            }
        }

        /// <summary>
        /// デバイスリセットで作り直すように登録する
        /// </summary>
        public void RegisterBuffer(D3DManager manager)
        {
            // Registering lets the restore manager call CreateBuffer again after a device reset,
            // which drops the old contents.
            manager.RestoreManager.AppendDataTexture(this);
        }
        public void UnRegisterBuffer(D3DManager manager)
        {
            manager.RestoreManager.RemoveDataTexture(this);
        }

        #region 座標
        /// <summary>
        /// 各データの書き込み先の点の座標（ユニット1つ分での正規化座標）
        /// </summary>
        public Vector3[] GetVertexPositions()
        {
            return GetVertexPositions(DataCount, Width, Height);
        }
        public static Vector3[] GetVertexPositions(int count, int width, int height)
        {
            var res = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                int x = i % width;
                int y = i / width;
                // X maps column x to its texel centre in one unit's width. For example, with width
                // 4, column 0 gives -0.75 and column 3 gives 0.75.
                res[i].X = (x + 0.5f) / width * 2.0f - 1.0f;
                // Y is flipped because row 0 is the top of the texture, while +1 is the top in
                // normalized coordinates.
                res[i].Y = 1.0f - (y + 0.5f) / height * 2.0f;
                res[i].Z = 0;
            }
            return res;
        }
        /// <summary>
        /// 各データ（ユニット0）を参照する UV。center が true ならテクセル中心
        /// </summary>
        public Vector2[] GetUVPositions(bool center = true)
        {
            return GetUVPositions(DataCount, Width, Height, Units, center);
        }
        public static Vector2[] GetUVPositions(int count, int width, int height, int units, bool center)
        {
            float o = center ? 0.5f : 0.0f;
            var res = new Vector2[count];
            for (int i = 0; i < count; i++)
            {
                // The divisor is the full texture width, so this UV only covers unit 0. Adding k *
                // UnitOffset reaches unit k. For example, with width 4, units 2 and i = 1, unit 0
                // is at 1.5/8 = 0.1875 and unit 1 is at 5.5/8 = 0.6875.
                res[i].X = ((i % width) + o) / (width * units);
                res[i].Y = ((i / width) + o) / height;
            }
            return res;
        }
        #endregion

        public void SetVertexData<T>(T[] data) where T : struct
        {
            if (VertexBuffer != null)
                VertexBuffer.SetVertexData(data);
        }

        #region 描画
        /// <summary>
        /// 自分を描画先にして、頂点バッファの点を ef の現在のテクニックで描く。描画先は呼び出し側で戻す
        /// </summary>
        public void Draw(Device d, Effect ef, bool clear = true, Action tec = null)
        {
            // A single null action draws once with whatever technique ef already has.
            DrawUnits(d, ef, VertexBuffer, clear, tec == null ? new Action[] { null } : new Action[] { tec });
        }

        /// <summary>
        /// tecs のそれぞれでテクニックを設定して描く（ユニットごとのパスなど）
        /// </summary>
        protected void DrawUnits(Device d, Effect ef, DataTextureVertexBuffer vb, bool clear, Action[] tecs)
        {
            if (Buffer == null || vb == null || vb.Buffer == null)
                return;
            d.SetRenderTarget(0, Buffer.Target);
            d.Viewport = new Viewport(0, 0, TexSize.Width, TexSize.Height, 0, 1);
            // Z test and blending are turned off so each point writes its float4 unchanged. The
            // old states are put back afterwards, but the render target and viewport are not.
            bool z = d.GetRenderState<bool>(RenderState.ZEnable);
            bool alpha = d.GetRenderState<bool>(RenderState.AlphaBlendEnable);
            d.SetRenderState(RenderState.ZEnable, false);
            d.SetRenderState(RenderState.AlphaBlendEnable, false);
            // Clearing to zero makes texels that no point hits read back as zero.
            if (clear)
                d.Clear(ClearFlags.Target, new Color4(0, 0, 0, 0), 1.0f, 0);

            vb.Set(d);
            // If tecs is empty, nothing is drawn, and the target is only cleared and copied.
            foreach (var tec in tecs)
            {
                // The technique has to be chosen before ef.Begin, which fixes the pass count for
                // that technique.
                if (tec != null)
                    tec();
                int passes = ef.Begin();
                for (int p = 0; p < passes; p++)
                {
                    ef.BeginPass(p);
                    // No more points are drawn than the buffer holds or than there are data.
                    d.DrawPrimitives(PrimitiveType.PointList, 0, Math.Min(vb.Count, DataCount));
                    ef.EndPass();
                }
                ef.End();
            }

            d.SetRenderState(RenderState.ZEnable, z);
            d.SetRenderState(RenderState.AlphaBlendEnable, alpha);
            // With BufCopyAtDraw off, GetData returns what was there at the last CopyToDataBuffer.
            if (BufCopyAtDraw)
                CopyToDataBuffer(d);
        }

        /// <summary>
        /// 描画先の内容を読み出し用へ写す
        /// </summary>
        public void CopyToDataBuffer(Device d)
        {
            if (Buffer == null || SysBuffer == null)
                return;
            d.GetRenderTargetData(Buffer.Target, SysBuffer.Target);
        }
        #endregion

        #region 読み出し
        /// <summary>
        /// 読み出し用から各データのユニットを順に並べた float4 を読む（データ i のユニット k は i * Units + k）
        /// </summary>
        protected Vector4[] ReadUnits()
        {
            int units = Units;
            var res = new Vector4[DataCount * units];
            if (SysBuffer == null)
                return res;
            DataRectangle r = SysBuffer.TargetTex.LockRectangle(0, LockFlags.ReadOnly);
            try
            {
                int rowTexels = Width * units;
                for (int y = 0; y < Height; y++)
                {
                    // Each row starts at y * Pitch, because Pitch may be larger than rowTexels *
                    // 16 bytes.
                    r.Data.Position = (long)y * r.Pitch;
                    Vector4[] row = r.Data.ReadRange<Vector4>(rowTexels);
                    for (int k = 0; k < units; k++)
                    {
                        for (int x = 0; x < Width; x++)
                        {
                            int i = y * Width + x;
                            // Only the last row can be partly filled. Texels past DataCount are
                            // skipped for every unit.
                            if (i >= DataCount)
                                break;
                            // Unit k of a row sits in columns k * Width to k * Width + Width - 1,
                            // and it is reordered here so units of one datum are adjacent.
                            res[i * units + k] = row[k * Width + x];
                        }
                    }
                }
            }
            finally
            {
                // Unlocking in finally keeps the surface from staying locked if reading throws.
                SysBuffer.TargetTex.UnlockRectangle(0);
            }
            return res;
        }

        public Vector4[] GetData()
        {
            return ReadUnits();
        }
        public void GetData(Vector4[] buf)
        {
            var data = ReadUnits();
            // If buf is shorter, the data are truncated. If it is longer, its tail is left as it
            // was.
            Array.Copy(data, buf, Math.Min(data.Length, buf.Length));
        }
        #endregion

        public virtual void Dispose()
        {
            ReleaseBuffer();
            // The vertex buffer is disposed only when this texture owns it. The reference is
            // dropped either way.
            if (m_ownVertexBuffer && VertexBuffer != null)
            {
                VertexBuffer.Dispose();
            }
            VertexBuffer = null;
        }

        #region 書き込み用エフェクト
        /// <summary>
        /// 頂点の TEXCOORD0～3 をユニット 1～4 へ書き出すエフェクト（テクニック Write1～Write4）
        /// </summary>
        internal const string WriteEffectCode = @"
float UnitCount = 1;
float UnitIndex = 0;
struct VS_IN { float4 Pos : POSITION; float4 D1 : TEXCOORD0; float4 D2 : TEXCOORD1; float4 D3 : TEXCOORD2; float4 D4 : TEXCOORD3; };
struct VS_OUT { float4 Pos : POSITION; float4 Data : TEXCOORD0; float PSize : PSIZE; };
float4 UnitPos(float4 p)
{
    p.x = (p.x + 1) / UnitCount + 2 * UnitIndex / UnitCount - 1;
    p.z = 0; p.w = 1;
    return p;
}
VS_OUT VS1(VS_IN i) { VS_OUT o; o.Pos = UnitPos(i.Pos); o.Data = i.D1; o.PSize = 1; return o; }
VS_OUT VS2(VS_IN i) { VS_OUT o; o.Pos = UnitPos(i.Pos); o.Data = i.D2; o.PSize = 1; return o; }
VS_OUT VS3(VS_IN i) { VS_OUT o; o.Pos = UnitPos(i.Pos); o.Data = i.D3; o.PSize = 1; return o; }
VS_OUT VS4(VS_IN i) { VS_OUT o; o.Pos = UnitPos(i.Pos); o.Data = i.D4; o.PSize = 1; return o; }
float4 PS(VS_OUT i) : COLOR0 { return i.Data; }
technique Write1 { pass P0 { ZEnable = false; AlphaBlendEnable = false; VertexShader = compile vs_3_0 VS1(); PixelShader = compile ps_3_0 PS(); } }
technique Write2 { pass P0 { ZEnable = false; AlphaBlendEnable = false; VertexShader = compile vs_3_0 VS2(); PixelShader = compile ps_3_0 PS(); } }
technique Write3 { pass P0 { ZEnable = false; AlphaBlendEnable = false; VertexShader = compile vs_3_0 VS3(); PixelShader = compile ps_3_0 PS(); } }
technique Write4 { pass P0 { ZEnable = false; AlphaBlendEnable = false; VertexShader = compile vs_3_0 VS4(); PixelShader = compile ps_3_0 PS(); } }
";
        /// <summary>
        /// The technique Write(n) outputs TEXCOORD(n-1), so only units 1 to 4 have a technique.
        /// </summary>
        internal static Effect CreateWriteEffect(Device d)
        {
            return Effect.FromString(d, WriteEffectCode, ShaderFlags.None);
        }

        /// <summary>
        /// 位置＋float4 を n 個持つ頂点の宣言
        /// </summary>
        internal static VertexElement[] CreateElements(int n)
        {
            var ve = new List<VertexElement>();
            short size = 0;
            ve.Add(new VertexElement(0, size, DeclarationType.Float3, DeclarationMethod.Default, DeclarationUsage.Position, 0));
            // Position takes the first 12 bytes, and TEXCOORD i starts at 12 + 16 * i. The
            // sequential vertex structs must keep this order, so the stride is 44 for n = 2 and 76
            // for n = 4.
            size += (short)Vector3.SizeInBytes;
            for (int i = 0; i < n; i++)
            {
                ve.Add(new VertexElement(0, size, DeclarationType.Float4, DeclarationMethod.Default, DeclarationUsage.TextureCoordinate, (byte)i));
                size += (short)Vector4.SizeInBytes;
            }
            // The declaration end marker must be the last element.
            ve.Add(VertexElement.VertexDeclarationEnd);
            return ve.ToArray();
        }

        /// <summary>
        /// 書き込み用の頂点を描いて、ユニットごとに Write1.. のテクニックで書き出す
        /// </summary>
        protected void DrawWrite(Device d, DataTextureVertexBuffer vb, Effect ef)
        {
            int units = Units;
            var tecs = new Action[units];
            for (int k = 0; k < units; k++)
            {
                // The copy gives each lambda its own index. Capturing k would leave every lambda
                // with the value units after the loop.
                int unit = k;
                tecs[k] = () =>
                {
                    // Units above 4 would name a technique the write effect does not have.
                    ef.Technique = "Write" + (unit + 1);
                    // UnitPos squeezes x into unit UnitIndex's strip. For example, with UnitCount
                    // 2 and UnitIndex 1, -1 maps to 0 and 1 maps to 1, which is the right half.
                    ef.SetValue("UnitCount", (float)units);
                    ef.SetValue("UnitIndex", (float)unit);
                };
            }
            DrawUnits(d, ef, vb, true, tecs);
        }
        #endregion
    }

    /// <summary>
    /// 1データ＝float4 ×2 の描画先テクスチャ
    /// </summary>
    internal class DataTextureDual : DataTexture
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct Float4x2
        {
            public Vector4 F1;
            public Vector4 F2;
        }

        /// <summary>
        /// 書き込み用の頂点（書き込み先の点の座標＋データ）
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Float4x2v
        {
            public Vector3 Position;
            public Vector4 F1;
            public Vector4 F2;

            public static readonly VertexElement[] Elements = DataTexture.CreateElements(2);
            public static readonly int StrideSize = Marshal.SizeOf(typeof(Float4x2v));

            public static Effect GetEffect(Device d)
            {
                return DataTexture.CreateWriteEffect(d);
            }
            public static DataTextureVertexBuffer CreateVertexBuffer(Device d, int c)
            {
                return new DataTextureVertexBuffer(d, c, StrideSize, new VertexDeclaration(d, Elements));
            }
            /// <summary>
            /// 書き込み先の座標を設定した配列
            /// </summary>
            public static Float4x2v[] CreateArray(DataTextureDual tex)
            {
                var pos = tex.GetVertexPositions();
                var res = new Float4x2v[pos.Length];
                for (int i = 0; i < res.Length; i++)
                    res[i].Position = pos[i];
                return res;
            }
            public static void Draw(Device d, DataTextureDual tex, DataTextureVertexBuffer vb, Effect ef)
            {
                tex.DrawWrite(d, vb, ef);
            }
        }

        public override int Units { get { return 2; } }

        public DataTextureDual(Device d, int count, DataTextureVertexBuffer vb, bool ownVertexBuffer = false)
            : base(d, count, vb, ownVertexBuffer)
        {
        }

        /// <summary>
        /// tecAll は一つのテクニックで全ユニットを書く（ユニットごとのパスを持つ）もの。
        /// null ならユニットごとのテクニック tecUnits を順に使う
        /// </summary>
        public void Draw(Device d, Effect ef, Action tecAll, params Action[] tecUnits)
        {
            // A call with tecAll null and no tecUnits draws nothing and only clears.
            DrawUnits(d, ef, VertexBuffer, true, tecAll != null ? new Action[] { tecAll } : tecUnits);
        }

        public new Float4x2[] GetData()
        {
            var u = ReadUnits();
            var res = new Float4x2[DataCount];
            for (int i = 0; i < res.Length; i++)
            {
                // ReadUnits puts unit k of datum i at i * Units + k, so F1 and F2 are unit 0 and
                // unit 1.
                res[i].F1 = u[i * 2];
                res[i].F2 = u[i * 2 + 1];
            }
            return res;
        }
        public void GetData(Float4x2[] buf)
        {
            var data = GetData();
            Array.Copy(data, buf, Math.Min(data.Length, buf.Length));
        }
    }

    /// <summary>
    /// 1データ＝float4 ×4 の描画先テクスチャ
    /// </summary>
    internal class DataTextureQuad : DataTexture
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct Float4x4
        {
            public Vector4 F1;
            public Vector4 F2;
            public Vector4 F3;
            public Vector4 F4;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Float4x4v
        {
            public Vector3 Position;
            public Vector4 F1;
            public Vector4 F2;
            public Vector4 F3;
            public Vector4 F4;

            public static readonly VertexElement[] Elements = DataTexture.CreateElements(4);
            public static readonly int StrideSize = Marshal.SizeOf(typeof(Float4x4v));

            public static Effect GetEffect(Device d)
            {
                return DataTexture.CreateWriteEffect(d);
            }
            public static DataTextureVertexBuffer CreateVertexBuffer(Device d, int c)
            {
                return new DataTextureVertexBuffer(d, c, StrideSize, new VertexDeclaration(d, Elements));
            }
            public static Float4x4v[] CreateArray(DataTextureQuad tex)
            {
                var pos = tex.GetVertexPositions();
                var res = new Float4x4v[pos.Length];
                for (int i = 0; i < res.Length; i++)
                    res[i].Position = pos[i];
                return res;
            }
            public static void Draw(Device d, DataTextureQuad tex, DataTextureVertexBuffer vb, Effect ef)
            {
                tex.DrawWrite(d, vb, ef);
            }
        }

        public override int Units { get { return 4; } }

        public DataTextureQuad(Device d, int count, DataTextureVertexBuffer vb, bool ownVertexBuffer = false)
            : base(d, count, vb, ownVertexBuffer)
        {
        }

        public new Float4x4[] GetData()
        {
            var u = ReadUnits();
            var res = new Float4x4[DataCount];
            for (int i = 0; i < res.Length; i++)
            {
                res[i].F1 = u[i * 4];
                res[i].F2 = u[i * 4 + 1];
                res[i].F3 = u[i * 4 + 2];
                res[i].F4 = u[i * 4 + 3];
            }
            return res;
        }
    }

    /// <summary>
    /// CPU から書き込んでシェーダから参照するデータテクスチャ（1データ＝float4 × units）。配置は DataTexture と同じ
    /// </summary>
    internal class DataBufferTexture : IDisposable
    {
        public int DataCount { get; private set; }
        public int Units { get; private set; }
        public int Width { get; private set; }
        public int Height { get; private set; }
        public Texture Buffer { get; private set; }

        public DataBufferTexture(Device d, int count, int units)
        {
            DataCount = count;
            // Units below 1 are raised to 1. Width and Height follow the same rule as in
            // DataTexture, so the UVs match.
            Units = Math.Max(units, 1);
            Width = Math.Max(1, Math.Min(count, DataTexture.MaxWidth));
            Height = Math.Max(1, (count + Width - 1) / Width);
            // A managed texture is restored by the runtime after a device reset, so it is not
            // registered with the restore manager.
            Buffer = new Texture(d, Width * Units, Height, 1, Usage.None, DataTexture.DataFormat, Pool.Managed);
        }

        public Vector2 UnitOffset { get { return new Vector2(1.0f / Units, 0); } }

        public Vector2[] GetUVPositions(bool center = true)
        {
            return DataTexture.GetUVPositions(DataCount, Width, Height, Units, center);
        }

        /// <summary>
        /// データ i のユニット k を units[i * Units + k] として書き込む
        /// </summary>
        private void WriteUnits(Vector4[] units)
        {
            DataRectangle r = Buffer.LockRectangle(0, LockFlags.None);
            try
            {
                int rowTexels = Width * Units;
                // Every entry of row is overwritten for each y, so reusing one array leaves no
                // stale values.
                var row = new Vector4[rowTexels];
                for (int y = 0; y < Height; y++)
                {
                    for (int k = 0; k < Units; k++)
                    {
                        for (int x = 0; x < Width; x++)
                        {
                            int i = y * Width + x;
                            int s = i * Units + k;
                            // Texels past DataCount, or past the end of units, are written as
                            // zero.
                            row[k * Width + x] = (i < DataCount && s < units.Length) ? units[s] : Vector4.Zero;
                        }
                    }
                    // Rows are written at y * Pitch, for the same padding reason as in reading.
                    r.Data.Position = (long)y * r.Pitch;
                    r.Data.WriteRange(row);
                }
            }
            finally
            {
                Buffer.UnlockRectangle(0);
            }
        }

        public void SetData(Vector4[] data)
        {
            // With one unit, the layout of data already matches, so it is written directly.
            if (Units == 1)
            {
                WriteUnits(data);
                return;
            }
            var u = new Vector4[DataCount * Units];
            for (int i = 0; i < Math.Min(data.Length, DataCount); i++)
                u[i * Units] = data[i];
            WriteUnits(u);
        }
        public void SetData(DataTextureDual.Float4x2[] data)
        {
            var u = new Vector4[DataCount * Units];
            for (int i = 0; i < Math.Min(data.Length, DataCount); i++)
            {
                u[i * Units] = data[i].F1;
                // F2 is dropped when there is one unit, and units past the second stay zero.
                if (Units > 1)
                    u[i * Units + 1] = data[i].F2;
            }
            WriteUnits(u);
        }

        public void Dispose()
        {
            if (Buffer != null)
            {
                Buffer.Dispose();
                Buffer = null;
            }
        }
    }

    /// <summary>
    /// float4 → float4 の計算を GPU で行うエフェクト。def はグローバル宣言、code は入力 data から v.Data を求める文
    /// </summary>
    internal class DataTextureCalcEffect : IDisposable
    {
        public Effect Effect { get; private set; }
        public const string TechniqueName = "Calc";

        public DataTextureCalcEffect(Device d, string def, string code)
        {
            // def comes before the shader, so it can declare globals that code uses. code runs
            // inside CalcVS, where it can read data and must leave the result in v.Data.
            string src = def + @"
struct CALC_OUT { float4 Pos : POSITION; float4 Data : TEXCOORD0; float PSize : PSIZE; };
CALC_OUT CalcVS(float4 pos : POSITION, float4 data : TEXCOORD0)
{
    CALC_OUT v;
    v.Pos = float4(pos.xy, 0, 1);
    v.PSize = 1;
    v.Data = data;
" + code + @"
    return v;
}
float4 CalcPS(CALC_OUT v) : COLOR0 { return v.Data; }
technique Calc { pass P0 { ZEnable = false; AlphaBlendEnable = false; VertexShader = compile vs_3_0 CalcVS(); PixelShader = compile ps_3_0 CalcPS(); } }
";
            Effect = Effect.FromString(d, src, ShaderFlags.None);
        }

        public void Dispose()
        {
            if (Effect != null)
            {
                Effect.Dispose();
                Effect = null;
            }
        }
    }

    /// <summary>
    /// Src を DataTextureCalcEffect で計算して Dst に得る
    /// </summary>
    internal class DataTextureCalc : IDisposable
    {
        [StructLayout(LayoutKind.Sequential)]
        struct CalcVertex
        {
            public Vector3 Position;
            public Vector4 Data;
        }

        public Vector4[] Src { get; private set; }
        public Vector4[] Dst { get; private set; }
        public DataTexture DataTexture { get; private set; }
        private DataTextureCalcEffect m_ef;

        public DataTextureCalc(Device d, int count, DataTextureCalcEffect ef)
        {
            m_ef = ef;
            Src = new Vector4[count];
            Dst = new Vector4[count];
            // With count 0 or less, there is no texture or vertex buffer. UpdateSrc and Run then
            // do nothing, and Dst stays empty.
            if (count <= 0)
                return;
            var vb = new DataTextureVertexBuffer(d, count, Marshal.SizeOf(typeof(CalcVertex)),
                new VertexDeclaration(d, DataTexture.CreateElements(1)));
            // The texture owns vb and disposes it in its own Dispose.
            DataTexture = new DataTexture(d, count, vb, true);
            // The copy at draw time makes the GetData in Run read the frame just drawn.
            DataTexture.BufCopyAtDraw = true;
        }

        /// <summary>
        /// Src を頂点バッファへ書き込む
        /// </summary>
        public void UpdateSrc()
        {
            if (DataTexture == null)
                return;
            var pos = DataTexture.GetVertexPositions();
            var v = new CalcVertex[Src.Length];
            for (int i = 0; i < v.Length; i++)
            {
                // pos and Src both have count elements, so the indices line up.
                v[i].Position = pos[i];
                v[i].Data = Src[i];
            }
            DataTexture.SetVertexData(v);
        }

        /// <summary>
        /// 計算して Dst に読み出す。inScene が false なら自分で BeginScene / EndScene する。描画先は呼び出し側で戻す
        /// </summary>
        public void Run(Device d, bool inScene)
        {
            if (DataTexture == null)
                return;
            if (!inScene)
                d.BeginScene();
            try
            {
                DataTexture.Draw(d, m_ef.Effect, true, () => { m_ef.Effect.Technique = DataTextureCalcEffect.TechniqueName; });
            }
            finally
            {
                if (!inScene)
                    d.EndScene();
            }
            // Reading happens after EndScene, because the copy to system memory was already made
            // inside Draw.
            DataTexture.GetData(Dst);
        }

        public void Dispose()
        {
            if (DataTexture != null)
            {
                DataTexture.Dispose();
                DataTexture = null;
            }
        }
    }
}
