/*
 * Declares the settings of a morph key track: the morph name, an optional append target with its
 * type and name, a Normalize flag and one interpolation type for the morph's single value.
 */
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDの表情フレームのディスクリプション
    internal interface IVmxMorphDescription : IVmxSystemKeyDescription
    {
        string MorphName { get; set; }

        bool Append { get; set; }
        VmxAppendType AppendType { get; set; }
        string AppendName{ get; set; }

        // 正規化無効(value > 1は 1)
        bool Normalize { get; set; }

        // 補完
        VmxIplType Ipl { get; set; }
    }
}
