using System;
using System.Drawing;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// 描画先テクスチャとその深度バッファ。システムメモリの読み出し用にも使う
    /// </summary>
    internal class RenderBuffer : IDisposable
    {
        /// <summary>
        /// 描画先のテクスチャ（バックバッファを指している場合は null）
        /// </summary>
        public Texture TargetTex { get; private set; }
        /// <summary>
        /// 描画先のサーフェイス（TargetTex のレベル0）
        /// </summary>
        public Surface Target { get; private set; }
        /// <summary>
        /// 深度バッファ
        /// </summary>
        public Surface Stencil { get; private set; }
        public Size TexSize { get; private set; }
        public Format Format { get; private set; }

        private bool m_own;

        public RenderBuffer()
        {
        }

        /// <summary>
        /// 描画先のテクスチャと深度バッファを作る
        /// </summary>
        public void CreateRenderTarget(Device d, Size size, Format format, bool stencil = true)
        {
            Dispose();
            TargetTex = new Texture(d, size.Width, size.Height, 1, Usage.RenderTarget, format, Pool.Default);
            Target = TargetTex.GetSurfaceLevel(0);
            if (stencil)
                Stencil = Surface.CreateDepthStencil(d, size.Width, size.Height, Format.D24S8, MultisampleType.None, 0, false);
            TexSize = size;
            Format = format;
            m_own = true;
        }

        /// <summary>
        /// 描画先から GetRenderTargetData で写すためのシステムメモリのテクスチャを作る
        /// </summary>
        public void CreateSystemBuffer(Device d, Size size, Format format)
        {
            Dispose();
            TargetTex = new Texture(d, size.Width, size.Height, 1, Usage.None, format, Pool.SystemMemory);
            Target = TargetTex.GetSurfaceLevel(0);
            TexSize = size;
            Format = format;
            m_own = true;
        }

        /// <summary>
        /// 既存のサーフェイス（バックバッファ等）を指す。解放はしない
        /// </summary>
        public void SetSurface(Surface target, Surface stencil, Size size, Format format)
        {
            Dispose();
            Target = target;
            Stencil = stencil;
            TexSize = size;
            Format = format;
            m_own = false;
        }

        public void Dispose()
        {
            if (m_own)
            {
                if (Stencil != null) Stencil.Dispose();
                if (Target != null) Target.Dispose();
                if (TargetTex != null) TargetTex.Dispose();
            }
            Stencil = null;
            Target = null;
            TargetTex = null;
            m_own = false;
        }
    }

    /// <summary>
    /// 描画先（メイン＋スワップチェーン）ごとに、その大きさの RenderBuffer を持つ
    /// </summary>
    internal class MultiRenderBuffer : IDisposable
    {
        public RenderBuffer[] Buffer { get; private set; }
        public Format Format { get; private set; }

        public MultiRenderBuffer(D3DManager manager, Format format)
        {
            Format = format;
            CreateBuffer(manager);
        }

        public void CreateBuffer(D3DManager manager)
        {
            ReleaseBuffer();
            int n = manager.RenderCount;
            Buffer = new RenderBuffer[n];
            for (int i = 0; i < n; i++)
            {
                PresentParameters p = (i == 0) ? manager.PresentParameters : manager.SwapChains[i - 1].PresentParameters;
                Buffer[i] = new RenderBuffer();
                if (p != null)
                    Buffer[i].CreateRenderTarget(manager.Direct3DDevice, new Size(p.BackBufferWidth, p.BackBufferHeight), Format);
            }
        }

        public void ReleaseBuffer()
        {
            if (Buffer == null)
                return;
            foreach (var b in Buffer)
            {
                if (b != null)
                    b.Dispose();
            }
            Buffer = null;
        }

        /// <summary>
        /// 現在の描画先に対応する番号（メインが0）
        /// </summary>
        public static int GetIndex(D3DManager manager)
        {
            return manager.IsMultiRender ? manager.MultiRenderTarget + 1 : 0;
        }

        public RenderBuffer GetBuffer(D3DManager manager)
        {
            int i = GetIndex(manager);
            if (Buffer == null || i >= Buffer.Length || Buffer[i].Target == null
                || Buffer[i].TexSize != GetTargetSize(manager))
                CreateBuffer(manager);
            return Buffer[i];
        }

        private static Size GetTargetSize(D3DManager manager)
        {
            var p = manager.RenderTargetParameters;
            return new Size(p.BackBufferWidth, p.BackBufferHeight);
        }

        /// <summary>
        /// 現在の描画先に対応するバッファを描画先にして、その番号を返す
        /// </summary>
        public int SetRenderTarget(D3DManager manager)
        {
            var rb = GetBuffer(manager);
            manager.ChangeRenderTarget(rb);
            return GetIndex(manager);
        }

        public void Dispose()
        {
            ReleaseBuffer();
        }
    }

    /// <summary>
    /// 一枚のテクスチャとそのサーフェイス・深度バッファ
    /// </summary>
    internal class RenderTexture : IDisposable
    {
        public Texture TargetTexture { get; private set; }
        public Surface TargetSurface { get; private set; }
        public Surface TargetStencil { get; private set; }
        public Size Size { get; private set; }

        public RenderTexture(D3DManager manager, Size size, Usage usage, Pool pool, MultisampleType ms, int quality)
        {
            Device d = manager.Direct3DDevice;
            Size = size;
            Format format = manager.PresentParameters.BackBufferFormat;
            if (format == Format.Unknown)
                format = Format.X8R8G8B8;
            TargetTexture = new Texture(d, size.Width, size.Height, 1, usage, format, pool);
            TargetSurface = TargetTexture.GetSurfaceLevel(0);
            if ((usage & Usage.RenderTarget) == Usage.RenderTarget)
                TargetStencil = Surface.CreateDepthStencil(d, size.Width, size.Height,
                    manager.PresentParameters.AutoDepthStencilFormat, ms, quality, false);
        }

        public void Dispose()
        {
            if (TargetStencil != null)
            {
                TargetStencil.Dispose();
                TargetStencil = null;
            }
            if (TargetSurface != null)
            {
                TargetSurface.Dispose();
                TargetSurface = null;
            }
            if (TargetTexture != null)
            {
                TargetTexture.Dispose();
                TargetTexture = null;
            }
        }
    }
}
