// Stand-ins for host GXs that filter channels of the current database (not the real GXs): the
// plainest version of the work each one leaves behind, on every selected line, from the settings
// its callers set. The output channel is created (real numbers) when it does not exist.
//   distchan      DISTCHAN.OUT = cumulative distance along the line from DISTCHAN.X/Y (else the
//                 current X/Y)
//   nlfilt        NLFILT.OUT = NLFILT.IN with spikes (further than TOLERANCE from the median of
//                 WIDTH samples) replaced by that median
//   rollingstats  ROLLINGSTATS.OUT = a statistic (STATISTIC: 3 min, 4 max, 6 mean, 7 median, 11
//                 standard deviation) of WIDTH samples around each one; SHRINK 0 leaves dummies
//                 where the whole window does not fit
//   lowpass       LOWPASS.OUT = LOWPASS.IN without wavelengths shorter than CUTOFF (fids)
//   bspline       BSPLINE.OUT = a smoothed LOWPASS.IN: SMOOTH weighs the curvature (TAU 0) or the
//                 slope (TAU 1) against the fit
//   drape1d       DRAPE1D.OUT = DRAPE1D.IN continued from ELEV to TOPO + HEIGHT at each sample
//                 (NLEV levels, spacing FFTSAMP.SAMPINCR, else 1)
//   fftvdrv       FFTVDRV.OUT = the vertical derivative of FFTVDRV.IN of order ORDER (spacing
//                 FFTSAMP.SAMPINCR, else 1)
using System;
using System.Collections.Generic;
using System.Linq;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;

namespace StandIn
{
    public static partial class ExternalGX
    {
        static void RegisterFilters()
        {
            Add("distchan", DistChan);
            Add("nlfilt", () => Lines("NLFILT", new[] { "IN" }, v =>
            {
                using (CVV a = CVV.Create(1, 0), b = CVV.Create(1, 0))
                {
                    a.SetAll(v[0]);
                    CVVU.NLFilt(a, b, Int("NLFILT", "WIDTH", 1), Real("NLFILT", "TOLERANCE", CSYS.rDUMMY));
                    return b.ToArray();
                }
            }));
            Add("rollingstats", () => Lines("ROLLINGSTATS", new[] { "IN" }, v => Rolling(v[0])));
            Add("lowpass", () => Lines("LOWPASS", new[] { "IN" }, v =>
            {
                double cutoff = Real("LOWPASS", "CUTOFF", 0);
                return Spectral(v[0], 1, k => k * cutoff <= 2 * Math.PI ? 1 : 0);
            }));
            Add("bspline", () => Lines("BSPLINE", new[] { "IN" }, v => Smooth(v[0], Real("BSPLINE", "SMOOTH", 0), Real("BSPLINE", "TAU", 0))));
            Add("drape1d", () => Lines("DRAPE1D", new[] { "IN", "ELEV", "TOPO" }, Drape));
            Add("fftvdrv", () => Lines("FFTVDRV", new[] { "IN" }, v =>
            {
                int order = Int("FFTVDRV", "ORDER", 1);
                return Spectral(v[0], Real("FFTSAMP", "SAMPINCR", 1), k => Math.Pow(k, order));
            }));
        }

        /// <summary>On each selected line of the current database: OUT of the group computed from
        /// the channels named by the settings ins (same fids as the first).</summary>
        static int Lines(string group, string[] ins, Func<double[][], double[]> f)
        {
            return Lines(group, ins.Select(n => Session.Get(group, n) ?? "").ToArray(), Session.Get(group, "OUT") ?? "", f);
        }

        static int Lines(string group, string[] chans, string outName, Func<double[][], double[]> f)
        {
            CEDB edb = CEDB.Current();
            bool wasLocked = edb.iIsLocked() == 1;
            CDB db = edb.Lock();
            try
            {
                int[] hs = chans.Select(c => db.FindChan(c.Trim())).ToArray();
                for (int i = 0; i < hs.Length; i++)
                    if (hs[i] == CDB.NULLSYMB) Session.Error(group.ToLower() + ": channel \"" + chans[i] + "\" does not exist.");
                if (outName.Trim() == "") Session.Error(group.ToLower() + ": no output channel.");
                int o = db.FindChan(outName.Trim());
                if (o == CDB.NULLSYMB)
                {
                    o = db.CreateSymb(outName.Trim(), GdbSymb.CHAN, 0, 5);
                    db.SetChanDecimal(o, db.iGetChanDecimal(hs[0]));
                    db.SetChanUnit(o, db.Data.Symb(hs[0]).Units);
                }
                using (CVV vv = CVV.Create(1, 0))
                    for (int line = db.FirstSelLine(); line != CDB.NULLSYMB; line = db.NextSelLine(line))
                    {
                        var data = new double[hs.Length][];
                        double start = 0, incr = 1;
                        for (int i = hs.Length - 1; i >= 0; i--)
                        {
                            db.GetChanVV(line, hs[i], vv);
                            data[i] = vv.ToArray();
                            start = vv.rGetFidStart();
                            incr = vv.rGetFidIncr();
                        }
                        int n = data.Min(d => d.Length);
                        vv.SetAll(n == 0 ? new double[0] : f(data.Select(d => d.Take(n).ToArray()).ToArray()));
                        vv.SetFidStart(start);
                        vv.SetFidIncr(incr);
                        db.PutChanVV(line, o, vv);
                    }
            }
            finally
            {
                if (!wasLocked) edb.UnLock();
            }
            Session.Print("  " + group.ToLower(), string.Join(",", chans) + " -> " + outName);
            return 0;
        }

