// Stand-in for the processing library's site binning (not the real library): sorts the survey
// points into square cells so that a fitter finds the points near a target by cell.
using System;
using System.Collections.Generic;
using System.Linq;
using GeoEngine.Core.GXNet;
using StandIn;

namespace Ixritra.PS.GXNet
{
    public static partial class CCSLIB
    {
        /// <summary>Bins the points of the selected lines of a survey database (lines named Sorted* or
        /// Target* excepted) into cells of the cell size, from the smallest X and Y, and writes them,
        /// ordered by cell, to the line "Sorted" (replaced) with their cell number in channel "Bin".
        /// Points outside the area polygons (when given) are left out. The date is set from the
        /// first line with one when it is a dummy. Returns 0, or 1 when there is nothing to bin.</summary>
        public static int iBinSite_DU(string gdb, ref double date, double cellSize, CPLY area)
        {
            GdbData db = Databases.Open(gdb);
            if (db == null || CVV.IsDummy(cellSize) || cellSize <= 0) return 1;
            GdbSymb x = db.Find(db.XYZ[0], GdbSymb.CHAN), y = db.Find(db.XYZ[1], GdbSymb.CHAN);
            if (x == null || y == null) return 1;
            GdbSymb old = db.Find("Sorted", GdbSymb.LINE);
            if (old != null) db.Remove(old);
            var chans = db.Chans.ToList();
            var rows = new List<KeyValuePair<double[], object[]>>();   // (x, y) and the values of every channel
            foreach (GdbSymb line in db.Lines.Where(l => l.Selected && !l.IsGroup).ToList())
            {
                if (line.Name.StartsWith("Sorted", StringComparison.OrdinalIgnoreCase) || line.Name.StartsWith("Target", StringComparison.OrdinalIgnoreCase)) continue;
                GdbChanData xd = db.Get(line.Handle, x.Handle, false), yd = db.Get(line.Handle, y.Handle, false);
                if (xd == null || yd == null) continue;
                if (CVV.IsDummy(date) && !CVV.IsDummy(line.Date)) date = line.Date;
                for (int i = 0; i < Math.Min(xd.Rows, yd.Rows); i++)
                {
                    double a = xd.Num[i], b = yd.Num[i];
                    if (CVV.IsDummy(a) || CVV.IsDummy(b) || (area != null && area.iNumPoly() > 0 && !area.Inside(a, b))) continue;
                    var values = new object[chans.Count];
                    for (int c = 0; c < chans.Count; c++)
                    {
                        GdbChanData d = db.Get(line.Handle, chans[c].Handle, false);
                        int row = d == null ? -1 : (int)Math.Round((xd.Start + i * xd.Incr - d.Start) / (d.Incr == 0 ? 1 : d.Incr));
                        if (d == null || row < 0 || row >= d.Rows) values[c] = null;
                        else if (chans[c].Type < 0) values[c] = d.Str[row];
                        else values[c] = d.Num.GetRange(row * d.Cols, d.Cols).ToArray();
                    }
                    rows.Add(new KeyValuePair<double[], object[]>(new[] { a, b }, values));
                }
            }
            if (rows.Count == 0) return 1;
            double x0 = rows.Min(r => r.Key[0]), y0 = rows.Min(r => r.Key[1]);
            int nx = (int)Math.Floor((rows.Max(r => r.Key[0]) - x0) / cellSize) + 1;
            Func<double[], int> cell = p => (int)Math.Floor((p[1] - y0) / cellSize) * nx + (int)Math.Floor((p[0] - x0) / cellSize);
            rows = rows.OrderBy(r => cell(r.Key)).ToList();   // stable: the points of a cell keep their order
            GdbSymb sorted = db.Add("Sorted", GdbSymb.LINE);
            GdbSymb bin = db.Find("Bin", GdbSymb.CHAN) ?? db.Add("Bin", GdbSymb.CHAN);
            bin.Type = 3; bin.Decimals = 0;
            GdbChanData bd = db.Get(sorted.Handle, bin.Handle, true);
            foreach (var r in rows) bd.Num.Add(cell(r.Key));
            for (int c = 0; c < chans.Count; c++)
            {
                if (chans[c] == bin) continue;
                GdbChanData d = db.Get(sorted.Handle, chans[c].Handle, true);
                foreach (var r in rows)
                {
                    object v = r.Value[c];
                    if (chans[c].Type < 0) d.Str.Add(v as string ?? "");
                    else if (v == null) d.Num.AddRange(Enumerable.Repeat(CSYS.rDUMMY, d.Cols));
                    else d.Num.AddRange((double[])v);
                }
            }
            db.Dirty = true;
            return 0;
        }
    }
}
