/*
 * Declares one light key holding a color and a direction as Vector3 values, with no Bezier points.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // ライティング用のフレームのクラス
    internal interface IVmxLightKey :
        IVmxKey,
        ICloneable
    {
        // モーション要素
        Vector3 Color { get; set; }
        Vector3 Direction { get; set; }
    }
}
