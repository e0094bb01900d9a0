// Stands in for SlimDX.Direct3D9.Direct3D and its caps (SlimDX, the managed DirectX wrapper, can't be had
// here): the one adapter is a shader model 3.0 device that accepts every multisample type.
using System;

namespace SlimDX.Direct3D9
{
    public class Direct3D : IDisposable
    {
        public Capabilities GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            return new Capabilities();
        }

        public bool CheckDeviceMultisampleType(int adapter, DeviceType deviceType, Format surfaceFormat, bool windowed, MultisampleType multisampleType, out int qualityLevels)
        {
            qualityLevels = 1;
            return true;
        }

        public void Dispose()
        {
        }
    }

    public class Capabilities
    {
        internal Capabilities()
        {
            VertexShaderVersion = new Version(3, 0);
            PixelShaderVersion = new Version(3, 0);
        }

        public Version VertexShaderVersion { get; private set; }

        public Version PixelShaderVersion { get; private set; }
    }

    public class Direct3D9Exception : Exception
    {
        internal Direct3D9Exception(string message)
            : base(message)
        {
        }
    }
}