        static int DistChan()
        {
            GdbData g = CEDB.Current().Data;
            string x = Session.Get("DISTCHAN", "X") ?? "", y = Session.Get("DISTCHAN", "Y") ?? "";
            return Lines("DISTCHAN", new[] { x.Trim() == "" ? g.XYZ[0] : x, y.Trim() == "" ? g.XYZ[1] : y }, Session.Get("DISTCHAN", "OUT") ?? "", v =>
            {
                var d = new double[v[0].Length];
                double sum = 0;
                int last = -1;
                for (int i = 0; i < d.Length; i++)
                {
                    if (CVV.IsDummy(v[0][i]) || CVV.IsDummy(v[1][i])) { d[i] = CSYS.rDUMMY; continue; }
                    if (last >= 0) sum += Math.Sqrt(Math.Pow(v[0][i] - v[0][last], 2) + Math.Pow(v[1][i] - v[1][last], 2));
                    d[i] = sum;
                    last = i;
                }
                return d;
            });
        }

        static double[] Rolling(double[] v)
        {
            int stat = Int("ROLLINGSTATS", "STATISTIC", (int)CDU.eDU_STAT.STAT_MEAN), half = Math.Max(1, Int("ROLLINGSTATS", "WIDTH", 1)) / 2;
            bool shrink = Int("ROLLINGSTATS", "SHRINK", 1) != 0;
            var r = new double[v.Length];
            for (int i = 0; i < v.Length; i++)
            {
                r[i] = CSYS.rDUMMY;
                if (!shrink && (i < half || i + half >= v.Length)) continue;
                List<double> w = v.Skip(Math.Max(0, i - half)).Take(Math.Min(v.Length - 1, i + half) - Math.Max(0, i - half) + 1).Where(d => !CVV.IsDummy(d)).ToList();
                if (w.Count == 0) continue;
                w.Sort();
                double mean = w.Average();
                switch ((CDU.eDU_STAT)stat)
                {
                    case CDU.eDU_STAT.STAT_MIN: r[i] = w[0]; break;
                    case CDU.eDU_STAT.STAT_MAX: r[i] = w[w.Count - 1]; break;
                    case CDU.eDU_STAT.STAT_MED: r[i] = CST.Median(w); break;
                    case CDU.eDU_STAT.STAT_STDDEV: r[i] = w.Count < 2 ? 0 : Math.Sqrt(w.Sum(d => (d - mean) * (d - mean)) / (w.Count - 1)); break;
                    default: r[i] = mean; break;
                }
            }
            return r;
        }

        /// <summary>A profile filtered in the wavenumber domain: gain(k) with k in radians per unit
        /// of distance, dx the sample spacing. The straight line through the ends is taken out
        /// first and put back times gain(0); dummies are filled linearly and stay dummies.</summary>
        static double[] Spectral(double[] v, double dx, Func<double, double> gain)
        {
            int n = v.Length;
            double[] f = Filled(v);
            if (f == null) return v;
            if (!(dx > 0)) dx = 1;
            double a = f[0], b = n > 1 ? (f[n - 1] - f[0]) / (n - 1) : 0, g0 = gain(0);
            var re = new double[n];
            var im = new double[n];
            for (int m = 0; m < n; m++)
                for (int i = 0; i < n; i++)
                {
                    double t = -2 * Math.PI * m * i / n, d = f[i] - a - b * i;
                    re[m] += d * Math.Cos(t);
                    im[m] += d * Math.Sin(t);
                }
            for (int m = 0; m < n; m++)
            {
                double g = gain(2 * Math.PI * Math.Min(m, n - m) / (n * dx));
                re[m] *= g;
                im[m] *= g;
            }
            var r = new double[n];
            for (int i = 0; i < n; i++)
            {
                double s = 0;
                for (int m = 0; m < n; m++)
                {
                    double t = 2 * Math.PI * m * i / n;
                    s += re[m] * Math.Cos(t) - im[m] * Math.Sin(t);
                }
                r[i] = CVV.IsDummy(v[i]) ? CSYS.rDUMMY : s / n + g0 * (a + b * i);
            }
            return r;
        }

