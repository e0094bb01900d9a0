namespace PmxLib
{
    // VMXのボーン回転の型. Rotate(xyzw)の読み方を決める. 1バイトで記録する
    internal enum VmxBoneRotateType
    {
        // xyzw = クォータニオン
        Quaternion = 0,
        // xyz = オイラー角(ZXY順)
        ZXY = 1,
        // xyz = オイラー角(XYZ順)
        XYZ = 2,
        // xyz = 回転軸, w = 角度
        Axis = 3,
        // 記述子の固定軸(Axis), w = 角度
        FixedAxis = 4,
    }
}
