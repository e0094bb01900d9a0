using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SlimDX;
using SlimDX.Direct3D9;

namespace SDXLib
{
    /// <summary>
    /// Direct3D9 のデバイスと描画先（メインのバックバッファ＋追加スワップチェーン）、カメラ、
    /// ライトをまとめて管理する。Render で BeforeScene → Draw → EndRender の順にイベントを呼ぶ。
    /// </summary>
    internal class D3DManager : IDisposable
    {
        /// <summary>
        /// 描画イベントの引数。Target は描画中のレンダーターゲット（-1 がメイン）
        /// </summary>
        public class RenderEventArgs : EventArgs
        {
            public int Target { get; private set; }
            public RenderEventArgs(int target)
            {
                Target = target;
            }
        }

        /// <summary>
        /// 追加の描画先（スワップチェーン）
        /// </summary>
        public class RenderSwapChain : IDisposable
        {
            public Control View { get; private set; }
            public bool Enable { get; set; }
            public PresentParameters PresentParameters { get; private set; }
            public SwapChain SwapChain { get; private set; }
            public Surface BackBuffer { get; private set; }
            public Surface DepthStencil { get; private set; }

            public RenderSwapChain(Control view)
            {
                View = view;
                Enable = true;
            }

            public void Create(Device d, PresentParameters basePara)
            {
                Release();
                // Cloned so this swap chain's own handle and size never change the parameters
                // shared with the device.
                PresentParameters = basePara.Clone();
                PresentParameters.DeviceWindowHandle = View.Handle;
                // Clamped to 1 so a collapsed control never produces a zero-sized buffer.
                // IsSizeChanged uses the same clamp, so the two values compare equal.
                PresentParameters.BackBufferWidth = Math.Max(View.ClientSize.Width, 1);
                PresentParameters.BackBufferHeight = Math.Max(View.ClientSize.Height, 1);
                SwapChain = new SwapChain(d, PresentParameters);
                BackBuffer = SwapChain.GetBackBuffer(0);
                // The device's automatic depth buffer matches the main back buffer, so each swap
                // chain gets its own depth surface. It uses the same size and multisample settings
                // as its back buffer.
                DepthStencil = Surface.CreateDepthStencil(d,
                    PresentParameters.BackBufferWidth, PresentParameters.BackBufferHeight,
                    PresentParameters.AutoDepthStencilFormat, PresentParameters.Multisample,
                    PresentParameters.MultisampleQuality, false);
            }

            /// <summary>
            /// ビューの大きさとバッファの大きさが違うか
            /// </summary>
            public bool IsSizeChanged
            {
                get
                {
                    // A swap chain that has never been created counts as changed.
                    return PresentParameters == null ||
                        PresentParameters.BackBufferWidth != Math.Max(View.ClientSize.Width, 1) ||
                        PresentParameters.BackBufferHeight != Math.Max(View.ClientSize.Height, 1);
                }
            }

            public void Release()
            {
                // Each reference is set to null, so Release can run more than once. Create and
                // Dispose both call it.
                if (DepthStencil != null)
                {
                    DepthStencil.Dispose();
                    DepthStencil = null;
                }
                if (BackBuffer != null)
                {
                    BackBuffer.Dispose();
                    BackBuffer = null;
                }
                if (SwapChain != null)
                {
                    SwapChain.Dispose();
                    SwapChain = null;
                }
            }

            public void Dispose()
            {
                Release();
            }
        }

        //Direct3D オブジェクト（プロセスで一つ）
        private static Direct3D s_direct3D;
        /// <summary>
        /// Shared by every D3DManager in the process and created on first use.
        /// </summary>
        public static Direct3D Direct3DObject
        {
            get
            {
                if (s_direct3D == null)
                    s_direct3D = new Direct3D();
                return s_direct3D;
            }
        }
        public static void ReleaseDirect3DObject()
        {
            if (s_direct3D != null)
            {
                s_direct3D.Dispose();
                s_direct3D = null;
            }
        }

        /// <summary>
        /// ウィンドウモード・深度バッファ付きの既定のパラメータ（大きさは InitializeDevice でビューに合わせる）
        /// </summary>
        public static PresentParameters DefaultParameter
        {
            get
            {
                // A new object is built on every call, so callers may change it freely.
                PresentParameters pp = new PresentParameters();
                pp.Windowed = true;
                // Direct3D 9 allows multisampling only with the Discard swap effect, and
                // SetMultiSample depends on that.
                pp.SwapEffect = SwapEffect.Discard;
                pp.BackBufferFormat = Format.X8R8G8B8;
                pp.BackBufferCount = 1;
                pp.EnableAutoDepthStencil = true;
                pp.AutoDepthStencilFormat = Format.D24S8;
                // Present does not wait for vertical sync.
                pp.PresentationInterval = PresentInterval.Immediate;
                pp.Multisample = MultisampleType.None;
                pp.MultisampleQuality = 0;
                return pp;
            }
        }

