// Stands in for SlimDX.Color3 (SlimDX, the managed DirectX wrapper, can't be had here): an RGB colour of floats 0..1.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Color3 : IEquatable<Color3>
    {
        public float Red;
        public float Green;
        public float Blue;

        public Color3(float red, float green, float blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        // X, Y, Z = red, green, blue.
        public Color3(Vector3 color)
        {
            Red = color.X;
            Green = color.Y;
            Blue = color.Z;
        }

        public bool Equals(Color3 other)
        {
            return Red == other.Red && Green == other.Green && Blue == other.Blue;
        }

        public override bool Equals(object obj)
        {
            return obj is Color3 && Equals((Color3)obj);
        }

        public override int GetHashCode()
        {
            return Red.GetHashCode() + Green.GetHashCode() + Blue.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "Red:{0} Green:{1} Blue:{2}", Red, Green, Blue);
        }
    }
}
