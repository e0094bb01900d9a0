/*
 * Declares one key holding a value of any supported type, from byte to quaternion. Each type has
 * an As reader and a Set overload, and each of up to four components has its own Bezier point.
 * Which accessors are meaningful depends on the ValueType in the value's description, not on the
 * key.
 */
using System;

using SlimDX;

namespace PmxLib
{
    // VMD17追加
    // 任意の型のデータを配列。倍精度読込など
    // 幅のある任意の型
    internal interface IVmxValueKey : IVmxKey,
        ICloneable
    {
        byte AsByte();
        int AsInt();
        float AsFloat();
        Vector2 AsFloat2();
        Vector3 AsFloat3();
        Vector4 AsFloat4();
        Quaternion AsQuaternion();

        void Set(byte v);
        void Set(int v);
        void Set(float v);
        void Set(Vector2 v);
        void Set(Vector3 v);
        void Set(Vector4 v);
        void Set(Quaternion v);

        // ベジエパラメータ
        IVmxBezierPoint BP_X { get; }
        IVmxBezierPoint BP_Y { get; }
        IVmxBezierPoint BP_Z { get; }
        IVmxBezierPoint BP_W { get; }
    }
}
