using System;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// Vector3 の拡張メソッド
    /// </summary>
    static class Vector3Ext
    {
        /// <summary>
        /// 各要素を度からラジアンへ変換する
        /// </summary>
        public static Vector3 D2R(this Vector3 v)
        {
            // π/180 is about 0.0174533, so 90 degrees becomes about 1.5708 radians.
            const float c = (float)(Math.PI / 180.0);
            return new Vector3(v.X * c, v.Y * c, v.Z * c);
        }
    }
}