        /// <summary>The profile with dummies filled linearly (ends from the nearest value); null
        /// when it has no value.</summary>
        static double[] Filled(double[] v)
        {
            int[] ok = Enumerable.Range(0, v.Length).Where(i => !CVV.IsDummy(v[i])).ToArray();
            if (ok.Length == 0) return null;
            var f = (double[])v.Clone();
            for (int i = 0, j = 0; i < v.Length; i++)
            {
                while (j < ok.Length - 1 && ok[j + 1] <= i) j++;
                if (i <= ok[0]) f[i] = v[ok[0]];
                else if (i >= ok[ok.Length - 1]) f[i] = v[ok[ok.Length - 1]];
                else f[i] = v[ok[j]] + (v[ok[j + 1]] - v[ok[j]]) * (i - ok[j]) / (ok[j + 1] - ok[j]);
            }
            return f;
        }

        /// <summary>The z that minimises the misfit to v plus smooth times the curvature (tau 0) or
        /// slope (tau 1) of z, squared and summed: a banded system solved in place.</summary>
        static double[] Smooth(double[] v, double smooth, double tau)
        {
            int n = v.Length;
            double[] z = Filled(v);
            if (z == null || n < 3 || !(smooth > 0)) return v;
            tau = Math.Max(0, Math.Min(1, tau));
            double c2 = smooth * (1 - tau), c1 = smooth * tau;
            var a = new double[n, 5];
            for (int i = 0; i < n; i++) a[i, 2] = 1;
            for (int i = 0; i + 1 < n; i++) AddTerm(a, new[] { i, i + 1 }, new[] { -1.0, 1 }, c1);
            for (int i = 0; i + 2 < n; i++) AddTerm(a, new[] { i, i + 1, i + 2 }, new[] { 1.0, -2, 1 }, c2);
            for (int i = 0; i < n; i++)
                for (int r = i + 1; r <= Math.Min(n - 1, i + 2); r++)
                {
                    double m = a[r, i - r + 2] / a[i, 2];
                    for (int c = i; c <= Math.Min(n - 1, i + 2); c++) a[r, c - r + 2] -= m * a[i, c - i + 2];
                    z[r] -= m * z[i];
                }
            for (int i = n - 1; i >= 0; i--)
            {
                for (int c = i + 1; c <= Math.Min(n - 1, i + 2); c++) z[i] -= a[i, c - i + 2] * z[c];
                z[i] /= a[i, 2];
            }
            for (int i = 0; i < n; i++) if (CVV.IsDummy(v[i])) z[i] = CSYS.rDUMMY;
            return z;
        }

        /// <summary>Adds weight times (sum of coef * z[idx])^2 to the band matrix a (column c - r + 2).</summary>
        static void AddTerm(double[,] a, int[] idx, double[] coef, double weight)
        {
            for (int p = 0; p < idx.Length; p++)
                for (int q = 0; q < idx.Length; q++)
                    a[idx[p], idx[q] - idx[p] + 2] += weight * coef[p] * coef[q];
        }

        /// <summary>IN (v[0]) measured at ELEV (v[1]) continued to TOPO (v[2]) + HEIGHT: the profile is
        /// continued by the whole-profile gain exp(-k dz) to NLEV heights between the least and the
        /// greatest change, and each sample is taken between the two levels around its own change.</summary>
        static double[] Drape(double[][] v)
        {
            double height = Real("DRAPE1D", "HEIGHT", 0), dx = Real("FFTSAMP", "SAMPINCR", 1);
            int n = v[0].Length;
            var dz = new double[n];
            for (int i = 0; i < n; i++)
                dz[i] = CVV.IsDummy(v[1][i]) || CVV.IsDummy(v[2][i]) ? CSYS.rDUMMY : v[2][i] + height - v[1][i];
            double[] ok = dz.Where(d => !CVV.IsDummy(d)).ToArray();
            if (ok.Length == 0) return dz;
            double lo = ok.Min(), hi = ok.Max();
            int nlev = hi > lo ? Math.Max(2, Int("DRAPE1D", "NLEV", 10)) : 1;
            var levels = new double[nlev][];
            for (int l = 0; l < nlev; l++)
            {
                double h = nlev == 1 ? lo : lo + (hi - lo) * l / (nlev - 1);
                levels[l] = Spectral(v[0], dx, k => Math.Exp(-k * h));
            }
            var r = new double[n];
            for (int i = 0; i < n; i++)
            {
                if (CVV.IsDummy(dz[i]) || CVV.IsDummy(v[0][i])) { r[i] = CSYS.rDUMMY; continue; }
                double p = nlev == 1 ? 0 : (dz[i] - lo) / (hi - lo) * (nlev - 1);
                int l0 = Math.Min(nlev - 1, (int)Math.Floor(p)), l1 = Math.Min(nlev - 1, l0 + 1);
                r[i] = levels[l0][i] + (levels[l1][i] - levels[l0][i]) * (p - l0);
            }
            return r;
        }
    }
}
