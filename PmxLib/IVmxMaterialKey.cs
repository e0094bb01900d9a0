/*
 * Declares one material key: a Vector4 value with one Bezier point per component, X to W, matching
 * the four interpolation types in the material description.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMD15追加
    // マテリアル色、テクスチャ透過度、テクスチャ加算率、テクスチャ乗算率、Toon色、環境色、エッジ色
    internal interface IVmxMaterialKey : IVmxKey,
        ICloneable
    {
        // モーション要素
        Vector4 Value { get; set; }

        // ベジエパラメータ
        IVmxBezierPoint BP_X { get; }
        IVmxBezierPoint BP_Y { get; }
        IVmxBezierPoint BP_Z { get; }
        IVmxBezierPoint BP_W { get; }
    }
}
