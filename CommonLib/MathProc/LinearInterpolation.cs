/*
 * Fits the straight line through two points as y = ax + b, then evaluates it at any x, including
 * points outside the two given ones.
 */
namespace CommonLib.MathProc
{
    /// <summary>
    /// 直線補完
    /// </summary>
    class LinearInterpolation
    {
        double m_a;
        double m_b;

        public LinearInterpolation() { }

        public LinearInterpolation(double x1, double y1, double x2, double y2)
        {
            Set(x1, y1, x2, y2);
        }

        /// <summary>
        /// 線分のパラメーターを設定する(y=ax+b)
        /// </summary>
        public void Set(double x1, double y1, double x2, double y2)
        {
            // For example, (0,1) and (2,5) give a = 2 and b = 1; equal x1 and x2 make a infinite
            // or NaN.
            m_a = (y2 - y1) / (x2 - x1);
            m_b = y1 - m_a * x1;
        }

        public double Get(double x)
        {
            // Before any Set call, both fields are 0, so this returns 0.
            return m_a * x + m_b;
        }
    }
}
