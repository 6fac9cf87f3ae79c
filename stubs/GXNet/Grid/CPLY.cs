// Stand-in for the host's polygon class (not the real host API): polygons (include or exclude)
// kept in memory and in a plain text polygon file:
//
//   # a comment
//   ipj PROJCS[...]         projection description (ESRI text), the rest of the line (optional)
//   units ft 0.3048         its distance units and factor to metres (optional; default m 1)
//   polygon                 a polygon ("polygon exclude" for an excluded one; points before any
//                           "polygon" line make an include polygon), then its points,
//   1000 2000                 one "x y" a line, not closed (the last point joins the first)
//   1100 2000
//   1100 2100
//
// A point is inside when it is inside an include polygon and in no exclude polygon.
using System;
using StandIn;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace GeoEngine.Core.GXNet
{
    public partial class CPLY : IDisposable
    {
        internal class Polygon { public double[] X, Y; public bool Exclude; }

        internal readonly List<Polygon> Polygons = new List<Polygon>();
        internal string IpjName = "", Units = "", UnitFactor = "";

        public static CPLY Create() { return new CPLY(); }

        public void Dispose() { }

        public void Clear() { Polygons.Clear(); }

        public int iNumPoly() { return Polygons.Count; }

        public void AddPolygon(CVV x, CVV y) { AddPolygonEx(x, y, 0); }

        /// <summary>Adds a polygon of the valid points (exclude: 1 for an excluded polygon).</summary>
        public void AddPolygonEx(CVV x, CVV y, int exclude)
        {
            var xs = new List<double>();
            var ys = new List<double>();
            for (int i = 0; i < Math.Min(x.iLength(), y.iLength()); i++)
            {
                double a = x.rGetReal(i), b = y.rGetReal(i);
                if (!CVV.IsDummy(a) && !CVV.IsDummy(b)) { xs.Add(a); ys.Add(b); }
            }
            if (xs.Count > 0) Polygons.Add(new Polygon { X = xs.ToArray(), Y = ys.ToArray(), Exclude = exclude != 0 });
        }

        public void Rectangle(double x0, double y0, double x1, double y1)
        {
            Polygons.Add(new Polygon { X = new[] { x0, x1, x1, x0 }, Y = new[] { y0, y0, y1, y1 } });
        }

        public void GetPolygon(CVV x, CVV y, int index)
        {
            int exclude = 0;
            GetPolygonEx(x, y, index, ref exclude);
        }

        public void GetPolygonEx(CVV x, CVV y, int index, ref int exclude)
        {
            if (index < 0 || index >= Polygons.Count) Session.Error("There is no polygon " + index + ".");
            Polygon p = Polygons[index];
            x.SetAll(p.X);
            y.SetAll(p.Y);
            exclude = p.Exclude ? 1 : 0;
        }

        /// <summary>The extent of all the points (dummies when there are none).</summary>
        public void Extent(ref double xMin, ref double yMin, ref double xMax, ref double yMax)
        {
            var xs = Polygons.SelectMany(p => p.X).ToList();
            var ys = Polygons.SelectMany(p => p.Y).ToList();
            bool none = xs.Count == 0;
            xMin = none ? CSYS.rDUMMY : xs.Min(); xMax = none ? CSYS.rDUMMY : xs.Max();
            yMin = none ? CSYS.rDUMMY : ys.Min(); yMax = none ? CSYS.rDUMMY : ys.Max();
        }

        /// <summary>The area of the include polygons less that of the exclude polygons.</summary>
        public double rArea()
        {
            double a = 0;
            foreach (Polygon p in Polygons)
            {
                double s = 0;
                for (int i = 0, j = p.X.Length - 1; i < p.X.Length; j = i++) s += p.X[j] * p.Y[i] - p.X[i] * p.Y[j];
                a += (p.Exclude ? -1 : 1) * Math.Abs(s) / 2;
            }
            return a;
        }

        public void SetIPJ(CIPJ ipj) { GridIpj.Take(ipj, ref IpjName, ref Units, ref UnitFactor); }

        /// <summary>Where the line crosses polygon sides: the distances from the start divided by the
        /// increment, in order, into vv; first is 1 when the start point is inside. Returns 0.</summary>
        public int iClipLineInt(double x0, double y0, double x1, double y1, CVV vv, double increment, ref int first)
        {
            var t = new List<double>();
            double len = Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0));
            foreach (Polygon p in Polygons)
                for (int i = 0, j = p.X.Length - 1; i < p.X.Length; j = i++)
                {
                    double ex = p.X[i] - p.X[j], ey = p.Y[i] - p.Y[j], dx = x1 - x0, dy = y1 - y0;
                    double den = dx * ey - dy * ex;
                    if (den == 0) continue;
                    double s = ((p.X[j] - x0) * ey - (p.Y[j] - y0) * ex) / den, u = ((p.X[j] - x0) * dy - (p.Y[j] - y0) * dx) / den;
                    if (s >= 0 && s <= 1 && u >= 0 && u <= 1) t.Add(s * len / (increment > 0 ? increment : 1));
                }
            t.Sort();
            vv.SetAll(t);
            first = Inside(x0, y0) ? 1 : 0;
            return 0;
        }

        // ---- points in polygons ----

        internal bool Inside(double x, double y)
        {
            bool inc = false;
            foreach (Polygon p in Polygons)
                if (In(p, x, y)) { if (p.Exclude) return false; inc = true; }
            return inc;
        }

        static bool In(Polygon p, double x, double y)
        {
            bool c = false;
            for (int i = 0, j = p.X.Length - 1; i < p.X.Length; j = i++)
                if ((p.Y[i] > y) != (p.Y[j] > y) && x < (p.X[j] - p.X[i]) * (y - p.Y[i]) / (p.Y[j] - p.Y[i]) + p.X[i]) c = !c;
            return c;
        }

        /// <summary>Dummies z where the point is inside (mode 0) or outside (mode 1) the polygons.</summary>
        internal void Mask(CVV x, CVV y, CVV z, int mode)
        {
            for (int i = 0; i < z.iLength(); i++)
            {
                double a = x.rGetReal(i), b = y.rGetReal(i);
                bool inside = !CVV.IsDummy(a) && !CVV.IsDummy(b) && Inside(a, b);
                if (inside == (mode == 0)) z.SetReal(i, CSYS.rDUMMY);
            }
        }

        // ---- the polygon file ----

        /// <summary>Adds the polygons of a polygon file.</summary>
        public void LoadTable(string file)
        {
            string path = CIMG.Full(file);
            if (!File.Exists(path)) Session.Error("Polygon file \"" + file + "\" does not exist.");
            List<double> xs = null, ys = null;
            bool exclude = false;
            Action end = () => { if (xs != null && xs.Count > 0) Polygons.Add(new Polygon { X = xs.ToArray(), Y = ys.ToArray(), Exclude = exclude }); };
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                string[] t = line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries);
                string key = t[0].ToLowerInvariant();
                if (key == "ipj") IpjName = line.Substring(3).Trim();
                else if (key == "units") { Units = t.Length > 1 ? t[1] : ""; UnitFactor = t.Length > 2 ? t[2] : ""; }
                else if (key == "polygon")
                {
                    end();
                    xs = new List<double>(); ys = new List<double>();
                    exclude = t.Length > 1 && t[1].ToLowerInvariant() == "exclude";
                }
                else if (t.Length >= 2 && !CVV.IsDummy(CVV.ParseReal(t[0])) && !CVV.IsDummy(CVV.ParseReal(t[1])))
                {
                    if (xs == null) { xs = new List<double>(); ys = new List<double>(); }
                    xs.Add(CVV.ParseReal(t[0])); ys.Add(CVV.ParseReal(t[1]));
                }
                else Session.Error("Polygon file \"" + file + "\": cannot read \"" + line + "\".");
            }
            end();
        }

        public void SaveTable(string file)
        {
            var sb = new StringBuilder();
            if (IpjName != "") sb.Append("ipj ").Append(IpjName).Append('\n');
            if (Units != "") sb.Append("units ").Append(Units).Append(' ').Append(UnitFactor).Append('\n');
            foreach (Polygon p in Polygons)
            {
                sb.Append(p.Exclude ? "polygon exclude\n" : "polygon\n");
                for (int i = 0; i < p.X.Length; i++)
                    sb.Append(p.X[i].ToString("R", CultureInfo.InvariantCulture)).Append(' ').Append(p.Y[i].ToString("R", CultureInfo.InvariantCulture)).Append('\n');
            }
            File.WriteAllText(CIMG.Full(file), sb.ToString());
        }
    }

    public partial class CVV
    {
        /// <summary>Dummies z where the point (this, y) is inside (mode 0) or outside (mode 1) the polygons.</summary>
        public void PolygonMask(CVV y, CVV z, CPLY ply, int mode) { ply.Mask(this, y, z, mode); }
    }
}

