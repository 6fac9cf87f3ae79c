// Stand-ins for the host's grid GXs gridpeak, gridwind and gridmask and the wider product's
// ucewindowstats, as the target picking jobs start them (not the real GXs): each does the plainest
// version of the work from the settings its callers set, and leaves what they read back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;

namespace StandIn
{
    public static partial class ExternalGX
    {
        static void RegisterTargets()
        {
            Add("gridpeak", GridPeak);
            Add("gridwind", GridWind);
            Add("gridmask", GridMask);
            Add("ucewindowstats", WindowStats);
        }

        /// <summary>GRIDPEAK: the peaks of GRID (cells larger than their neighbours along BLAKELY of
        /// the four directions, at least CUTOFF when it is set) into the line LINE of the current
        /// database: their positions in its current X and Y channels, their values in Grid_value.</summary>
        static int GridPeak()
        {
            string file = Session.Get("GRIDPEAK", "GRID") ?? "", line = Session.Get("GRIDPEAK", "LINE") ?? "";
            if (line == "") line = "L0";
            int blakely = CSYS.iGetInt("GRIDPEAK", "BLAKELY");
            double cutoff = Real("GRIDPEAK", "CUTOFF");
            CIMG g = CIMG.Read(file);
            CVV ci = CVV.Create(1, 0), cj = CVV.Create(1, 0), cz = CVV.Create(1, 0);
            CPGU.GridPeak(file, blakely == CSYS.iDUMMY ? 4 : blakely, ci, cj, cz);
            var x = new List<double>(); var y = new List<double>(); var z = new List<double>();
            for (int k = 0; k < cz.iLength(); k++)
            {
                if (!CVV.IsDummy(cutoff) && cz.rGetReal(k) < cutoff) continue;
                double px, py;
                g.ToXY(ci.rGetReal(k), cj.rGetReal(k), out px, out py);
                x.Add(px); y.Add(py); z.Add(cz.rGetReal(k));
            }
            CEDB edb = CEDB.Current();
            CDB db = edb.Lock();
            int l = db.CreateSymb(line, GdbSymb.LINE, 1, 0);
            string xn = "", yn = "";
            db.IGetXYZChan(0, ref xn); db.IGetXYZChan(1, ref yn);
            if (xn == "") { xn = "X"; db.SetXYZChan(0, xn); }
            if (yn == "") { yn = "Y"; db.SetXYZChan(1, yn); }
            Put(db, l, db.CreateSymb(xn, GdbSymb.CHAN, 1, 5), x);
            Put(db, l, db.CreateSymb(yn, GdbSymb.CHAN, 1, 5), y);
            Put(db, l, db.CreateSymb("Grid_value", GdbSymb.CHAN, 1, 5), z);
            edb.UnLock();
            Session.Print("  gridpeak", z.Count + " peaks of " + file + " into " + line);
            return 0;
        }

        static void Put(CDB db, int line, int chan, List<double> values)
        {
            CVV vv = CVV.Create(1, 0);
            vv.SetAll(values);
            db.PutChanVV(line, chan, vv);
        }

