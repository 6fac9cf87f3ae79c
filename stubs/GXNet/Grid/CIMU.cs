// Stand-ins for the host's grid utilities (not the real host API): statistics, windows and
// profiles of grid files (CIMU), pager filters and peaks (CPGU) and gridding of points (CRGRD),
// computed from the values of the plain text grid file (see CIMG.cs).
using System;
using StandIn;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ixritra.Desktop.GXNet;

namespace GeoEngine.Core.GXNet
{
    /// <summary>Peak tests of CPGU.GridPeak: the number of the four directions (W-E, S-N and the
    /// two diagonals) along which a cell must be a maximum.</summary>
    public enum EPKMask { NMax = 4 }

    public static partial class CIMU
    {
        /// <summary>Adds the values of a grid file to the statistics.</summary>
        public static void GridST(string file, CST st)
        {
            foreach (double v in CIMG.Read(file).Z) st.DataReal(v);
        }

        /// <summary>Type, size, cell sizes, orientation, origin, rotation, base and multiplier of a grid file.</summary>
        public static void GridStat(string file, ref int type, ref int nx, ref int ny, ref double dx, ref double dy, ref int kx,
            ref double x0, ref double y0, ref double rot, ref double zBase, ref double zMult)
        {
            CIMG g = CIMG.Read(file);
            type = (int)EImage.Grid; nx = g.Nx; ny = g.Ny; dx = g.Dx; dy = g.Dy; kx = 1;
            x0 = g.X0; y0 = g.Y0; rot = g.Rot; zBase = 0; zMult = 1;
        }

        /// <summary>GridStat and the compression ratio (1: none).</summary>
        public static void GridStatComp(string file, ref int type, ref int nx, ref int ny, ref double dx, ref double dy, ref int kx,
            ref double x0, ref double y0, ref double rot, ref double zBase, ref double zMult, ref double ratio)
        {
            GridStat(file, ref type, ref nx, ref ny, ref dx, ref dy, ref kx, ref x0, ref y0, ref rot, ref zBase, ref zMult);
            ratio = 1;
        }

        /// <summary>Valid and dummy counts, minimum, maximum, mean and standard deviation of a grid file
        /// (dummies when there are no valid values; the option is not used).</summary>
        public static void GridStatExt(string file, int option, ref int items, ref int dummies, ref double min, ref double max,
            ref double mean, ref double stdDev)
        {
            using (CST st = CST.Create())
            {
                GridST(file, st);
                items = (int)st.rGetInfo((int)CST.eST_PARAM.STAT_ITEMS);
                dummies = (int)st.rGetInfo((int)CST.eST_PARAM.STAT_DUMMIES);
                min = st.rGetInfo((int)CST.eST_PARAM.STAT_MIN);
                max = st.rGetInfo((int)CST.eST_PARAM.STAT_MAX);
                mean = st.rGetInfo((int)CST.eST_PARAM.STAT_MEAN);
                stdDev = st.rGetInfo((int)CST.eST_PARAM.STAT_STDDEV);
            }
        }

        /// <summary>Writes the cells of a grid whose centres lie in the window to a new grid file;
        /// values outside zMin..zMax (when not dummy) become dummy. Rotation is not taken into account.</summary>
        public static void GridWind2(CIMG img, string outFile, double xMin, double xMax, double yMin, double yMax,
            double zMin, double zMax, int mode)
        {
            int i0 = Math.Max(0, (int)Math.Ceiling((xMin - img.X0) / img.Dx - 1e-9)), i1 = Math.Min(img.Nx - 1, (int)Math.Floor((xMax - img.X0) / img.Dx + 1e-9));
            int j0 = Math.Max(0, (int)Math.Ceiling((yMin - img.Y0) / img.Dy - 1e-9)), j1 = Math.Min(img.Ny - 1, (int)Math.Floor((yMax - img.Y0) / img.Dy + 1e-9));
            if (i1 < i0 || j1 < j0) Session.Error("The window does not overlap the grid.");
            var w = new CIMG();
            w.InheritGeometry(img);
            w.Nx = i1 - i0 + 1; w.Ny = j1 - j0 + 1;
            w.X0 = img.X0 + i0 * img.Dx; w.Y0 = img.Y0 + j0 * img.Dy;
            w.Z = new double[w.Nx * w.Ny];
            for (int j = 0; j < w.Ny; j++)
                for (int i = 0; i < w.Nx; i++)
                {
                    double v = img.At(i0 + i, j0 + j);
                    if ((!CVV.IsDummy(zMin) && v < zMin) || (!CVV.IsDummy(zMax) && v > zMax)) v = CIMG.D;
                    w.Z[j * w.Nx + i] = v;
                }
            w.Write(outFile);
        }

