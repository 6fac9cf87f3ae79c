// Stand-in for the host's math routines (not the real host API); dummies stay dummies.
using System;

namespace GeoEngine.Core.GXNet
{
    public static partial class CMATH
    {
        static double D(double v, Func<double, double> f) { return CVV.IsDummy(v) ? CSYS.rDUMMY : f(v); }

        public static double rAbs(double v) { return D(v, Math.Abs); }
        public static double rSqrt(double v) { return CVV.IsDummy(v) || v < 0 ? CSYS.rDUMMY : Math.Sqrt(v); }
        public static double rLog10(double v) { return CVV.IsDummy(v) || v <= 0 ? CSYS.rDUMMY : Math.Log10(v); }
        public static double rArcTan(double v) { return D(v, Math.Atan); }

        public static double rArcTan2(double y, double x)
        {
            return CVV.IsDummy(y) || CVV.IsDummy(x) ? CSYS.rDUMMY : Math.Atan2(y, x);
        }

        public static double rHypot(double x, double y)
        {
            return CVV.IsDummy(y) || CVV.IsDummy(x) ? CSYS.rDUMMY : Math.Sqrt(x * x + y * y);
        }

        /// <summary>Rounds to a number of decimals.</summary>
        public static double rRound(double v, int decimals)
        {
            return CVV.IsDummy(v) ? CSYS.rDUMMY : Math.Round(v, Math.Max(0, Math.Min(15, decimals)), MidpointRounding.AwayFromZero);
        }
    }
}
