// Stands in for SlimDX.Direct3D9.PresentParameters, Viewport, Light and SwapChain (SlimDX, the managed
// DirectX wrapper, can't be had here): they hold what they are given.
using System;

namespace SlimDX.Direct3D9
{
    public class PresentParameters
    {
        public PresentParameters()
        {
            BackBufferFormat = Format.Unknown;
            BackBufferCount = 1;
            Windowed = true;
            SwapEffect = SwapEffect.Discard;
        }

        public int BackBufferWidth { get; set; }

        public int BackBufferHeight { get; set; }

        public Format BackBufferFormat { get; set; }

        public int BackBufferCount { get; set; }

        public MultisampleType Multisample { get; set; }

        public int MultisampleQuality { get; set; }

        public SwapEffect SwapEffect { get; set; }

        public IntPtr DeviceWindowHandle { get; set; }

        public bool Windowed { get; set; }

        public bool EnableAutoDepthStencil { get; set; }

        public Format AutoDepthStencilFormat { get; set; }

        public PresentInterval PresentationInterval { get; set; }

        public PresentParameters Clone()
        {
            return (PresentParameters)MemberwiseClone();
        }
    }

    public struct Viewport
    {
        public Viewport(int x, int y, int width, int height, float minZ, float maxZ)
            : this()
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            MinZ = minZ;
            MaxZ = maxZ;
        }

        public int X { get; set; }

        public int Y { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public float MinZ { get; set; }

        public float MaxZ { get; set; }

        public static bool operator ==(Viewport left, Viewport right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Viewport left, Viewport right)
        {
            return !left.Equals(right);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Viewport))
            {
                return false;
            }
            Viewport other = (Viewport)obj;
            return X == other.X && Y == other.Y && Width == other.Width && Height == other.Height && MinZ == other.MinZ && MaxZ == other.MaxZ;
        }

        public override int GetHashCode()
        {
            return X ^ (Y << 8) ^ (Width << 16) ^ Height;
        }
    }

    public enum LightType
    {
        Directional = 3,
    }

    public struct Light
    {
        public LightType Type { get; set; }

        public Color4 Diffuse { get; set; }

        public Color4 Specular { get; set; }

        public Color4 Ambient { get; set; }

        public Vector3 Direction { get; set; }
    }

    [Flags]
    public enum Present
    {
        None = 0,
    }

    // An extra set of back buffers for another window; presenting shows nothing.
    public class SwapChain : IDisposable
    {
        private readonly Surface m_backBuffer;

        public SwapChain(Device device, PresentParameters presentParameters)
        {
            m_backBuffer = Device.CreateBackBuffer(device, presentParameters.Clone());
        }

        public Surface GetBackBuffer(int index)
        {
            return m_backBuffer;
        }

        public Result Present(Present flags)
        {
            return new Result(0);
        }

        public void Dispose()
        {
        }
    }
}