        /// <summary>The grid values at the points of x and y (dummy outside the grid).</summary>
        public static void ProfileVV(CIMG img, CVV x, CVV y, CVV z)
        {
            int n = x.iLength();
            z.SetLen(n);
            for (int i = 0; i < n; i++)
            {
                double xi = x.rGetReal(i), yi = y.rGetReal(i);
                z.SetReal(i, CVV.IsDummy(xi) || CVV.IsDummy(yi) ? CIMG.D : img.rGetZ(xi, yi));
            }
            z.ReFidVV(x);
        }
    }

    public static partial class CPGU
    {
        /// <summary>The peaks of a grid file as column and row indices and values: cells larger than
        /// both neighbours along at least n of the four directions (edge cells are not peaks).</summary>
        public static void GridPeak(string file, int n, CVV x, CVV y, CVV z)
        {
            CIMG g = CIMG.Read(file);
            var peaks = new List<double[]>();
            int[][] dirs = { new[] { 1, 0 }, new[] { 0, 1 }, new[] { 1, 1 }, new[] { 1, -1 } };
            for (int j = 1; j < g.Ny - 1; j++)
                for (int i = 1; i < g.Nx - 1; i++)
                {
                    double v = g.At(i, j);
                    if (CVV.IsDummy(v)) continue;
                    int count = 0;
                    foreach (int[] d in dirs)
                    {
                        double a = g.At(i + d[0], j + d[1]), b = g.At(i - d[0], j - d[1]);
                        if (!CVV.IsDummy(a) && !CVV.IsDummy(b) && v > a && v > b) count++;
                    }
                    if (count >= Math.Max(1, Math.Min(4, n))) peaks.Add(new double[] { i, j, v });
                }
            x.SetAll(peaks.Select(p => p[0]).ToList());
            y.SetAll(peaks.Select(p => p[1]).ToList());
            z.SetAll(peaks.Select(p => p[2]).ToList());
        }

        /// <summary>Writes a reference copy of the pager (its values, for Bool) to a file.</summary>
        public static void RefFile(CPG pg, string file)
        {
            var g = new CIMG { Nx = pg.Cols, Ny = pg.Rows, Z = pg.Z };
            g.Write(file);
        }

        /// <summary>Dummies the cells of the pager that are dummy in the reference file written by RefFile.</summary>
        public static void Bool(CPG pg, string refFile)
        {
            CIMG r = CIMG.Read(refFile);
            for (int k = 0; k < pg.Z.Length && k < r.Z.Length; k++)
                if (CVV.IsDummy(r.Z[k])) pg.Z[k] = CIMG.D;
        }

        /// <summary>Applies a 5x5 filter to the pager, passes times. The filter file (or the vector when
        /// the file is null or empty) holds 25 weights row by row, or the 6 weights of a symmetric filter
        /// for the offsets (0,0) (0,1) (0,2) (1,1) (1,2) (2,2). A cell whose window reaches past the
        /// edge or holds a dummy keeps its value.</summary>
        public static void FiltSym5(CPG pg, int passes, int mode, string file, CVV weights)
        {
            List<double> c = !string.IsNullOrEmpty(file) ? CFLT.Load(file).Coef.ToList() : weights == null ? new List<double>() : weights.ToArray().ToList();
            var w = new double[25];
            if (c.Count == 25) w = c.ToArray();
            else if (c.Count == 6)
            {
                int[,] idx = { { 0, 1, 2 }, { 1, 3, 4 }, { 2, 4, 5 } };
                for (int a = -2; a <= 2; a++)
                    for (int b = -2; b <= 2; b++) w[(a + 2) * 5 + b + 2] = c[idx[Math.Abs(a), Math.Abs(b)]];
            }
            else Session.Error("A 5x5 filter needs 25 or 6 weights.");
            for (int p = 0; p < Math.Max(1, passes); p++)
            {
                var z = (double[])pg.Z.Clone();
                for (int j = 0; j < pg.Rows; j++)
                    for (int i = 0; i < pg.Cols; i++)
                    {
                        double s = 0;
                        bool full = true;
                        for (int a = -2; a <= 2 && full; a++)
                            for (int b = -2; b <= 2 && full; b++)
                            {
                                int ii = i + b, jj = j + a;
                                double v = ii < 0 || jj < 0 || ii >= pg.Cols || jj >= pg.Rows ? CIMG.D : pg.Z[jj * pg.Cols + ii];
                                if (CVV.IsDummy(v)) full = false;
                                else s += w[(a + 2) * 5 + b + 2] * v;
                            }
                        if (full) z[j * pg.Cols + i] = s;
                    }
                pg.Z = z;
            }
        }
    }