        /// <summary>GRIDWIND: the cells of GRD inside XMIN..XMAX, YMIN..YMAX (ground units) into the
        /// new grid NEW, resampled (bilinear) to cell size CSIZE when it is set and differs, then every
        /// DEC-th cell; values outside ZMIN..ZMAX become dummies.</summary>
        static int GridWind()
        {
            string file = Session.Get("GRIDWIND", "GRD") ?? "", output = Session.Get("GRIDWIND", "NEW") ?? "";
            CIMG g = CIMG.Read(file);
            double xmin = Real("GRIDWIND", "XMIN"), xmax = Real("GRIDWIND", "XMAX"), ymin = Real("GRIDWIND", "YMIN"), ymax = Real("GRIDWIND", "YMAX");
            double zmin = Real("GRIDWIND", "ZMIN"), zmax = Real("GRIDWIND", "ZMAX"), size = Real("GRIDWIND", "CSIZE");
            int dec = Math.Max(1, CSYS.iGetInt("GRIDWIND", "DEC") == CSYS.iDUMMY ? 1 : CSYS.iGetInt("GRIDWIND", "DEC"));
            double gx1, gy1;
            g.ToXY(g.Nx - 1, g.Ny - 1, out gx1, out gy1);
            if (CVV.IsDummy(xmin)) xmin = g.X0; if (CVV.IsDummy(ymin)) ymin = g.Y0;
            if (CVV.IsDummy(xmax)) xmax = gx1; if (CVV.IsDummy(ymax)) ymax = gy1;
            double dx = CVV.IsDummy(size) || size <= 0 ? g.Dx : size, dy = CVV.IsDummy(size) || size <= 0 ? g.Dy : size;
            // The first cell of the window is the first cell of the grid's lattice (or the new one) inside it.
            double fi, fj;
            g.ToCell(xmin, ymin, out fi, out fj);
            double x0 = dx == g.Dx ? g.X0 + Math.Ceiling(fi - 1e-9) * g.Dx : xmin, y0 = dy == g.Dy ? g.Y0 + Math.Ceiling(fj - 1e-9) * g.Dy : ymin;
            int nx = (int)Math.Floor((xmax - x0) / (dx * dec) + 1e-9) + 1, ny = (int)Math.Floor((ymax - y0) / (dy * dec) + 1e-9) + 1;
            if (nx < 1 || ny < 1) { Session.Print("  gridwind", "the window holds no cell of " + file); return 1; }
            var w = new CIMG();
            w.InheritGeometry(g);
            w.Nx = nx; w.Ny = ny; w.X0 = x0; w.Y0 = y0; w.Dx = dx * dec; w.Dy = dy * dec; w.Rot = 0;
            w.Z = CIMG.Filled(nx * ny);
            for (int j = 0; j < ny; j++)
                for (int i = 0; i < nx; i++)
                {
                    g.ToCell(x0 + i * w.Dx, y0 + j * w.Dy, out fi, out fj);
                    double v = Bilinear(g, fi, fj);
                    if (!CVV.IsDummy(v) && ((!CVV.IsDummy(zmin) && v < zmin) || (!CVV.IsDummy(zmax) && v > zmax))) v = CSYS.rDUMMY;
                    w.Z[j * nx + i] = v;
                }
            w.Write(output);
            Session.Print("  gridwind", file + " to " + output + " (" + nx + " x " + ny + ")");
            return 0;
        }

        static double Bilinear(CIMG g, double fi, double fj)
        {
            int i = (int)Math.Floor(fi + 1e-9), j = (int)Math.Floor(fj + 1e-9);
            double u = Math.Max(0, fi - i), v = Math.Max(0, fj - j);
            if (u < 1e-9 && v < 1e-9) return g.At(i, j);
            double a = g.At(i, j), b = g.At(i + 1, j), c = g.At(i, j + 1), d = g.At(i + 1, j + 1);
            if (u < 1e-9) b = d = 0; else if (CVV.IsDummy(b) || CVV.IsDummy(d)) return CSYS.rDUMMY;
            if (v < 1e-9) c = d = 0; else if (CVV.IsDummy(c) || CVV.IsDummy(d)) return CSYS.rDUMMY;
            if (CVV.IsDummy(a)) return CSYS.rDUMMY;
            return a * (1 - u) * (1 - v) + b * u * (1 - v) + c * (1 - u) * v + d * u * v;
        }

        /// <summary>GRIDMASK: GRDIN into GRDOUT with the cells inside the polygons of POLY (MASKOPT
        /// INSIDE) or outside them (OUTSIDE) made dummies; the grid keeps its size (RESIZE).</summary>
        static int GridMask()
        {
            string input = Session.Get("GRIDMASK", "GRDIN") ?? "", output = Session.Get("GRIDMASK", "GRDOUT") ?? "";
            bool inside = string.Equals(Session.Get("GRIDMASK", "MASKOPT"), "INSIDE", StringComparison.OrdinalIgnoreCase);
            CIMG g = CIMG.Read(input);
            CPLY ply = CPLY.Create();
            ply.LoadTable(Session.Get("GRIDMASK", "POLY") ?? "");
            for (int j = 0; j < g.Ny; j++)
                for (int i = 0; i < g.Nx; i++)
                {
                    double x, y;
                    g.ToXY(i, j, out x, out y);
                    if (ply.Inside(x, y) == inside) g.Z[j * g.Nx + i] = CSYS.rDUMMY;
                }
            g.Write(output);
            Session.Print("  gridmask", input + " to " + output + " masked " + (inside ? "inside" : "outside"));
            return 0;
        }

