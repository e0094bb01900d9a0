/*
 * Declares the cloneable motion header: a read-only version, the string encoding code and the key
 * sort order.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    internal interface IVmxHeader : ICloneable
    {
        // バージョン
        float Version { get; }
        int StringEncode { get; set; }
        VmxKeySortType KeySortType { get; set; }
    }
}