    public static partial class CRGRD
    {
        /// <summary>Grids points to a grid file by inverse-distance weighting (power 2, within four
        /// cells of a cell, dummy beyond). The control file is comma-separated text: line 1 field 1
        /// the cell size (blank: about one point a cell), line 2 the extent xmin,ymin,xmax,ymax
        /// (blank: that of the points).</summary>
        public static void RunVV(CVV x, CVV y, CVV z, CIPJ ipj, string control, string grid)
        {
            var pts = new List<double[]>();
            for (int k = 0; k < x.iLength(); k++)
            {
                double a = x.rGetReal(k), b = y.rGetReal(k), c = z.rGetReal(k);
                if (!CVV.IsDummy(a) && !CVV.IsDummy(b) && !CVV.IsDummy(c)) pts.Add(new[] { a, b, c });
            }
            if (pts.Count == 0) Session.Error("There are no valid points to grid.");
            string[] lines = File.Exists(control) ? File.ReadAllLines(control) : new string[0];
            Func<int, int, double> field = (l, f) =>
            {
                string[] p = l < lines.Length ? lines[l].Split(',') : new string[0];
                return f < p.Length ? CVV.ParseReal(p[f]) : CSYS.rDUMMY;
            };
            double x0 = field(1, 0), y0 = field(1, 1), x1 = field(1, 2), y1 = field(1, 3), cs = field(0, 0);
            if (CVV.IsDummy(x0) || CVV.IsDummy(y0) || CVV.IsDummy(x1) || CVV.IsDummy(y1))
            {
                x0 = pts.Min(p => p[0]); x1 = pts.Max(p => p[0]); y0 = pts.Min(p => p[1]); y1 = pts.Max(p => p[1]);
            }
            if (CVV.IsDummy(cs) || cs <= 0)
            {
                double area = Math.Max(x1 - x0, 1e-9) * Math.Max(y1 - y0, 1e-9);
                cs = Math.Sqrt(area / pts.Count);
                if (x1 - x0 <= 0 || y1 - y0 <= 0) cs = Math.Max(Math.Max(x1 - x0, y1 - y0) / Math.Max(1, pts.Count - 1), 1);
            }
            var g = new CIMG { X0 = x0, Y0 = y0, Dx = cs, Dy = cs, Nx = (int)Math.Ceiling((x1 - x0) / cs - 1e-9) + 1, Ny = (int)Math.Ceiling((y1 - y0) / cs - 1e-9) + 1 };   // cells to the far edge
            if (ipj != null) GridIpj.Take(ipj, ref g.IpjName, ref g.Units, ref g.UnitFactor);
            g.Z = CIMG.Filled(g.Nx * g.Ny);
            double reach = 4 * cs;
            for (int j = 0; j < g.Ny; j++)
                for (int i = 0; i < g.Nx; i++)
                {
                    double cx = x0 + i * cs, cy = y0 + j * cs, s = 0, ws = 0;
                    foreach (double[] p in pts)
                    {
                        double d2 = (p[0] - cx) * (p[0] - cx) + (p[1] - cy) * (p[1] - cy);
                        if (d2 > reach * reach) continue;
                        if (d2 < 1e-12) { s = p[2]; ws = 1; break; }
                        s += p[2] / d2; ws += 1 / d2;
                    }
                    if (ws > 0) g.Z[j * g.Nx + i] = s / ws;
                }
            g.Write(grid);
        }
    }
}
