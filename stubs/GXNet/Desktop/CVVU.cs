// Stand-in for the host's vector utilities (not the real host API): routines on vectors that
// the jobs compute with. Dummies (CSYS.rDUMMY) mark missing values throughout.
using System;
using System.Collections.Generic;
using System.Linq;
using GeoEngine.Core.GXNet;

namespace Ixritra.Desktop.GXNet
{
    public static partial class CVVU
    {
        static bool Dum(double v) { return CVV.IsDummy(v); }

        /// <summary>Dummies the values equal to find (a dummy find matches dummies) with replace.</summary>
        public static void SearchReplace(CVV vv, double find, double replace)
        {
            for (int i = 0; i < vv.iLength(); i++)
            {
                double v = vv.Value(i);
                if (Dum(find) ? Dum(v) : v == find) vv.Put(i, replace);
            }
        }

        /// <summary>Dummies the values inside (inside 1) or outside (inside 0) min..max;
        /// inclusive 1 counts the ends as inside.</summary>
        public static void DummyRange(CVV vv, double min, double max, int inside, int inclusive)
        {
            for (int i = 0; i < vv.iLength(); i++)
            {
                double v = vv.Value(i);
                if (Dum(v)) continue;
                bool within = inclusive != 0 ? v >= min && v <= max : v > min && v < max;
                if (within == (inside != 0)) vv.Put(i, CSYS.rDUMMY);
            }
        }

        /// <summary>Dummies repeated values of each run of equal values: mode 0 keeps the first,
        /// 1 the last, 2 the middle one.</summary>
        public static void DummyRepeat(CVV vv, int mode)
        {
            int n = vv.iLength(), i = 0;
            while (i < n)
            {
                double v = vv.Value(i);
                int j = i + 1;
                while (!Dum(v) && j < n && vv.Value(j) == v) j++;
                int keep = mode == 0 ? i : mode == 1 ? j - 1 : (i + j - 1) / 2;
                for (int k = i; k < j; k++) if (k != keep) vv.Put(k, CSYS.rDUMMY);
                i = j;
            }
        }

        /// <summary>Dummies the elements of vv where mask is dummy.</summary>
        public static void Mask(CVV vv, CVV mask) { vv.Mask(mask); }

        /// <summary>Fills dummies. inside (gaps between values): 0 none, 1 nearest, 2 linear,
        /// 3 and up cubic spline. outside (before the first and after the last value): 0 none,
        /// 1 the nearest value, 2 and up linear from the two nearest values.</summary>
        public static void Interp(CVV vv, int inside, int outside)
        {
            int n = vv.iLength();
            var xs = new List<double>();
            var ys = new List<double>();
            for (int i = 0; i < n; i++) if (!Dum(vv.Value(i))) { xs.Add(i); ys.Add(vv.Value(i)); }
            if (xs.Count == 0) return;
            Func<double, double> spline = inside >= 3 ? Spline(xs, ys) : null;
            int first = (int)xs[0], last = (int)xs[xs.Count - 1], k = 0;
            for (int i = 0; i < n; i++)
            {
                if (!Dum(vv.Value(i))) continue;
                double r = CSYS.rDUMMY;
                if (i < first || i > last)
                {
                    int a = i < first ? 0 : xs.Count - 1, b = i < first ? 1 : xs.Count - 2;
                    if (outside == 1 || (outside >= 2 && xs.Count < 2)) r = ys[a];
                    else if (outside >= 2) r = ys[a] + (ys[b] - ys[a]) * (i - xs[a]) / (xs[b] - xs[a]);
                }
                else if (inside > 0)
                {
                    while (xs[k + 1] < i) k++;
                    double t = (i - xs[k]) / (xs[k + 1] - xs[k]);
                    r = inside == 1 ? (t <= 0.5 ? ys[k] : ys[k + 1]) : spline != null ? spline(i) : ys[k] + t * (ys[k + 1] - ys[k]);
                }
                vv.Put(i, r);
            }
        }

        /// <summary>A natural cubic spline through the points (x ascending): y at any x in range.</summary>
        internal static Func<double, double> Spline(IList<double> x, IList<double> y)
        {
            int n = x.Count;
            var m = new double[n];
            if (n > 2)
            {
                var c = new double[n];
                var d = new double[n];
                for (int i = 1; i < n - 1; i++)
                {
                    double h0 = x[i] - x[i - 1], h1 = x[i + 1] - x[i];
                    double r = 6 * ((y[i + 1] - y[i]) / h1 - (y[i] - y[i - 1]) / h0);
                    double diag = 2 * (h0 + h1) - h0 * c[i - 1];
                    c[i] = h1 / diag;
                    d[i] = (r - h0 * d[i - 1]) / diag;
                }
                for (int i = n - 2; i > 0; i--) m[i] = d[i] - c[i] * m[i + 1];
            }
            return xv =>
            {
                if (n == 1) return y[0];
                int i = 0;
                while (i < n - 2 && xv > x[i + 1]) i++;
                double h = x[i + 1] - x[i], a = (x[i + 1] - xv) / h, b = (xv - x[i]) / h;
                return a * y[i] + b * y[i + 1] + ((a * a * a - a) * m[i] + (b * b * b - b) * m[i + 1]) * h * h / 6;
            };
        }

