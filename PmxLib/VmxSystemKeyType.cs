namespace PmxLib
{
    // VMXのシステムキー区分.
    // 名称("[Bone]"など)がファイルに記録されるので、名前は変更しないこと
    internal enum VmxSystemKeyType
    {
        /// <summary>
        /// Later members count up from here in declaration order, so Bone is 1.
        /// </summary>
        Null = 0,
        Bone,
        Morph,
        Camera,
        Light,
        IK,
        Material,
        RigitBody,
        SoftBody,
        Physics,
        Visible,
        SceneChange,
        CC,
        Value,
        Struct,
    }
}
