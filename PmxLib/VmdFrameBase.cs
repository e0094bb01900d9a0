namespace PmxLib
{
    /// <summary>
    /// VMDのキーフレーム要素の基底. フレーム番号を持つ
    /// </summary>
    class VmdFrameBase
    {
        public int FrameIndex;

        public VmdFrameBase()
        {
            FrameIndex = 0;
        }

        /// <summary>
        /// フレーム番号順に並べる比較
        /// </summary>
        public static int Compare(VmdFrameBase x, VmdFrameBase y)
        {
            // Sorts ascending by frame and fits List.Sort. A null argument throws.
            return x.FrameIndex.CompareTo(y.FrameIndex);
        }
    }
}
