// Stands in for SlimDX.Color4 (SlimDX, the managed DirectX wrapper, can't be had here): an ARGB colour of floats 0..1.
using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;

namespace SlimDX
{
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Color4 : IEquatable<Color4>
    {
        public float Red;
        public float Green;
        public float Blue;
        public float Alpha;

        public Color4(float alpha, float red, float green, float blue)
        {
            Alpha = alpha;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public Color4(float red, float green, float blue)
        {
            Alpha = 1f;
            Red = red;
            Green = green;
            Blue = blue;
        }

        public Color4(Color3 color)
        {
            Alpha = 1f;
            Red = color.Red;
            Green = color.Green;
            Blue = color.Blue;
        }

        public Color4(Vector3 color)
        {
            Alpha = 1f;
            Red = color.X;
            Green = color.Y;
            Blue = color.Z;
        }

        // X, Y, Z, W = red, green, blue, alpha.
        public Color4(Vector4 color)
        {
            Alpha = color.W;
            Red = color.X;
            Green = color.Y;
            Blue = color.Z;
        }

        /// <summary>
        /// Internal here, while SlimDX exposes this constructor and ToArgb publicly.
        /// </summary>
        internal Color4(int argb)
        {
            Alpha = ((argb >> 24) & 0xFF) / 255f;
            Red = ((argb >> 16) & 0xFF) / 255f;
            Green = ((argb >> 8) & 0xFF) / 255f;
            Blue = (argb & 0xFF) / 255f;
        }

        public Color4(Color color)
        {
            Alpha = color.A / 255f;
            Red = color.R / 255f;
            Green = color.G / 255f;
            Blue = color.B / 255f;
        }

        internal int ToArgb()
        {
            uint a = (uint)(Clamp(Alpha) * 255f + 0.5f);
            uint r = (uint)(Clamp(Red) * 255f + 0.5f);
            uint g = (uint)(Clamp(Green) * 255f + 0.5f);
            uint b = (uint)(Clamp(Blue) * 255f + 0.5f);
            return (int)((a << 24) | (r << 16) | (g << 8) | b);
        }

        public Color ToColor()
        {
            return Color.FromArgb(ToArgb());
        }

        public Color3 ToColor3()
        {
            return new Color3(Red, Green, Blue);
        }

        public Vector3 ToVector3()
        {
            return new Vector3(Red, Green, Blue);
        }

        public Vector4 ToVector4()
        {
            return new Vector4(Red, Green, Blue, Alpha);
        }

        private static float Clamp(float value)
        {
            return value < 0f ? 0f : (value > 1f ? 1f : value);
        }

        public static implicit operator Color4(Color value)
        {
            return new Color4(value);
        }

        public static explicit operator Color(Color4 value)
        {
            return value.ToColor();
        }

        public bool Equals(Color4 other)
        {
            return Alpha == other.Alpha && Red == other.Red && Green == other.Green && Blue == other.Blue;
        }

        public override bool Equals(object obj)
        {
            return obj is Color4 && Equals((Color4)obj);
        }

        public override int GetHashCode()
        {
            return Alpha.GetHashCode() + Red.GetHashCode() + Green.GetHashCode() + Blue.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "A:{0} R:{1} G:{2} B:{3}", Alpha, Red, Green, Blue);
        }
    }
}
