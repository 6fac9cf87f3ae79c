// Stand-in for the batch target fitter of the UXO tools (a host module, not the real one): a plain
// fit of each unmasked target, enough for the jobs that read what the fitter leaves behind.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GeoEngine.Core.GXNet;
using StandIn;

namespace Ixritra.UXO.GXNet
{
    public static partial class CUXA
    {
        /// <summary>Fits the targets at (x, y) with a mask that is neither dummy nor 0, on the survey
        /// database (its line "Sorted" when binned, else its selected lines): the points of each
        /// observed channel (UXANALYZE SENCHAN10..13) within SEARCHRADIUS1 of the target give a
        /// background (their median), the amplitude-weighted centre and the amplitude A and depth h
        /// of the least-squares curve A·h³/(r²+h²)^1.5 about that centre. The first channel's fit
        /// goes to the channels Fit_X, Fit_Y, Fit_Depth, Fit_Size (A), Fit_Coh (r² of the fit),
        /// Fit_Error (rms residual), Fit_Comments, Fit_Comments2 and Index2SubsetGDB of the target
        /// group (UXANALYZE TARGETGDB1, TARGETGROUP1); the points go to line D&lt;index&gt; of the
        /// subset database &lt;target folder&gt;/&lt;survey&gt;_&lt;target&gt;_&lt;group&gt;.gdb with X, Y, the
        /// channel, &lt;channel&gt;_final (less the background), _model (the curve) and _residual (final
        /// less model), and its name to UXANALYZE SUBSETGDB1.
        /// Returns 0, or 1 when the target group or an observed channel is not there.</summary>
        public static int iLaunchAddReviewBatch_DB(CDB db, CVV comments, CVV comments2, CVV channels, CVV channels1)
        {
            Func<string, string> get = n => Session.Get("UXANALYZE", n) ?? "";
            string targetFile = get("TARGETGDB1"), group = get("TARGETGROUP1");
            Session.Print("RUN", "batch target fitting of " + db.Data.Path);
            GdbData tdb = targetFile == "" ? null : Databases.Open(targetFile);
            GdbSymb tgroup = tdb == null ? null : tdb.Find(group, GdbSymb.LINE);
            var obs = new[] { "SENCHAN10", "SENCHAN11", "SENCHAN12", "SENCHAN13" }.Select(get)
                .Where(c => c != "").Select(c => db.Data.Find(c, GdbSymb.CHAN)).Where(c => c != null).ToList();
            GdbSymb xs = db.Data.Find(db.Data.XYZ[0], GdbSymb.CHAN), ys = db.Data.Find(db.Data.XYZ[1], GdbSymb.CHAN);
            if (tgroup == null || obs.Count == 0 || xs == null || ys == null) return 1;
            double radius = CVV.ParseReal(get("SEARCHRADIUS1"));

            // the survey points: x, y and one value a channel
            GdbSymb sorted = db.Data.Find("Sorted", GdbSymb.LINE);
            var lines = sorted != null ? new List<GdbSymb> { sorted } : db.Data.Lines.Where(l => l.Selected && !l.IsGroup).ToList();
            var pts = new List<double[]>();
            foreach (GdbSymb l in lines)
            {
                GdbChanData xd = db.Data.Get(l.Handle, xs.Handle, false), yd = db.Data.Get(l.Handle, ys.Handle, false);
                if (xd == null || yd == null) continue;
                var cd = obs.Select(c => db.Data.Get(l.Handle, c.Handle, false)).ToList();
                for (int i = 0; i < Math.Min(xd.Rows, yd.Rows); i++)
                {
                    var p = new double[2 + obs.Count];
                    p[0] = xd.Num[i]; p[1] = yd.Num[i];
                    for (int c = 0; c < obs.Count; c++)
                        p[2 + c] = cd[c] == null || cd[c].Str.Count > 0 || i * cd[c].Cols >= cd[c].Num.Count ? CSYS.rDUMMY : cd[c].Num[i * cd[c].Cols];
                    if (!CVV.IsDummy(p[0]) && !CVV.IsDummy(p[1])) pts.Add(p);
                }
            }

            string tdir = Path.GetDirectoryName(tdb.Path);
            string subset = Path.Combine(tdir, Path.GetFileNameWithoutExtension(get("GDB1")) + "_" + Path.GetFileNameWithoutExtension(tdb.Path) + "_" + group + ".gdb");
            if (File.Exists(subset)) File.Delete(subset);
            GdbData sdb = Databases.Create(subset);
            sdb.XYZ[0] = "X"; sdb.XYZ[1] = "Y";
            var schans = new List<GdbSymb> { sdb.Add("X", GdbSymb.CHAN), sdb.Add("Y", GdbSymb.CHAN) };
            foreach (GdbSymb c in obs)
                foreach (string part in new[] { "", "_final", "_model", "_residual" })
                    schans.Add(sdb.Add(c.Name + part, GdbSymb.CHAN));

            string[] names = { "Fit_X", "Fit_Y", "Fit_Depth", "Fit_Size", "Fit_Coh", "Fit_Error", "Index2SubsetGDB", "Fit_Comments", "Fit_Comments2" };
            GdbSymb tx = tdb.Find(tdb.XYZ[0], GdbSymb.CHAN);
            GdbChanData txd = tx == null ? null : tdb.Get(tgroup.Handle, tx.Handle, false);
            var outs = new List<GdbChanData>();
            foreach (string n in names)
            {
                GdbSymb c = tdb.Find(n, GdbSymb.CHAN);
                if (c == null)
                {
                    c = tdb.Add(n, GdbSymb.CHAN);
                    if (n.StartsWith("Fit_Comments")) { c.Type = -64; c.Width = 24; }
                    else if (n == "Index2SubsetGDB") { c.Type = 3; c.Decimals = 0; }
                }
                if (!tgroup.Assoc.Contains(n, StringComparer.OrdinalIgnoreCase)) tgroup.Assoc.Add(n);
                GdbChanData d = new GdbChanData { Start = txd != null ? txd.Start : 0, Incr = txd != null ? txd.Incr : 1 };
                tdb.Data[GdbData.Key(tgroup.Handle, c.Handle)] = d;
                outs.Add(d);
            }

            for (int k = 0; k < comments.iLength(); k++)
            {
                double x0 = comments.rGetReal(k), y0 = comments2.rGetReal(k), mask = channels.rGetReal(k);
                var near = CVV.IsDummy(x0) || CVV.IsDummy(y0) ? new List<double[]>()
                    : pts.Where(p => Math.Sqrt((p[0] - x0) * (p[0] - x0) + (p[1] - y0) * (p[1] - y0)) <= radius).ToList();
                double[] fit = null;
                var lineData = new List<double[]>();
                string comment;
                if (CVV.IsDummy(mask) || mask == 0) comment = "Masked";
                else if (near.Count(p => !CVV.IsDummy(p[2])) < 3) comment = "Not enough data";
                else
                {
                    comment = "Fitted on " + near.Count + " points";
                    foreach (double[] p in near) lineData.Add(new[] { p[0], p[1] });
                    for (int c = 0; c < obs.Count; c++)
                    {
                        double[] f = Fit(near, 2 + c, radius);
                        if (c == 0) fit = f;
                        for (int i = 0; i < near.Count; i++)
                        {
                            double v = near[i][2 + c], b = f == null || CVV.IsDummy(v) ? CSYS.rDUMMY : f[4];
                            double m = CVV.IsDummy(b) ? b : f[2] * Shape(f, near[i][0], near[i][1]);
                            lineData[i] = lineData[i].Concat(new[] { v, CVV.IsDummy(b) ? b : v - b, m, CVV.IsDummy(b) ? b : v - b - m }).ToArray();
                        }
                    }
                }
                double d = CSYS.rDUMMY;
                double[] row = fit == null ? new[] { d, d, d, d, d, d, d } : new[] { fit[0], fit[1], fit[3], fit[2], fit[5], fit[6], k };
                for (int n = 0; n < 7; n++) outs[n].Num.Add(row[n]);
                outs[7].Str.Add(comment);
                outs[8].Str.Add(string.Join(",", obs.Select(c => c.Name)));
                if (fit == null) continue;
                GdbSymb line = sdb.Add("D" + k, GdbSymb.LINE);
                for (int c = 0; c < schans.Count; c++)
                    sdb.Get(line.Handle, schans[c].Handle, true).Num.AddRange(lineData.Select(p => p[c]));
            }
            tdb.Dirty = true;
            sdb.Write();
            Session.Set("UXANALYZE", "SUBSETGDB1", subset);
            return 0;
        }

