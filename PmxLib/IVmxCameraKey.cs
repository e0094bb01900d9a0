/*
 * Declares one camera key: position, rotation, distance, view angle and a Pers flag. Bezier points
 * cover each position axis, a single rotation curve, distance and angle, and Pers has none.
 */
using System;

using SlimDX;
using System.Windows.Forms;

namespace PmxLib
{
    // カメラ
    internal interface IVmxCameraKey :
        IVmxKey,
        ICloneable
    {
        // モーション要素
        Vector3 Position { get; set; }
        Vector3 Rotate { get; set; }
        float Distance { get; set; }
        float Angle { get; set; }
        bool Pers { get; set; }

        // ベジエパラメータ
        IVmxBezierPoint BP_PositionX { get; }
        IVmxBezierPoint BP_PositionY { get; }
        IVmxBezierPoint BP_PositionZ { get; }
        IVmxBezierPoint BP_RotateR { get; }
        IVmxBezierPoint BP_Distance { get; }
        IVmxBezierPoint BP_Angle { get; }
    }
}