namespace Ixritra.Desktop.GXNet
{
    using GeoEngine.Core.GXNet;

    public static partial class CVVU
    {
        /// <summary>Dummies z where the point (x, y) is inside (mode 0) or outside (mode 1) the polygons.</summary>
        public static void PolygonMask(CVV x, CVV y, CVV z, CPLY ply, int mode) { ply.Mask(x, y, z, mode); }
    }

    /// <summary>Stand-in for the host's triangulation: only its convex hull is used.</summary>
    public partial class CTIN : IDisposable
    {
        List<double[]> points = new List<double[]>();

        public static CTIN Create(CVV x, CVV y, CVV z)
        {
            var tin = new CTIN();
            for (int i = 0; i < Math.Min(x.iLength(), y.iLength()); i++)
            {
                double a = x.rGetReal(i), b = y.rGetReal(i);
                if (!CVV.IsDummy(a) && !CVV.IsDummy(b)) tin.points.Add(new[] { a, b });
            }
            return tin;
        }

        /// <summary>Adds the convex hull of the points (counter-clockwise) as one polygon.</summary>
        public void GetConvexHull(CPLY ply)
        {
            var p = points.OrderBy(a => a[0]).ThenBy(a => a[1]).ToList();
            var h = new List<double[]>();
            Func<double[], double[], double[], double> cross = (o, a, b) => (a[0] - o[0]) * (b[1] - o[1]) - (a[1] - o[1]) * (b[0] - o[0]);
            for (int pass = 0; pass < 2; pass++)
            {
                int start = h.Count;
                foreach (double[] q in p)
                {
                    while (h.Count >= start + 2 && cross(h[h.Count - 2], h[h.Count - 1], q) <= 0) h.RemoveAt(h.Count - 1);
                    h.Add(q);
                }
                h.RemoveAt(h.Count - 1);
                p.Reverse();
            }
            if (h.Count == 0 && points.Count > 0) h.Add(points[0]);
            ply.Polygons.Add(new CPLY.Polygon { X = h.Select(a => a[0]).ToArray(), Y = h.Select(a => a[1]).ToArray() });
        }

        public void Dispose() { }
    }
}
