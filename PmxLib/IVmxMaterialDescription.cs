/*
 * Declares the settings of a material key track: the material name, an optional append target with
 * its type and name, and a material type. It also holds one interpolation type for each of the
 * four components of the material key's Vector4 value.
 */
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMD14追加
    // マテリアル色、テクスチャ透過度、テクスチャ加算率、テクスチャ乗算率、Toon色、環境色、エッジ色
    internal interface IVmxMaterialDescription : IVmxSystemKeyDescription
    {
        string MaterialName { get; set; }

        // 追加する
        bool Append { get; set; }
        VmxAppendType AppendType { get; set; }
        string AppendName { get; set; }

        VmxMaterialType MaterialType { get; set; }

        // 補完
        VmxIplType IplX { get; set; }
        VmxIplType IplY { get; set; }
        VmxIplType IplZ { get; set; }
        VmxIplType IplW { get; set; }
    }
}
