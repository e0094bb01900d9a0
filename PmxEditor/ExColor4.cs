/*
 * Clamps every channel of a SlimDX Color4 into 0 to 1 and builds a System.Drawing color from the
 * clamped copy, so the conversion only receives in-range channels.
 */
using System;

namespace PmxEditor
{
    static class ExColor4
    {
        /// <summary>
        /// RGBAを0~1に補正
        /// </summary>
        public static SlimDX.Color4 Normalize(this SlimDX.Color4 col)
        {
            // Example: 1.4 becomes 1 and -0.2 becomes 0.
            Func<float, float> adjustClamp = v =>
            {
                v = v < 0 ? 0 : v;
                v = v > 1 ? 1 : v;
                return v;
            };
            col.Red = adjustClamp(col.Red);
            col.Green = adjustClamp(col.Green);
            col.Blue = adjustClamp(col.Blue);
            col.Alpha = adjustClamp(col.Alpha);
            return col;
        }

        public static System.Drawing.Color ToColorSafe(this SlimDX.Color4 col)
        {
            return col.Normalize().ToColor();
        }
    }
}
