namespace PmxLib
{
    // VMXのシーン切替キーの状態. 1バイトで記録する
    internal enum VmxSceneChangeItem
    {
        // シーンの開始
        Begin = 0,
    }
}
