/*
 * Declares the settings of a bone key track. They cover the bone name, an optional append target
 * with its type and name, and flags for the scale, rotation and translation elements. Rotation
 * also has a storage type, a normalize flag and an axis. Each animated component gets its own
 * interpolation type: three for scale, three for translation and four for rotation (X, Y, Z and
 * R). These match the ten Bezier points on IVmxBoneKey.
 */
using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDのボーンフレームのディスクリプション
    internal interface IVmxBoneDescription :
        IVmxSystemKeyDescription
    {
        string BoneName { get; set; }

        // 追加する
        bool Append { get; set; }
        VmxAppendType AppendType { get; set; }
        string AppendName { get; set; }

        // モーション要素。有効ならキー値が変更される。

        // 拡大率
        bool Scale { get; set; }
        // 回転
        bool Rotate { get; set; }
        VmxBoneRotateType RotateType { get; set; }
        bool RotateNormalize { get; set; }
        Vector3 Axis { get; set; }
        // 移動
        bool Translate { get; set; }

        // 拡大率の補完
        VmxIplType IplScaleX { get; set; }
        VmxIplType IplScaleY { get; set; }
        VmxIplType IplScaleZ { get; set; }
        // 回転の補完
        VmxIplType IplRotateX { get; set; }
        VmxIplType IplRotateY { get; set; }
        VmxIplType IplRotateZ { get; set; }
        VmxIplType IplRotateR { get; set; }
        // 移動の補完
        VmxIplType IplTranslateX { get; set; }
        VmxIplType IplTranslateY { get; set; }
        VmxIplType IplTranslateZ { get; set; }
    }
}
