/*
 * Declares one struct key, whose member values are reached either by position or by member name.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMD16追加
    // 任意の型のデータを配列。倍精度読込など
    // 構造体。幅のある数値の配列
    internal interface IVmxStructKey : IVmxKey,
        ICloneable
    {
        // モーション要素。
        IVmxValueKey Value(int index);
        IVmxValueKey Value(string name);
    }
}
