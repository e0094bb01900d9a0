namespace PmxLib
{
    // VMXの付与モード. 1バイトで記録する
    internal enum VmxAppendType
    {
        // 付与親の値を加える
        Add = 0,
    }
}
