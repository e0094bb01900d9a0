/*
 * Declares one bone key: scale and translation as Vector3, rotation as a raw Vector4, and one
 * Bezier point for each of the ten interpolated components. Because the rotation is stored as
 * plain xyzw, GetQuaternion and SetQuaternion take the bone description, which carries the
 * rotation type, in order to convert it to and from a Quaternion.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // VMDのボーンフレームのクラス
    internal interface IVmxBoneKey :
        IVmxKey,
        ICloneable
    {
        // モーション要素

        // 拡大率
        Vector3 Scale { get; set; }
        Vector4 Rotate { get; set; }
        Vector3 Translate { get; set; }

        #region ローカルメソッド

        // xyzwを回転型として扱う
        Quaternion GetQuaternion(IVmxBoneDescription desc);
        void SetQuaternion(Quaternion q, IVmxBoneDescription desc);

        #endregion

        // ベジエパラメータ
        IVmxBezierPoint BP_ScaleX { get; }
        IVmxBezierPoint BP_ScaleY { get; }
        IVmxBezierPoint BP_ScaleZ { get; }
        IVmxBezierPoint BP_RotateX { get; }
        IVmxBezierPoint BP_RotateY { get; }
        IVmxBezierPoint BP_RotateZ { get; }
        IVmxBezierPoint BP_RotateR { get; }
        IVmxBezierPoint BP_TranslateX { get; }
        IVmxBezierPoint BP_TranslateY { get; }
        IVmxBezierPoint BP_TranslateZ { get; }
    }
}
