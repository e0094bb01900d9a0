/*
 * Holds the interpolation curve of one keyframe. The curve is either linear or a Bezier whose two
 * control points are stored in the XYBezier base class. VMD curve bytes in the range 0–127 are
 * scaled to 0–1 on the way in and back on the way out. GetCf maps a 0–1 frame ratio to a blend
 * ratio. The static helpers compute that frame ratio and apply the blend, linearly for scalars and
 * vectors and with Slerp for quaternions.
 */
using System;
using CommonLib.MathProc;
using PmxLib;
using SlimDX;

namespace PmxEditor
{
    /// <summary>
    /// キーフレーム情報の「補間曲線」
    /// </summary>
    class VmdCustomIpl : XYBezier
    {
        private LinearInterpolation m_linear;

        /// <summary>
        /// 曲線か線形を判定するフラグ
        /// </summary>
        public bool IsLinear { get; private set;}

        public VmdCustomIpl()
            : base()
        {
            this.IsLinear = true;
            this.m_linear = new LinearInterpolation(0, 0, 1, 1);
        }

        /// <summary>
        /// IPLデータ : byte型の0～127
        /// のデータを取り込む
        /// </summary>
        public void FromIplData(VmdIplData ipl)
        {
            // Control points on the diagonal, such as (20,20) and (107,107), give a straight line,
            // so the Bezier points are not set.
            if (ipl.P1.X == ipl.P1.Y && ipl.P2.X == ipl.P2.Y)
            {//線形補間
                this.IsLinear = true;
                this.m_linear = new LinearInterpolation(0, 0, 1, 1);
            }
            else
            {//ベジエ補間
                this.IsLinear = false;
                // m_linear is cleared here, so GetCf takes the Bezier branch for this curve.
                this.m_linear = null;

                // Divides by 127 to bring byte values into the 0–1 range, so a stored 64 becomes
                // about 0.504.
                double d = 1 / 127.0;
                base.SetPoint(
                    ipl.P1.X * d, ipl.P1.Y * d,
                    ipl.P2.X * d, ipl.P2.Y * d);
            }
        }

        /// <summary>
        /// IPLデータ : byte型の0～127
        /// を返す
        /// </summary>
        public VmdIplData ToIplData()
        {
            VmdIplData ipl = new VmdIplData();
            if (!this.IsLinear)
            {
                // Rounds, so a point read as 64 and stored back stays 64 after the double round
                // trip.
                double d = 127.0;
                ipl.P1.X = (int)Math.Round(base.X1 * d);
                ipl.P1.Y = (int)Math.Round(base.Y1 * d);
                ipl.P2.X = (int)Math.Round(base.X2 * d);
                ipl.P2.Y = (int)Math.Round(base.Y2 * d);
            }
            else
            {//線形補間扱い
                //初期値のまま
            }
            return ipl;
        }

        /// <summary>
        /// 指定した位置で補間値を返す
        /// ただしIPLデータで用いられるbyte長を0～1にマージンした値であること
        /// </summary>
        public float GetCf(float iplCf)
        {
            // Linear curves use m_linear. Every other curve evaluates the Bezier's Y at the given
            // X.
            if (this.IsLinear && this.m_linear != null)
            {//線形補間で処理
                return (float)this.m_linear.Get(iplCf);
            }
            else
            {
                return (float)base.GetY(iplCf);
            }
        }

        public static float GetIplValue(float v1, float v2, float cf)
        {
            // For v1 = 2, v2 = 6 and cf = 0.25, the result is 3.
            float result = (v2 - v1) * cf + v1;
            return result;
        }

        public static Vector3 GetIplValue(Vector3 v1, Vector3 v2, float cf)
        {
            Vector3 result = (v2 - v1) * cf + v1;
            return result;
        }

        public static Quaternion GetIplValue(Quaternion q1, Quaternion q2, float cf)
        {
            // Slerp keeps the blended rotation at unit length along the shorter arc, which a
            // component-wise lerp would not.
            return Quaternion.Slerp(q1, q2, cf);
        }

        /// <summary>
        /// フレーム番号から補間率を得る
        /// 戻り値 0～1
        /// </summary>
        public static float GetIplCf_Frame(int frameIndex, int st, int ed)
        {
            // For frame 15 between keys at 10 and 20, the result is 5 / 10 = 0.5.
            return (float)(frameIndex - st) / (float)(ed - st);
        }
    }
}
