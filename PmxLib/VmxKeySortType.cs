namespace PmxLib
{
    // VMX出力時のキーの並び順. ヘッダに1バイトで記録する
    internal enum VmxKeySortType
    {
        // 指定なし(ID順で出力)
        None = 0,
        // ID順
        ID = 1,
        // フレーム順
        Frame = 2,
        // ストリーム再生向けの順
        Stream = 3,
    }
}
