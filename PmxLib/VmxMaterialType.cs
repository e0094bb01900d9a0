namespace PmxLib
{
    // VMXの材質キーが操作する材質の値. 1バイトで記録する
    internal enum VmxMaterialType
    {
        // 表示(値なし)
        Visible = 0,
        // 1値
        Alpha,
        /// <summary>
        /// Values follow declaration order from zero, so inserting a member renumbers every later
        /// one on the stream.
        /// </summary>
        SpecularPower,
        EdgeSize,
        // 3値
        Specular,
        Ambient,
        // 4値
        Diffuse,
        EdgeColor,
        TexMul,
        TexAdd,
        SphereMul,
        SphereAdd,
        ToonMul,
        ToonAdd,
    }
}