        /// <summary>Background, centre, amplitude and depth of the points' values in column col:
        /// {x, y, A, h, background, r², rms residual}; null when the values are flat.</summary>
        static double[] Fit(List<double[]> pts, int col, double radius)
        {
            var p = pts.Where(q => !CVV.IsDummy(q[col])).ToList();
            var sortedV = p.Select(q => q[col]).OrderBy(v => v).ToList();
            double b = CST.Median(sortedV);
            double w = p.Sum(q => Math.Abs(q[col] - b));
            if (w == 0) return null;
            double cx = p.Sum(q => Math.Abs(q[col] - b) * q[0]) / w, cy = p.Sum(q => Math.Abs(q[col] - b) * q[1]) / w;
            double[] best = null;
            double bestErr = double.MaxValue;
            for (int s = 2; s <= 40; s++)
            {
                double h = (CVV.IsDummy(radius) || radius <= 0 ? 1 : radius) * s / 20.0;
                var f = new[] { cx, cy, 0, h, b, 0, 0 };
                double gg = 0, ag = 0;
                foreach (double[] q in p) { double g = Shape(f, q[0], q[1]); gg += g * g; ag += (q[col] - b) * g; }
                f[2] = ag / gg;
                double err = p.Sum(q => Math.Pow(q[col] - Model(f, q[0], q[1]), 2));
                if (err < bestErr) { bestErr = err; best = f; }
            }
            double mean = p.Average(q => q[col]), tot = p.Sum(q => (q[col] - mean) * (q[col] - mean));
            best[5] = tot > 0 ? Math.Max(0, 1 - bestErr / tot) : 0;
            best[6] = Math.Sqrt(bestErr / p.Count);
            return best;
        }

        /// <summary>The fitted curve at (x, y): its background plus A times the shape.</summary>
        static double Model(double[] f, double x, double y) { return f[4] + f[2] * Shape(f, x, y); }

        /// <summary>h³/(r²+h²)^1.5 at (x, y), r the distance to the centre: 1 above it.</summary>
        static double Shape(double[] f, double x, double y)
        {
            double r2 = (x - f[0]) * (x - f[0]) + (y - f[1]) * (y - f[1]), h = f[3];
            return h * h * h / Math.Pow(r2 + h * h, 1.5);
        }
    }
}
