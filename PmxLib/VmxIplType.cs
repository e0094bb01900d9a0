namespace PmxLib
{
    // VMXの補間種別. 1バイトで記録する
    internal enum VmxIplType
    {
        // Bezier曲線(ベジエパラメータを持つ)
        Bezier = 0,
        // 直線
        Linear = 1,
        // 次のキーまで値を保持
        Step = 2,
    }
}
