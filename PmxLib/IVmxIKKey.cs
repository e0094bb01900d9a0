using System;


namespace PmxLib
{
    // VMDのIK用のフレームのクラス
    // ボーンフレームの中に保存
    internal interface IVmxIKKey :
        IVmxKey,
        ICloneable
    {
        // 現在のIK設定
        bool Enable { get; set; }
    }
}