        /// <summary>Linear interpolation through the points (x ascending): y at any x in range.</summary>
        static Func<double, double> Linear(IList<double> x, IList<double> y)
        {
            return xv =>
            {
                int i = 0;
                while (i < x.Count - 2 && xv > x[i + 1]) i++;
                return x.Count == 1 ? y[0] : y[i] + (y[i + 1] - y[i]) * (xv - x[i]) / (x[i + 1] - x[i]);
            };
        }

        /// <summary>Samples y(x) at n points x0 + i*dx into out: type 0 linear, other cubic spline.
        /// Points beyond the data are dummies unless extend is set; gaps in x wider than maxGap stay dummy.</summary>
        public static void Spline(CVV xVV, CVV yVV, CVV outVV, int n, double x0, double dx, double maxGap, int extend, int type)
        {
            var pts = Pairs(xVV, yVV);
            outVV.SetLen(0);
            outVV.SetLen(n);
            if (pts.Count == 0) return;
            var xs = pts.Select(p => p.Key).ToList();
            var ys = pts.Select(p => p.Value).ToList();
            Func<double, double> f = type == 0 ? Linear(xs, ys) : Spline(xs, ys);
            for (int i = 0; i < n; i++)
            {
                double x = x0 + i * dx;
                bool outside = x < xs[0] || x > xs[xs.Count - 1];
                int k = xs.FindIndex(v => v >= x);
                bool gap = k > 0 && xs[k] - xs[k - 1] > Math.Abs(maxGap);
                outVV.Put(i, (outside && extend == 0) || gap ? CSYS.rDUMMY : f(Math.Max(xs[0], Math.Min(x, xs[xs.Count - 1]))));
            }
            outVV.SetFidStart(x0);
            outVV.SetFidIncr(dx);
        }

        /// <summary>Resamples y(x) at the x values of xOut into yOut: type 0 linear, other cubic
        /// spline. Outside the data the result is dummy.</summary>
        public static void Spline2(CVV xVV, CVV yVV, CVV xOut, CVV yOut, int type)
        {
            var pts = Pairs(xVV, yVV);
            var outX = xOut.ToArray();
            yOut.SetLen(outX.Length);
            if (pts.Count == 0) { yOut.FillReal(CSYS.rDUMMY); return; }
            var xs = pts.Select(p => p.Key).ToList();
            var ys = pts.Select(p => p.Value).ToList();
            Func<double, double> f = type == 0 ? Linear(xs, ys) : Spline(xs, ys);
            for (int i = 0; i < outX.Length; i++)
                yOut.Put(i, Dum(outX[i]) || outX[i] < xs[0] || outX[i] > xs[xs.Count - 1] ? CSYS.rDUMMY : f(outX[i]));
        }

        /// <summary>The valid (x, y) pairs sorted by x.</summary>
        static List<KeyValuePair<double, double>> Pairs(CVV xVV, CVV yVV)
        {
            var pts = new List<KeyValuePair<double, double>>();
            for (int i = 0; i < Math.Min(xVV.iLength(), yVV.iLength()); i++)
                if (!Dum(xVV.Value(i)) && !Dum(yVV.Value(i))) pts.Add(new KeyValuePair<double, double>(xVV.Value(i), yVV.Value(i)));
            return pts.OrderBy(p => p.Key).ToList();
        }

        /// <summary>Least-squares line y = slope * x + intercept through the valid pairs (dummies when fewer than two).</summary>
        public static void Regress(CVV xVV, CVV yVV, ref double slope, ref double intercept)
        {
            var pts = Pairs(xVV, yVV);
            int n = pts.Count;
            slope = intercept = CSYS.rDUMMY;
            if (n < 2) return;
            double mx = pts.Average(p => p.Key), my = pts.Average(p => p.Value);
            double sxx = pts.Sum(p => (p.Key - mx) * (p.Key - mx));
            if (sxx == 0) return;
            slope = pts.Sum(p => (p.Key - mx) * (p.Value - my)) / sxx;
            intercept = my - slope * mx;
        }

        /// <summary>v = (v + add) * mult, dummies stay.</summary>
        public static void Translate(CVV vv, double add, double mult)
        {
            for (int i = 0; i < vv.iLength(); i++)
                if (!Dum(vv.Value(i))) vv.Put(i, (vv.Value(i) + add) * mult);
        }

        /// <summary>In a vector sorted ascending: the last index whose value is at most value and
        /// the first whose value is at least value (-1 where there is none).</summary>
        public static void BinarySearch(CVV vv, double value, ref int below, ref int above)
        {
            below = above = -1;
            for (int i = 0; i < vv.iLength(); i++)
            {
                double v = vv.Value(i);
                if (Dum(v)) continue;
                if (v <= value) below = i;
                if (v >= value && above < 0) above = i;
            }
        }

