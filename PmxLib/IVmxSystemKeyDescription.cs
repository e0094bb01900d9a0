/*
 * Declares what every built-in key description shares: a read-only key type, a settable attribute
 * and a reset through Clear.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDのシステムキーのディスクリプション
    internal interface IVmxSystemKeyDescription : IVmxKeyDescription
    {
        VmxSystemKeyType KeyType { get; }
        VmxSystemKeyAttribute Attribute { get; set; }
        void Clear();
    }
}
