/*
 * Declares a struct key track: a name, an optional append target, and an indexed list of member
 * value descriptions. Each member description has its own name, type and interpolation.
 */
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMD16追加
    // 任意の型のデータを配列。倍精度読込など
    // 構造体。幅のある数値の配列
    internal interface IVmxStructDescription : IVmxSystemKeyDescription
    {
        string StructName { get; set; }

        // 追加する
        bool Append { get; set; }
        VmxAppendType AppendType { get; set; }
        string AppendName { get; set; }

        int ValueCount { get; }
        IVmxValueDescriptionBase GetValueDescription(int index);
    }
}