        /// <summary>The index of the valid point closest to (x, y), or -1.</summary>
        public static int iCloseXY(CVV xVV, CVV yVV, double x, double y)
        {
            int best = -1;
            double bestD = double.MaxValue;
            for (int i = 0; i < Math.Min(xVV.iLength(), yVV.iLength()); i++)
            {
                double px = xVV.Value(i), py = yVV.Value(i);
                if (Dum(px) || Dum(py)) continue;
                double d = (px - x) * (px - x) + (py - y) * (py - y);
                if (d < bestD) { bestD = d; best = i; }
            }
            return best;
        }

        // ---- removing elements ----

        static void RemoveWhere(CVV[] vvs, Func<int, bool> drop)
        {
            int n = vvs.Min(v => v.iLength());
            var keep = Enumerable.Range(0, n).Where(i => !drop(i)).ToList();
            foreach (CVV vv in vvs)
            {
                if (vv.IsString) { var s = keep.Select(i => vv.Str[i]).ToList(); vv.Str.Clear(); vv.Str.AddRange(s); }
                else { var v = keep.Select(i => vv.Num[i]).ToList(); vv.Num.Clear(); vv.Num.AddRange(v); }
            }
        }

        static void RemoveDummies(params CVV[] vvs) { RemoveWhere(vvs, i => vvs.Any(v => Dum(v.Value(i)))); }

        public static void RemoveDummy(CVV a) { RemoveDummies(a); }
        public static void RemoveDummy2(CVV a, CVV b) { RemoveDummies(a, b); }
        public static void RemoveDummy3(CVV a, CVV b, CVV c) { RemoveDummies(a, b, c); }
        public static void RemoveDummy4(CVV a, CVV b, CVV c, CVV d) { RemoveDummies(a, b, c, d); }

        /// <summary>Removes the elements of vv where reference is dummy.</summary>
        public static void Prune(CVV vv, CVV reference)
        {
            RemoveWhere(new[] { vv }, i => Dum(reference.Value(i)));
        }

        /// <summary>A non-linear filter: a value that differs by more than tolerance from the median
        /// of the width samples around it is a spike and becomes that median.</summary>
        public static void NLFilt(CVV input, CVV output, int width, double tolerance)
        {
            double[] v = input.ToArray();
            var r = (double[])v.Clone();
            int half = Math.Max(1, width) / 2;
            for (int i = 0; i < v.Length; i++)
            {
                var win = new List<double>();
                for (int k = Math.Max(0, i - half); k <= Math.Min(v.Length - 1, i + half); k++) if (!Dum(v[k])) win.Add(v[k]);
                if (win.Count == 0 || Dum(v[i])) continue;
                win.Sort();
                double med = win[win.Count / 2];
                if (Math.Abs(v[i] - med) > tolerance) r[i] = med;
            }
            output.SetAll(r);
            output.ReFidVV(input);
        }

        /// <summary>Positions offset from the track: each output point is dist away from (x, y) at an
        /// angle theta (degrees, counter-clockwise) from the direction of travel, that direction
        /// taken over smooth distance units of track around the point.</summary>
        public static void OffsetCorrect3(CVV xVV, CVV yVV, double dist, double theta, double smooth, CVV xOut, CVV yOut)
        {
            double[] x = xVV.ToArray(), y = yVV.ToArray();
            int n = Math.Min(x.Length, y.Length);
            var along = new double[n];
            for (int i = 1; i < n; i++)
                along[i] = along[i - 1] + (Dum(x[i]) || Dum(x[i - 1]) || Dum(y[i]) || Dum(y[i - 1]) ? 0 : Math.Sqrt((x[i] - x[i - 1]) * (x[i] - x[i - 1]) + (y[i] - y[i - 1]) * (y[i] - y[i - 1])));
            xOut.SetLen(n);
            yOut.SetLen(n);
            double t = theta * Math.PI / 180.0;
            for (int i = 0; i < n; i++)
            {
                int a = i, b = i;
                while (a > 0 && along[i] - along[a - 1] <= smooth / 2) a--;
                while (b < n - 1 && along[b + 1] - along[i] <= smooth / 2) b++;
                if (a == b) { a = Math.Max(0, i - 1); b = Math.Min(n - 1, i + 1); }
                if (Dum(x[i]) || Dum(y[i]) || Dum(x[a]) || Dum(x[b]) || a == b || (x[a] == x[b] && y[a] == y[b]))
                {
                    xOut.Put(i, CSYS.rDUMMY);
                    yOut.Put(i, CSYS.rDUMMY);
                    continue;
                }
                double h = Math.Atan2(y[b] - y[a], x[b] - x[a]);
                xOut.Put(i, x[i] + dist * Math.Cos(h + t));
                yOut.Put(i, y[i] + dist * Math.Sin(h + t));
            }
            xOut.ReFidVV(xVV);
            yOut.ReFidVV(yVV);
        }
    }
}
