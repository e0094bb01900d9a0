/*
 * Declares a standalone value key track, combining the value name, type and interpolation of the
 * base with an optional append target, its type and its name.
 */
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMD16追加
    // 任意の型のデータを配列。倍精度読込など
    // 幅のある任意の型
    internal interface IVmxValueDescription : IVmxValueDescriptionBase,
        IVmxSystemKeyDescription
    {
        // 追加する
        bool Append { get; set; }
        VmxAppendType AppendType { get; set; }
        string AppendName { get; set; }
    }
}