        /// <summary>UCEWINDOWSTATS: statistics of the channel SELECTED of GDB (selected lines, at its
        /// current X and Y) inside a window: the polygons of PLYUSE, or else a polygon picked on the
        /// current map (saved to PLYSAVE), or else all the data. They go to UCENOISEST RMIN, RMAX,
        /// RMEAN, RDEV and to the text file FILE. Returns 1 when the window holds no value.</summary>
        static int WindowStats()
        {
            string gdb = Session.Get("UCEWINDOWSTATS", "GDB") ?? "", chan = Session.Get("UCEWINDOWSTATS", "SELECTED") ?? "";
            string use = Session.Get("UCEWINDOWSTATS", "PLYUSE") ?? "", save = Session.Get("UCEWINDOWSTATS", "PLYSAVE") ?? "";
            CPLY ply = null;
            if (use != "") { ply = CPLY.Create(); ply.LoadTable(use); }
            else if (CEMAP.iHaveCurrent() == 1)
            {
                CVV px = CVV.Create(1, 0), py = CVV.Create(1, 0);
                CEMAP.Current().iGetPolyLine("Window for the statistics", px, py);
                if (px.iLength() >= 3)
                {
                    ply = CPLY.Create();
                    ply.AddPolygon(px, py);
                    if (save != "") ply.SaveTable(save);
                }
            }
            CDB db = CDB.Open(gdb, "SUPER", "");
            int xs = db.GetXYZChanSymb(0), ys = db.GetXYZChanSymb(1), cs = db.FindChan(chan);
            if (cs == CDB.NULLSYMB || (ply != null && (xs == CDB.NULLSYMB || ys == CDB.NULLSYMB)))
                Session.Error("ucewindowstats: channel \"" + chan + "\" or the X, Y channels are not in " + gdb + ".");
            CST st = CST.CreateExact();
            CVV x = CVV.Create(1, 0), y = CVV.Create(1, 0), z = CVV.Create(1, 0);
            for (int line = db.FirstSelLine(); db.iIsLineValid(line) == 1; line = db.NextSelLine(line))
            {
                db.GetChanVV(line, cs, z);
                if (ply != null) { db.GetChanVV(line, xs, x); db.GetChanVV(line, ys, y); }
                for (int i = 0; i < z.iLength(); i++)
                    if (ply == null || (i < x.iLength() && i < y.iLength() && ply.Inside(x.rGetReal(i), y.rGetReal(i))))
                        st.DataReal(z.rGetReal(i));
            }
            db.Dispose();
            double[] r = { st.rGetInfo((int)CST.eST_PARAM.STAT_MIN), st.rGetInfo((int)CST.eST_PARAM.STAT_MAX),
                           st.rGetInfo((int)CST.eST_PARAM.STAT_MEAN), st.rGetInfo((int)CST.eST_PARAM.STAT_STDDEV) };
            string[] names = { "RMIN", "RMAX", "RMEAN", "RDEV" };
            var text = new List<string>();
            for (int k = 0; k < 4; k++)
            {
                CSYS.SetReal("UCENOISEST", names[k], r[k]);
                text.Add(names[k] + " " + r[k].ToString("R", CultureInfo.InvariantCulture));
            }
            string file = Session.Get("UCEWINDOWSTATS", "FILE") ?? "";
            if (file != "") File.WriteAllLines(Path.Combine(Session.ProjectDir, file), text);
            Session.Print("  ucewindowstats", chan + " of " + gdb + ": " + string.Join(", ", text));
            return CVV.IsDummy(r[0]) ? 1 : 0;
        }
    }
}
