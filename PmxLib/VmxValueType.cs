namespace PmxLib
{
    // VMXの値の型. 1バイトで記録する
    internal enum VmxValueType
    {
        /// <summary>
        /// Explicit values keep each type's byte code fixed if members are reordered.
        /// </summary>
        Byte = 0,
        Int = 1,
        Float = 2,
        Float2 = 3,
        Float3 = 4,
        Float4 = 5,
        Quaternion = 6,
    }
}
