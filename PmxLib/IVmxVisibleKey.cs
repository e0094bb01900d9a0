/*
 * Declares one visibility key holding a single Visible flag.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDのモデル表示状態フレームのクラス
    internal interface IVmxVisibleKey :
        IVmxKey,
        ICloneable
    {
        bool Visible { get; set; }
    }
}
