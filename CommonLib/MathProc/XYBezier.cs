using System;

namespace CommonLib.MathProc
{
    /// <summary>
    /// (0,0)から(1,1)へ向かう3次ベジエ曲線. 制御点は (X1,Y1), (X2,Y2), 各0～1.
    /// xからyを求める(xはtについて単調増加であること)
    /// </summary>
    class XYBezier
    {
        // tを求める反復の回数と許容誤差
        private const int MaxLoop = 32;
        private const double Epsilon = 1e-7;

        public double X1 { get; private set; }
        public double Y1 { get; private set; }
        public double X2 { get; private set; }
        public double Y2 { get; private set; }

        /// <summary>
        /// 初期値は直線
        /// </summary>
        public XYBezier()
        {
            SetPoint(0, 0, 1, 1);
        }

        public void SetPoint(double x1, double y1, double x2, double y2)
        {
            X1 = x1;
            Y1 = y1;
            X2 = x2;
            Y2 = y2;
        }

        // B(t) = 3(1-t)^2 t p1 + 3(1-t) t^2 p2 + t^3
        private static double Bezier(double p1, double p2, double t)
        {
            double s = 1 - t;
            // Gives 0 at t = 0 and 1 at t = 1 for any p1 and p2.
            return 3 * s * s * t * p1 + 3 * s * t * t * p2 + t * t * t;
        }

        /// <summary>
        /// 曲線上のxに対するy. xは0～1に収める
        /// </summary>
        public double GetY(double x)
        {
            if (x <= 0) return 0;
            if (x >= 1) return 1;

            // x(t)は単調増加なので二分法でtを求める
            double lo = 0;
            double hi = 1;
            // The first guess is x itself; after it, the search halves the bracket on each pass.
            double t = x;
            for (int i = 0; i < MaxLoop; i++)
            {
                double d = Bezier(X1, X2, t) - x;
                // If Epsilon is never reached, the bracket is under 2^-31 wide after the last
                // pass, and that t is used.
                if (Math.Abs(d) < Epsilon) break;
                if (d > 0) hi = t; else lo = t;
                t = (lo + hi) * 0.5;
            }
            return Bezier(Y1, Y2, t);
        }
    }
}
