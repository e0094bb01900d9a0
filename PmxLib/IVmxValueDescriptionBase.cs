/*
 * Declares the name, read-only value type and four per-component interpolation types of one value.
 * Single value tracks and struct members both use it.
 */
using System;

namespace PmxLib
{
    // 値の名前、型、補完
    internal interface IVmxValueDescriptionBase
    {
        string ValueName { get; set; }

        // 値の型
        VmxValueType ValueType { get; }

        // 補完
        VmxIplType IplX { get; set; }
        VmxIplType IplY { get; set; }
        VmxIplType IplZ { get; set; }
        VmxIplType IplW { get; set; }
    }
}
