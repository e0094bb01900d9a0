using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDの表情フレームのクラス
    internal interface IVmxMorphKey :
        IVmxKey,
        ICloneable
    {
        // モーション要素
        float Value { get; set; }
        // ベジエパラメータ
        IVmxBezierPoint BP { get; }
    }
}