        public Device Direct3DDevice { get; private set; }
        public Control Form { get; private set; }
        public PresentParameters PresentParameters { get; private set; }
        public DeviceType DeviceType { get; private set; }
        public CreateFlags CreateFlags { get; private set; }

        public TextureManager TextureManager { get; private set; }
        public DeviceRestoreManager RestoreManager { get; private set; }

        public bool EnableRender { get; set; }
        public Color BackColor { get; set; }

        public event EventHandler<RenderEventArgs> BeforeScene;
        public event EventHandler<RenderEventArgs> Draw;
        public event EventHandler<RenderEventArgs> EndRender;
        public event EventHandler ResetUnload;
        public event EventHandler ResetLoad;
        public event EventHandler MultiRenderTargetChanged;

        #region カメラ
        private List<Camera> m_cameras = new List<Camera>();
        private int m_currentCamera = 0;

        public int CameraCount
        {
            get { return m_cameras.Count; }
            set
            {
                // At least one camera is always kept, because Camera indexes the list directly.
                // When the list shrinks, an out-of-range current camera falls back to 0.
                int n = Math.Max(value, 1);
                while (m_cameras.Count < n)
                    m_cameras.Add(new Camera(this));
                if (m_cameras.Count > n)
                    m_cameras.RemoveRange(n, m_cameras.Count - n);
                if (m_currentCamera >= n)
                    m_currentCamera = 0;
            }
        }
        public Camera GetCamera(int i)
        {
            return m_cameras[i];
        }
        public int CurrentCameraNum
        {
            get { return m_currentCamera; }
            set
            {
                // Out-of-range values are ignored and leave the current camera unchanged.
                if (0 <= value && value < m_cameras.Count)
                    m_currentCamera = value;
            }
        }
        public Camera Camera { get { return m_cameras[m_currentCamera]; } }
        #endregion

        #region マルチレンダー
        private List<RenderSwapChain> m_swapChains = new List<RenderSwapChain>();
        public List<RenderSwapChain> SwapChains { get { return m_swapChains; } }

