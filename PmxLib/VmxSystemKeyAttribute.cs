using System;

namespace PmxLib
{
    // VMXのシステムキーの付加属性. 1バイトで記録する
    [Flags]
    internal enum VmxSystemKeyAttribute
    {
        /// <summary>
        /// None is zero: a flags value with no attribute bits set.
        /// </summary>
        None = 0,
        // システムが使用するキー
        System = 0x01,
    }
}
