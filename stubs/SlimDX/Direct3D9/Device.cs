// Stands in for SlimDX.Direct3D9.Device (SlimDX, the managed DirectX wrapper, can't be had here): a device
// that keeps its render states, transforms and viewport, and draws nothing.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SlimDX.Direct3D9
{
    public class Device : IDisposable
    {
        private readonly Dictionary<RenderState, int> m_renderStates = new Dictionary<RenderState, int>();
        private readonly Dictionary<TransformState, Matrix> m_transforms = new Dictionary<TransformState, Matrix>();
        private Surface m_backBuffer;

        public Device(Direct3D direct3D, int adapter, DeviceType deviceType, IntPtr controlHandle, CreateFlags createFlags, params PresentParameters[] presentParameters)
        {
            if (presentParameters[0].DeviceWindowHandle == IntPtr.Zero)
            {
                presentParameters[0].DeviceWindowHandle = controlHandle;
            }
            Reset(presentParameters[0]);
        }

        public Viewport Viewport { get; set; }

        public VertexFormat VertexFormat { get; set; }

        public VertexDeclaration VertexDeclaration { get; set; }

        public IndexBuffer Indices { get; set; }

        public Surface DepthStencilSurface { get; set; }

        public Material Material { get; set; }

        // The back buffer takes the window's client size when the parameters leave it at 0.
        internal static Surface CreateBackBuffer(Device device, PresentParameters pp)
        {
            if (pp.BackBufferWidth == 0 || pp.BackBufferHeight == 0)
            {
                Control c = Control.FromHandle(pp.DeviceWindowHandle);
                if (c != null)
                {
                    if (pp.BackBufferWidth == 0)
                    {
                        pp.BackBufferWidth = Math.Max(c.ClientSize.Width, 1);
                    }
                    if (pp.BackBufferHeight == 0)
                    {
                        pp.BackBufferHeight = Math.Max(c.ClientSize.Height, 1);
                    }
                }
            }
            Format format = pp.BackBufferFormat == Format.Unknown ? Format.X8R8G8B8 : pp.BackBufferFormat;
            return new Surface(device, Math.Max(pp.BackBufferWidth, 1), Math.Max(pp.BackBufferHeight, 1), format);
        }

        // Back buffer, depth buffer, viewport and states as a new device has them.
        public Result Reset(params PresentParameters[] presentParameters)
        {
            PresentParameters pp = presentParameters[0];
            m_backBuffer = CreateBackBuffer(this, pp);
            DepthStencilSurface = pp.EnableAutoDepthStencil
                ? new Surface(this, m_backBuffer.Description.Width, m_backBuffer.Description.Height, pp.AutoDepthStencilFormat)
                : null;
            Viewport = new Viewport(0, 0, m_backBuffer.Description.Width, m_backBuffer.Description.Height, 0f, 1f);
            m_renderStates.Clear();
            m_renderStates[RenderState.ZEnable] = pp.EnableAutoDepthStencil ? 1 : 0;
            m_transforms.Clear();
            return new Result(0);
        }

        /// <summary>
        /// Always succeeds here, while Direct3D reports a lost device through this call.
        /// </summary>
        public Result TestCooperativeLevel()
        {
            return new Result(0);
        }

        // Direct3D's defaults for the states read before they are set.
        private static int DefaultRenderState(RenderState state)
        {
            switch (state)
            {
                case RenderState.FillMode:
                    return (int)FillMode.Solid;
                case RenderState.ShadeMode:
                    return (int)ShadeMode.Gouraud;
                case RenderState.ZWriteEnable:
                    return 1;
                case RenderState.SourceBlend:
                    return (int)Blend.One;
                case RenderState.DestinationBlend:
                    return (int)Blend.Zero;
                case RenderState.CullMode:
                    return (int)Cull.Counterclockwise;
                case RenderState.AlphaFunc:
                    return (int)Compare.Always;
                case RenderState.Lighting:
                    return 1;
                case RenderState.ColorVertex:
                    return 1;
                case RenderState.PointSize:
                    return BitConverter.ToInt32(BitConverter.GetBytes(1f), 0);
                case RenderState.MultisampleAntialias:
                    return 1;
                // States not listed read as 0, though Direct3D starts some at other values, such
                // as ZFunc at LessEqual and ColorWriteEnable at 0xF.
                default:
                    return 0;
            }
        }

        public Result SetRenderState(RenderState state, int value)
        {
            m_renderStates[state] = value;
            return new Result(0);
        }

        public Result SetRenderState(RenderState state, bool value)
        {
            return SetRenderState(state, value ? 1 : 0);
        }

        // Floats are kept as their bits, as Direct3D does.
        public Result SetRenderState(RenderState state, float value)
        {
            return SetRenderState(state, BitConverter.ToInt32(BitConverter.GetBytes(value), 0));
        }

        public Result SetRenderState<T>(RenderState state, T value) where T : struct
        {
            return SetRenderState(state, Convert.ToInt32(value));
        }

        private int GetRenderState(RenderState state)
        {
            int value;
            if (!m_renderStates.TryGetValue(state, out value))
            {
                value = DefaultRenderState(state);
            }
            return value;
        }

        public T GetRenderState<T>(RenderState state) where T : struct
        {
            int value = GetRenderState(state);
            if (typeof(T) == typeof(bool))
            {
                return (T)(object)(value != 0);
            }
            if (typeof(T) == typeof(float))
            {
                return (T)(object)BitConverter.ToSingle(BitConverter.GetBytes(value), 0);
            }
            if (typeof(T).IsEnum)
            {
                return (T)Enum.ToObject(typeof(T), value);
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public Result SetTransform(TransformState state, Matrix value)
        {
            m_transforms[state] = value;
            return new Result(0);
        }

        public Matrix GetTransform(TransformState state)
        {
            Matrix value;
            if (!m_transforms.TryGetValue(state, out value))
            {
                value = Matrix.Identity;
            }
            return value;
        }

        /// <summary>
        /// Sampler, texture, stream and light settings are dropped here, unlike Direct3D, which
        /// keeps them for drawing.
        /// </summary>
        public Result SetSamplerState(int sampler, SamplerState type, int value)
        {
            return new Result(0);
        }

        public Result SetSamplerState(int sampler, SamplerState type, TextureFilter value)
        {
            return new Result(0);
        }

        public Result SetTexture(int sampler, BaseTexture texture)
        {
            return new Result(0);
        }

        public Result SetStreamSource(int stream, VertexBuffer streamData, int offsetInBytes, int stride)
        {
            return new Result(0);
        }

        public Result SetLight(int index, Light lightData)
        {
            return new Result(0);
        }

        public Result EnableLight(int index, bool enable)
        {
            return new Result(0);
        }

        public Surface GetBackBuffer(int swapChain, int backBuffer)
        {
            return m_backBuffer;
        }

        /// <summary>
        /// Ignored here, unlike Direct3D, which sends later drawing to this target.
        /// </summary>
        public Result SetRenderTarget(int targetIndex, Surface target)
        {
            return new Result(0);
        }

        // Copies the target's bytes into the (system memory) destination surface.
        public Result GetRenderTargetData(Surface renderTarget, Surface destinationSurface)
        {
            destinationSurface.CopyFrom(renderTarget);
            return new Result(0);
        }

        /// <summary>
        /// Clear, the draw calls and Present leave the back buffer untouched here, unlike Direct3D,
        /// so nothing drawn ever reaches it.
        /// </summary>
        public Result Clear(ClearFlags clearFlags, Color4 color, float zdepth, int stencil)
        {
            return new Result(0);
        }

        public Result Clear(ClearFlags clearFlags, int color, float zdepth, int stencil)
        {
            return new Result(0);
        }

        public Result BeginScene()
        {
            return new Result(0);
        }

        public Result EndScene()
        {
            return new Result(0);
        }

        public Result DrawPrimitives(PrimitiveType primitiveType, int startIndex, int primitiveCount)
        {
            return new Result(0);
        }

        public Result DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertexIndex, int minimumVertexIndex, int numberOfVertices, int startIndex, int primitiveCount)
        {
            return new Result(0);
        }

        public Result DrawUserPrimitives<T>(PrimitiveType primitiveType, int primitiveCount, T[] data) where T : struct
        {
            return new Result(0);
        }

        public Result Present()
        {
            return new Result(0);
        }

        /// <summary>
        /// Empty here, while SlimDX releases the device on Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