        private int m_multiRenderTarget = -1;
        /// <summary>
        /// 描画先。-1 がメインのバックバッファ、0 以降が SwapChains の番号
        /// </summary>
        public int MultiRenderTarget
        {
            get { return m_multiRenderTarget; }
            set
            {
                // Any value outside the swap chain range means the main back buffer. The event is
                // raised only on an actual change.
                int v = (0 <= value && value < m_swapChains.Count) ? value : -1;
                if (m_multiRenderTarget == v)
                    return;
                m_multiRenderTarget = v;
                if (MultiRenderTargetChanged != null)
                    MultiRenderTargetChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// 有効な描画先が複数あるか
        /// </summary>
        public bool IsMultiRender { get { return m_swapChains.Count > 0 && EnableRenderCount > 1; } }
        /// <summary>
        /// 描画先の総数（メイン含む）
        /// </summary>
        public int RenderCount { get { return 1 + m_swapChains.Count; } }
        /// <summary>
        /// 有効な描画先の数（メイン含む）
        /// </summary>
        public int EnableRenderCount
        {
            get
            {
                int n = 1;
                foreach (var sc in m_swapChains)
                    if (sc.Enable) n++;
                return n;
            }
        }
        /// <summary>
        /// 現在の描画先のパラメータ
        /// </summary>
        public PresentParameters RenderTargetParameters
        {
            get
            {
                if (m_multiRenderTarget < 0)
                    return PresentParameters;
                return m_swapChains[m_multiRenderTarget].PresentParameters;
            }
        }

        public void SetMultiRender(Control[] views)
        {
            ReleaseSwapChains();
            for (int i = 0; i < views.Length; i++)
            {
                var sc = new RenderSwapChain(views[i]);
                // Before a device exists, the chains are only recorded; InitializeDevice creates
                // them later.
                if (Direct3DDevice != null)
                    sc.Create(Direct3DDevice, PresentParameters);
                m_swapChains.Add(sc);
            }
            // Set directly, so MultiRenderTargetChanged is not raised here.
            m_multiRenderTarget = -1;
        }

        private void ReleaseSwapChains()
        {
            foreach (var sc in m_swapChains)
                sc.Dispose();
            m_swapChains.Clear();
        }
        #endregion

        #region ライト
        private Color m_ambient = Color.Gray;
        public Color Ambient
        {
            get { return m_ambient; }
            set
            {
                m_ambient = value;
                if (Direct3DDevice != null)
                    Direct3DDevice.SetRenderState(RenderState.Ambient, m_ambient.ToArgb());
            }
        }
        private bool m_zEnable = true;
        public bool ZBufferEnable
        {
            get { return m_zEnable; }
            set
            {
                m_zEnable = value;
                if (Direct3DDevice != null)
                    Direct3DDevice.SetRenderState(RenderState.ZEnable, m_zEnable);
            }
        }
        private Light m_light;
        public void SetLightDirection(Vector3 dir)
        {
            // dir is a copy, so only the stored light direction becomes unit length.
            dir.Normalize();
            m_light.Direction = dir;
            ApplyLight();
        }
        public Vector3 GetLightDirection()
        {
            return m_light.Direction;
        }
        public void SetLightColor(Color4 col)
        {
            m_light.Diffuse = col;
            m_light.Specular = col;
            ApplyLight();
        }
        public Color4 GetLightColor()
        {
            return m_light.Diffuse;
        }
        private void ApplyLight()
        {
            if (Direct3DDevice == null)
                return;
            Direct3DDevice.SetLight(0, m_light);
            Direct3DDevice.EnableLight(0, true);
        }
        #endregion

        public D3DManager()
        {
            EnableRender = true;
            BackColor = Color.White;
            m_light = new Light();
            m_light.Type = LightType.Directional;
            m_light.Direction = new Vector3(0, -1, 0);
            m_light.Diffuse = new Color4(1, 1, 1, 1);
            m_light.Specular = new Color4(1, 1, 1, 1);
            // The four-float Color4 constructor takes alpha first, so this is opaque black. The
            // light adds no ambient term, and scene ambient comes only from the Ambient render
            // state.
            m_light.Ambient = new Color4(1, 0, 0, 0);
            RestoreManager = new DeviceRestoreManager(this);
            TextureManager = new TextureManager(this);
            CameraCount = 1;
        }

        /// <summary>
        /// デバイスを作成する。ハードウェアで作れなければソフトウェア頂点処理、参照ラスタライザの順に試す
        /// </summary>
        public void InitializeDevice(Control form, PresentParameters para)
        {
            Form = form;
            // Cloned so the caller's parameters, such as DefaultParameter, are left untouched.
            PresentParameters = para.Clone();
            PresentParameters.DeviceWindowHandle = form.Handle;
            PresentParameters.BackBufferWidth = Math.Max(form.ClientSize.Width, 1);
            PresentParameters.BackBufferHeight = Math.Max(form.ClientSize.Height, 1);

            // Tried in order, and the first device that can be created wins. DeviceType and
            // CreateFlags record which one succeeded, and CheckDeviceMultiSamples relies on
            // DeviceType.
            var tries = new[]
            {
                new { Type = DeviceType.Hardware, Flags = CreateFlags.HardwareVertexProcessing },
                new { Type = DeviceType.Hardware, Flags = CreateFlags.SoftwareVertexProcessing },
                new { Type = DeviceType.Reference, Flags = CreateFlags.SoftwareVertexProcessing },
            };
            Exception last = null;
            foreach (var t in tries)
            {
                try
                {
                    Direct3DDevice = new Device(Direct3DObject, 0, t.Type, form.Handle,
                        t.Flags | CreateFlags.Multithreaded | CreateFlags.FpuPreserve, PresentParameters);
                    DeviceType = t.Type;
                    CreateFlags = t.Flags;
                    break;
                }
                catch (Exception ex)
                {
                    last = ex;
                    Direct3DDevice = null;
                }
            }
            if (Direct3DDevice == null)
                throw last ?? new InvalidOperationException("Direct3D device");
            AcquireMainSurfaces();

            foreach (var sc in m_swapChains)
                sc.Create(Direct3DDevice, PresentParameters);

            form.Resize += Form_Resize;

            foreach (var cam in m_cameras)
            {
                // Cast to float before dividing, otherwise integer division would be used. For
                // example, 800 / 600 gives 1.333.
                cam.UpdateProjection((float)PresentParameters.BackBufferWidth / PresentParameters.BackBufferHeight);
                cam.UpdateView();
            }
        }

        private void Form_Resize(object sender, EventArgs e)
        {
            try
            {
                // A minimized form reports zero size, so no reset is attempted. Exceptions are
                // swallowed so a failed reset never escapes the Resize event.
                if (Form.ClientSize.Width <= 0 || Form.ClientSize.Height <= 0)
                    return;
                OnResizeEvent();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 描画に使う既定のステートを設定する
        /// </summary>
        public void SetDefaultState()
        {
            Device d = Direct3DDevice;
            if (d == null)
                return;
            d.SetRenderState(RenderState.Lighting, true);
            d.SetRenderState(RenderState.ZEnable, m_zEnable);
            d.SetRenderState(RenderState.ZWriteEnable, true);
            // Counter-clockwise faces are culled, so front faces must be wound clockwise.
            d.SetRenderState(RenderState.CullMode, Cull.Counterclockwise);
            d.SetRenderState(RenderState.AlphaBlendEnable, true);
            d.SetRenderState(RenderState.SourceBlend, Blend.SourceAlpha);
            d.SetRenderState(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            // With reference 0 and Greater, fully transparent pixels are discarded and write no
            // depth.
            d.SetRenderState(RenderState.AlphaTestEnable, true);
            d.SetRenderState(RenderState.AlphaFunc, Compare.Greater);
            d.SetRenderState(RenderState.AlphaRef, 0);
            // Keeps lighting correct when the world matrix scales normals.
            d.SetRenderState(RenderState.NormalizeNormals, true);
            d.SetRenderState(RenderState.SpecularEnable, true);
            d.SetRenderState(RenderState.Ambient, m_ambient.ToArgb());
            d.SetSamplerState(0, SamplerState.MinFilter, TextureFilter.Linear);
            d.SetSamplerState(0, SamplerState.MagFilter, TextureFilter.Linear);
            d.SetSamplerState(0, SamplerState.MipFilter, TextureFilter.Linear);
            d.SetTransform(TransformState.World, Matrix.Identity);
            ApplyLight();
            Camera.UpdateView();
            Camera.UpdateProjection();
        }

        #region マルチサンプル
        public bool CheckDeviceMultiSamples(MultisampleType type, out int quality)
        {
            quality = 0;
            if (PresentParameters == null)
                return false;
            int q1, q2;
            // Both the back buffer format and the depth format must support the type. Only the
            // back buffer's quality count is returned.
            bool ok = Direct3DObject.CheckDeviceMultisampleType(0, DeviceType, PresentParameters.BackBufferFormat, true, type, out q1)
                && Direct3DObject.CheckDeviceMultisampleType(0, DeviceType, PresentParameters.AutoDepthStencilFormat, true, type, out q2);
            if (ok)
                quality = q1;
            return ok;
        }
        public void SetMultiSample(MultisampleType type)
        {
            int quality;
            if (!CheckDeviceMultiSamples(type, out quality))
                return;
            PresentParameters.Multisample = type;
            // Quality 0 is valid for any supported type.
            PresentParameters.MultisampleQuality = 0;
            // The reset applies the new setting to the main buffers. Swap chains pick it up too,
            // because they are recreated from PresentParameters.
            ResetDevice();
        }
        #endregion

        #region 描画先
        /// <summary>
        /// 現在の描画先のバッファ（メインならバックバッファ）
        /// </summary>
        public RenderBuffer GetCurrentRenderBuffer()
        {
            Surface target;
            Surface stencil;
            GetTargetSurface(out target, out stencil);
            var rb = new RenderBuffer();
            rb.SetSurface(target, stencil, new Size(RenderTargetParameters.BackBufferWidth, RenderTargetParameters.BackBufferHeight),
                RenderTargetParameters.BackBufferFormat);
            return rb;
        }

        private void GetTargetSurface(out Surface target, out Surface stencil)
        {
            if (m_multiRenderTarget < 0)
            {
                target = m_mainBackBuffer;
                stencil = m_mainStencil;
            }
            else
            {
                var sc = m_swapChains[m_multiRenderTarget];
                target = sc.BackBuffer;
                stencil = sc.DepthStencil;
            }
        }
        // The main back buffer and depth buffer are taken once per device (re)creation and released
        // before a reset, so no extra references keep the reset from succeeding.
        private Surface m_mainBackBuffer;
        private Surface m_mainStencil;
        /// <summary>
        /// Each call adds a reference that ReleaseMainSurfaces must drop before the next Reset.
        /// </summary>
        private void AcquireMainSurfaces()
        {
            m_mainBackBuffer = Direct3DDevice.GetBackBuffer(0, 0);
            m_mainStencil = Direct3DDevice.DepthStencilSurface;
        }
        private void ReleaseMainSurfaces()
        {
            if (m_mainBackBuffer != null)
            {
                m_mainBackBuffer.Dispose();
                m_mainBackBuffer = null;
            }
            if (m_mainStencil != null)
            {
                m_mainStencil.Dispose();
                m_mainStencil = null;
            }
        }

        public void ChangeRenderTarget(RenderBuffer rb)
        {
            ChangeRenderTarget(rb.Target, rb.Stencil);
        }
        public void ChangeRenderTarget(Surface target, Surface stencil)
        {
            Device d = Direct3DDevice;
            d.SetRenderTarget(0, target);
            // A null stencil keeps the depth buffer that is currently bound.
            if (stencil != null)
                d.DepthStencilSurface = stencil;
            var desc = target.Description;
            // The viewport always covers the whole target surface.
            d.Viewport = new Viewport(0, 0, desc.Width, desc.Height, 0, 1);
        }

        /// <summary>
        /// 描画先を現在の MultiRenderTarget に戻す
        /// </summary>
        public void ResetRenderTarget()
        {
            ResetRenderTarget(true, true, true);
        }
        /// <summary>
        /// 描画先を戻す
        /// </summary>
        /// <param name="target">レンダーターゲットを戻す</param>
        /// <param name="stencil">深度バッファを戻す</param>
        /// <param name="viewport">ビューポートを戻す</param>
        public void ResetRenderTarget(bool target, bool stencil, bool viewport)
        {
            Device d = Direct3DDevice;
            if (d == null)
                return;
            Surface ts, ss;
            GetTargetSurface(out ts, out ss);
            if (target)
                d.SetRenderTarget(0, ts);
            // Without a depth surface for the target, the bound depth buffer is left as it is.
            if (stencil && ss != null)
                d.DepthStencilSurface = ss;
            if (viewport)
            {
                var p = RenderTargetParameters;
                d.Viewport = new Viewport(0, 0, p.BackBufferWidth, p.BackBufferHeight, 0, 1);
            }
        }
        #endregion

        /// <summary>
        /// 現在の描画先に描画して表示する
        /// </summary>
        public void Render()
        {
            Device d = Direct3DDevice;
            if (!EnableRender || d == null)
                return;
            // A disabled swap chain target is neither cleared nor presented.
            if (m_multiRenderTarget >= 0 && !m_swapChains[m_multiRenderTarget].Enable)
                return;

            try
            {
                // A lost device is reset and the frame is skipped. Drawing resumes on the next
                // Render call.
                if (d.TestCooperativeLevel().IsFailure)
                {
                    ResetDevice();
                    return;
                }

                // With only one enabled target, handlers receive -1 even when a swap chain is
                // being drawn to.
                int target = IsMultiRender ? m_multiRenderTarget : -1;
                var e = new RenderEventArgs(target);

                // The target is restored before clearing because handlers from an earlier frame
                // may have left another RenderBuffer bound.
                ResetRenderTarget(true, true, true);
                d.Clear(ClearFlags.Target | ClearFlags.ZBuffer, new Color4(BackColor), 1.0f, 0);

                // BeforeScene runs after the clear but outside the BeginScene/EndScene pair.
                if (BeforeScene != null)
                    BeforeScene(this, e);

                d.BeginScene();
                try
                {
                    if (Draw != null)
                        Draw(this, e);
                }
                finally
                {
                    // In a finally block so the scene is always closed even if a Draw handler
                    // throws. An open scene would make the next BeginScene fail.
                    d.EndScene();
                }

                if (EndRender != null)
                    EndRender(this, e);

                // The current target is bound again after EndRender, so the device is left
                // pointing at it for code that runs after Render.
                ResetRenderTarget(true, true, true);
                if (m_multiRenderTarget < 0)
                    d.Present();
                else
                    m_swapChains[m_multiRenderTarget].SwapChain.Present(Present.None);
            }
            catch (Direct3D9Exception)
            {
                ResetDevice();
            }
        }

        /// <summary>
        /// ビューの大きさが変わったときにバッファを作り直す
        /// </summary>
        public void OnResizeEvent()
        {
            if (Direct3DDevice == null || Form == null)
                return;
            bool changed = PresentParameters.BackBufferWidth != Math.Max(Form.ClientSize.Width, 1)
                || PresentParameters.BackBufferHeight != Math.Max(Form.ClientSize.Height, 1);
            foreach (var sc in m_swapChains)
                changed |= sc.IsSizeChanged;
            if (!changed)
                return;
            PresentParameters.BackBufferWidth = Math.Max(Form.ClientSize.Width, 1);
            PresentParameters.BackBufferHeight = Math.Max(Form.ClientSize.Height, 1);
            ResetDevice();
        }

        /// <summary>
        /// デバイスをリセットする。Default プールの資源は ResetUnload / RestoreManager で解放・再作成する
        /// </summary>
        public void ResetDevice()
        {
            Device d = Direct3DDevice;
            if (d == null)
                return;
            // Reset fails while any Default pool resource or extra surface reference is alive. So
            // listeners, registered resources, swap chains and the main surfaces are all released
            // before calling Reset.
            if (ResetUnload != null)
                ResetUnload(this, EventArgs.Empty);
            RestoreManager.OnLostDevice();
            foreach (var sc in m_swapChains)
                sc.Release();
            ReleaseMainSurfaces();

            d.Reset(PresentParameters);

            // Surfaces and swap chains are rebuilt from the updated parameters, so their size and
            // multisample settings match the reset device.
            AcquireMainSurfaces();
            foreach (var sc in m_swapChains)
                sc.Create(d, PresentParameters);
            RestoreManager.OnResetDevice();
            // Render states, lights and transforms do not survive Reset, so they are applied
            // again. ResetLoad is raised last so listeners see a fully restored device.
            SetDefaultState();
            Camera.UpdateProjection((float)RenderTargetParameters.BackBufferWidth / RenderTargetParameters.BackBufferHeight);

            if (ResetLoad != null)
                ResetLoad(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            // Turned off first so Render does nothing while teardown is in progress.
            EnableRender = false;
            if (Form != null)
                Form.Resize -= Form_Resize;
            // Textures are released before the device that owns them.
            if (TextureManager != null)
                TextureManager.Dispose();
            ReleaseSwapChains();
            ReleaseMainSurfaces();
            if (Direct3DDevice != null)
            {
                Direct3DDevice.Dispose();
                Direct3DDevice = null;
            }
        }
    }

    /// <summary>
    /// デバイスリセット時に解放・再作成が必要なもの（エフェクト、Default プールの描画バッファ）の登録先
    /// </summary>
    internal class DeviceRestoreManager
    {
        private D3DManager m_manager;
        private List<Effect> m_effects = new List<Effect>();
        private List<MultiRenderBuffer> m_multiBuffers = new List<MultiRenderBuffer>();
        private List<DataTexture> m_dataTextures = new List<DataTexture>();

        public DeviceRestoreManager(D3DManager manager)
        {
            m_manager = manager;
        }

        public void AppendEffect(Effect ef)
        {
            // Null and duplicate entries are ignored, so each resource is released and restored
            // exactly once per reset.
            if (ef != null && !m_effects.Contains(ef))
                m_effects.Add(ef);
        }
        public void RemoveEffect(Effect ef)
        {
            m_effects.Remove(ef);
        }
        public void AppendMultiRenderBuffer(MultiRenderBuffer buf)
        {
            if (buf != null && !m_multiBuffers.Contains(buf))
                m_multiBuffers.Add(buf);
        }
        public void RemoveMultiRenderBuffer(MultiRenderBuffer buf)
        {
            m_multiBuffers.Remove(buf);
        }
        public void AppendDataTexture(DataTexture tex)
        {
            if (tex != null && !m_dataTextures.Contains(tex))
                m_dataTextures.Add(tex);
        }
        public void RemoveDataTexture(DataTexture tex)
        {
            m_dataTextures.Remove(tex);
        }

        public void OnLostDevice()
        {
            // Effects must drop their Default pool resources before Reset, and OnResetDevice
            // restores them afterwards.
            foreach (var ef in m_effects)
                ef.OnLostDevice();
            foreach (var b in m_multiBuffers)
                b.ReleaseBuffer();
            foreach (var t in m_dataTextures)
                t.ReleaseBuffer();
        }
        public void OnResetDevice()
        {
            foreach (var ef in m_effects)
                ef.OnResetDevice();
            foreach (var b in m_multiBuffers)
                b.CreateBuffer(m_manager);
            foreach (var t in m_dataTextures)
                t.CreateBuffer(m_manager.Direct3DDevice);
        }
    }
}
