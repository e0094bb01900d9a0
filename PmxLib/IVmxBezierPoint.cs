/*
 * Declares a cloneable pair of Vector2 Bezier parameters, P1 and P2, that Clear resets.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    internal interface IVmxBezierPoint : ICloneable
    {
        // ベジェパラメータ
        Vector2 P1 { get; set; }
        Vector2 P2 { get; set; }

        // クリア
        void Clear();

    }
}
