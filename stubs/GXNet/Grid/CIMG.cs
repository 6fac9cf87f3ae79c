// Stand-in for the host's grid image class (not the real host API): a grid is held in memory as
// doubles and read from and written to a plain text grid file:
//
//   # a comment                   lines starting with '#' are skipped
//   nx 4                          number of columns
//   ny 3                          number of rows
//   x0 1000                       centre of the first cell (column 0, row 0)
//   y0 2000
//   dx 25                         cell sizes
//   dy 25
//   rot 0                         rotation, degrees counter-clockwise (default 0)
//   ipj PROJCS["UTM 17N",...]     projection (ESRI text), the rest of the line (optional)
//   units ft 0.3048               its distance units and factor to metres (optional; default m 1)
//   data                          then ny rows of nx values, first row at y0 (south) going north,
//   1 2 3 4                         values west to east; '*' is a dummy
//   5 * 7 8
//   9 10 11 12
//
// A grid opened for output (CreateOutFile) is written when it is disposed.
using System;
using StandIn;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GeoEngine.Core.GXNet
{
    /// <summary>Grid data types for CIMG.CreateFile (all grids hold doubles here).</summary>
    public enum EImage { Grid = 5 }

    /// <summary>Header items for CIMG.iQuery.</summary>
    public enum EGridHeader { NX = 1, NY = 2 }

    /// <summary>Element types of a pager (CPG).</summary>
    public enum EImageType : uint { Double = 5 }

    /// <summary>Warp classes of a transform (CTR).</summary>
    public enum EWarypClass { CA = 0 }

    public partial class CIMG : IDisposable
    {
        internal int Nx, Ny;
        internal double X0, Y0, Dx = 1, Dy = 1, Rot;
        internal string IpjName = "", Units = "", UnitFactor = "";
        internal double[] Z = new double[0];
        internal string FilePath;
        bool output;

        internal static readonly double D = CSYS.rDUMMY;

        /// <summary>Opens a grid file (the type and mode are not used: values are doubles).</summary>
        public static CIMG CreateFile(int type, string file, int mode)
        {
            return Read(file);
        }

        /// <summary>A new grid with the geometry of another, all dummies, written to the file when disposed.</summary>
        public static CIMG CreateOutFile(int type, string file, CIMG like)
        {
            var g = new CIMG { FilePath = Full(file), output = true };
            g.InheritGeometry(like);
            g.Z = Filled(g.Nx * g.Ny);
            return g;
        }

        /// <summary>Brings the metadata of a grid up to date: the grid file holds it all here.</summary>
        public static void Sync(string file) { Metadata.Record(file); }

        public void Dispose()
        {
            if (output && FilePath != null) Write(FilePath);
            output = false;
        }

        public int iNX() { return Nx; }
        public int iNY() { return Ny; }

        public int iQuery(int item)
        {
            return item == (int)EGridHeader.NX ? Nx : item == (int)EGridHeader.NY ? Ny : CSYS.iDUMMY;
        }

        /// <summary>Cell sizes, origin (centre of the first cell) and rotation.</summary>
        public void GetInfo(ref double dx, ref double dy, ref double x0, ref double y0, ref double rot)
        {
            dx = Dx; dy = Dy; x0 = X0; y0 = Y0; rot = Rot;
        }

        /// <summary>The value at a location: bilinear between the cells around it, the nearest cell
        /// where one of them is dummy, dummy outside the grid.</summary>
        public double rGetZ(double x, double y)
        {
            double fi, fj;
            ToCell(x, y, out fi, out fj);
            if (fi < -0.5 || fj < -0.5 || fi > Nx - 0.5 || fj > Ny - 0.5) return D;
            int i0 = Math.Max(0, Math.Min(Nx - 2, (int)Math.Floor(fi))), j0 = Math.Max(0, Math.Min(Ny - 2, (int)Math.Floor(fj)));
            int ni = (int)Math.Floor(fi + 0.5), nj = (int)Math.Floor(fj + 0.5);
            if (Nx < 2 || Ny < 2) return At(ni, nj);
            double u = Math.Max(0, Math.Min(1, fi - i0)), v = Math.Max(0, Math.Min(1, fj - j0));
            double a = At(i0, j0), b = At(i0 + 1, j0), c = At(i0, j0 + 1), d = At(i0 + 1, j0 + 1);
            Func<double, double, bool> bad = (z, w) => w > 0 && CVV.IsDummy(z);
            if (bad(a, (1 - u) * (1 - v)) || bad(b, u * (1 - v)) || bad(c, (1 - u) * v) || bad(d, u * v)) return At(ni, nj);
            Func<double, double> z0 = z => CVV.IsDummy(z) ? 0 : z;
            return (z0(a) * (1 - u) + z0(b) * u) * (1 - v) + (z0(c) * (1 - u) + z0(d) * u) * v;
        }

        /// <summary>Reads n values (0: the whole row) of a row from a column into the vector.</summary>
        public void ReadY(int row, int start, int n, CVV vv)
        {
            if (n <= 0) n = Nx - start;
            vv.SetLen(n);
            for (int i = 0; i < n; i++) vv.SetReal(i, At(start + i, row));
        }

        /// <summary>Takes the geometry of another grid: the values are resampled at its cells.</summary>
        public void InheritIMG(CIMG other)
        {
            var z = new double[other.Nx * other.Ny];
            for (int j = 0; j < other.Ny; j++)
                for (int i = 0; i < other.Nx; i++)
                {
                    double x, y;
                    other.ToXY(i, j, out x, out y);
                    z[j * other.Nx + i] = rGetZ(x, y);
                }
            InheritGeometry(other);
            Z = z;
        }

        public void GetIPJ(CIPJ ipj) { GridIpj.Put(ipj, IpjName, Units, UnitFactor); }

        public void SetIPJ(CIPJ ipj) { GridIpj.Take(ipj, ref IpjName, ref Units, ref UnitFactor); }

        /// <summary>Copies the values into a pager.</summary>
        public void GetPG(CPG pg) { pg.Set(Ny, Nx, Z); }

        /// <summary>Takes the values of a pager of the same size.</summary>
        public void SetPG(CPG pg)
        {
            if (pg.Rows != Ny || pg.Cols != Nx) Session.Error("The pager does not have the size of the grid.");
            Z = (double[])pg.Z.Clone();
        }

        public void GetTR(CTR tr) { }

        public void SetTR(CTR tr) { }

        // ---- geometry ----

        internal double At(int i, int j)
        {
            return i < 0 || j < 0 || i >= Nx || j >= Ny ? D : Z[j * Nx + i];
        }

        internal void ToCell(double x, double y, out double fi, out double fj)
        {
            double r = Rot * Math.PI / 180, ex = x - X0, ey = y - Y0;
            fi = (ex * Math.Cos(r) + ey * Math.Sin(r)) / Dx;
            fj = (-ex * Math.Sin(r) + ey * Math.Cos(r)) / Dy;
        }

        internal void ToXY(double fi, double fj, out double x, out double y)
        {
            double r = Rot * Math.PI / 180, u = fi * Dx, v = fj * Dy;
            x = X0 + u * Math.Cos(r) - v * Math.Sin(r);
            y = Y0 + u * Math.Sin(r) + v * Math.Cos(r);
        }

        internal void InheritGeometry(CIMG g)
        {
            Nx = g.Nx; Ny = g.Ny; X0 = g.X0; Y0 = g.Y0; Dx = g.Dx; Dy = g.Dy; Rot = g.Rot;
            IpjName = g.IpjName; Units = g.Units; UnitFactor = g.UnitFactor;
        }

        internal static double[] Filled(int n)
        {
            var z = new double[n];
            for (int k = 0; k < n; k++) z[k] = D;
            return z;
        }

        internal static string Full(string file) { return Path.GetFullPath(Path.Combine(StandIn.Session.ProjectDir, file)); }

        // ---- the grid file ----

        /// <summary>Reads a grid file (aborts when it is missing or not a grid).</summary>
        internal static CIMG Read(string file)
        {
            string path = Full(file);
            if (!File.Exists(path)) Session.Error("Grid \"" + file + "\" does not exist.");
            var g = new CIMG { FilePath = path };
            var values = new List<double>();
            bool data = false;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (data)
                {
                    foreach (string t in line.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries))
                        values.Add(t == "*" ? D : CVV.ParseReal(t));
                    continue;
                }
                int sp = line.IndexOfAny(new[] { ' ', '\t' });
                string key = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant(), val = sp < 0 ? "" : line.Substring(sp + 1).Trim();
                switch (key)
                {
                    case "nx": g.Nx = (int)CVV.ParseReal(val); break;
                    case "ny": g.Ny = (int)CVV.ParseReal(val); break;
                    case "x0": g.X0 = CVV.ParseReal(val); break;
                    case "y0": g.Y0 = CVV.ParseReal(val); break;
                    case "dx": g.Dx = CVV.ParseReal(val); break;
                    case "dy": g.Dy = CVV.ParseReal(val); break;
                    case "rot": g.Rot = CVV.ParseReal(val); break;
                    case "ipj": g.IpjName = val; break;
                    case "units":
                        string[] u = val.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        g.Units = u.Length > 0 ? u[0] : ""; g.UnitFactor = u.Length > 1 ? u[1] : "";
                        break;
                    case "data": data = true; break;
                }
            }
            if (!data || g.Nx <= 0 || g.Ny <= 0 || values.Count < g.Nx * g.Ny)
                Session.Error("\"" + file + "\" is not a grid file (header, \"data\", then ny rows of nx values).");
            g.Z = values.GetRange(0, g.Nx * g.Ny).ToArray();
            return g;
        }

        /// <summary>Writes the grid file.</summary>
        internal void Write(string file)
        {
            var sb = new StringBuilder();
            Func<double, string> f = v => v.ToString("R", CultureInfo.InvariantCulture);
            sb.Append("nx ").Append(Nx).Append("\nny ").Append(Ny).Append("\nx0 ").Append(f(X0)).Append("\ny0 ").Append(f(Y0))
              .Append("\ndx ").Append(f(Dx)).Append("\ndy ").Append(f(Dy)).Append("\nrot ").Append(f(Rot)).Append('\n');
            if (IpjName != "") sb.Append("ipj ").Append(IpjName).Append('\n');
            if (Units != "") sb.Append("units ").Append(Units).Append(' ').Append(UnitFactor).Append('\n');
            sb.Append("data\n");
            for (int j = 0; j < Ny; j++)
            {
                for (int i = 0; i < Nx; i++)
                {
                    double v = Z[j * Nx + i];
                    sb.Append(i > 0 ? " " : "").Append(CVV.IsDummy(v) ? "*" : f(v));
                }
                sb.Append('\n');
            }
            File.WriteAllText(Full(file), sb.ToString());
        }
    }

    /// <summary>Stand-in for the host's pager: a rows x columns block of values.</summary>
    public partial class CPG : IDisposable
    {
        internal int Rows, Cols;
        internal double[] Z = new double[0];

        public static CPG Create(int rows, int cols, uint type)
        {
            var pg = new CPG();
            pg.Set(rows, cols, CIMG.Filled(rows * cols));
            return pg;
        }

        internal void Set(int rows, int cols, double[] z) { Rows = rows; Cols = cols; Z = (double[])z.Clone(); }

        public void Dispose() { }
    }

    /// <summary>Stand-in for the host's coordinate transform: carried, not applied.</summary>
    public partial class CTR : IDisposable
    {
        public static CTR Create(int warpClass) { return new CTR(); }
        public void Dispose() { }
    }
}
