namespace PXCPlugin.Pmx
{
    // 読み込み中に、まだ読んでいない要素を指すインデックスを一時的に持つ。
    // 全体を読み終えた後で、実際の要素に置き換えられる。

    /// <summary>
    /// ボーンのインデックス
    /// </summary>
    sealed class PXCBoneIndex : PXCBone
    {
        public int Index { get; set; }
    }

    /// <summary>
    /// モーフのインデックス
    /// </summary>
    sealed class PXCMorphIndex : PXCMorph
    {
        public int Index { get; set; }
    }

    /// <summary>
    /// 剛体のインデックス
    /// </summary>
    internal sealed class PXCBodyIndex : PXCBody
    {
        public int Index { get; set; }
    }
}
