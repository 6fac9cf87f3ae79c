// Stand-ins for host and product GXs that several jobs start (not the real GXs): the plainest
// version of the work each one leaves behind for its callers.
//   rangedb     the X/Y range of the selected lines of the current database -> XYRANGE MIN_X ... MAX_Y
//   rangrid     grids RANGRID.CHAN of the current database into RANGRID.GRID: inverse-distance
//               weighting of the points within the blanking distance (RANGRID.BKD, else 4 cells)
//               of each cell, cell size RANGRID.CS (else from the data's extent and count)
//   gridimg1    a grid image (AGG record) of GRIDIMG1.GRID in view "Data" of the current map
//   ucedatamap  the frame of the data (XYRANGE MIN_X2 ... MAX_Y2, else the window) in view "Data"
//   ucebasemap  the page frame (group LegendFrame) and a title block (group TitleBlock with
//               UCEMAP.TITLE1TXT and TITLE2TXT) in view "Base"
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;

namespace StandIn
{
    public static partial class ExternalGX
    {
        static void RegisterCommon()
        {
            Add("rangedb", RangeDb);
            Add("rangrid", RanGrid);
            Add("gridimg1", GridImg1);
            Add("ucedatamap", DataMap);
            Add("ucebasemap", BaseMap);
        }

        /// <summary>The X, Y and (when a channel is named) Z of the selected lines of the current
        /// database (or of one line), through its current X/Y channels; dummies left out.</summary>
        static List<double[]> Points(string chan, GdbSymb only = null)
        {
            GdbData db = CEDB.Current().Data;
            GdbSymb cx = db.Find(db.XYZ[0] == "" ? "X" : db.XYZ[0], GdbSymb.CHAN);
            GdbSymb cy = db.Find(db.XYZ[1] == "" ? "Y" : db.XYZ[1], GdbSymb.CHAN);
            GdbSymb cz = chan == null ? null : db.Find(chan, GdbSymb.CHAN);
            if (cx == null || cy == null) Session.Error("The database has no current X and Y channels.");
            if (chan != null && cz == null) Session.Error("Channel \"" + chan + "\" does not exist.");
            var pts = new List<double[]>();
            foreach (GdbSymb line in only != null ? new List<GdbSymb> { only } : db.Lines.Where(l => l.Selected).ToList())
            {
                GdbChanData x = db.Get(line.Handle, cx.Handle, false), y = db.Get(line.Handle, cy.Handle, false);
                GdbChanData z = cz == null ? null : db.Get(line.Handle, cz.Handle, false);
                if (x == null || y == null || cz != null && z == null) continue;
                int n = Math.Min(x.Num.Count, y.Num.Count);
                if (z != null) n = Math.Min(n, z.Rows);
                for (int i = 0; i < n; i++)
                {
                    double zi = z == null ? 0 : z.Num[i * z.Cols];
                    if (CVV.IsDummy(x.Num[i]) || CVV.IsDummy(y.Num[i]) || CVV.IsDummy(zi)) continue;
                    pts.Add(new[] { x.Num[i], y.Num[i], zi });
                }
            }
            return pts;
        }

        static int RangeDb()
        {
            List<double[]> pts = Points(null);
            if (pts.Count == 0) Session.Error("rangedb: the selected lines have no X/Y data.");
            Session.Set("XYRANGE", "MIN_X", Session.Format(pts.Min(p => p[0])));
            Session.Set("XYRANGE", "MAX_X", Session.Format(pts.Max(p => p[0])));
            Session.Set("XYRANGE", "MIN_Y", Session.Format(pts.Min(p => p[1])));
            Session.Set("XYRANGE", "MAX_Y", Session.Format(pts.Max(p => p[1])));
            return Report("XYRANGE", "MIN_X", "MAX_X", "MIN_Y", "MAX_Y");
        }

        static double Setting(string group, string name)
        {
            double v = Real(group, name, double.NaN);
            return v > 0 ? v : double.NaN;
        }

        static int RanGrid()
        {
            string chan = Text("RANGRID", "CHAN"), file = Text("RANGRID", "GRID");
            if (chan.Trim() == "" || file.Trim() == "") Session.Error("rangrid: a channel and a grid file are needed.");
            List<double[]> pts = Points(chan.Trim());
            if (pts.Count == 0) Session.Error("rangrid: channel \"" + chan + "\" has no data on the selected lines.");
            double x0 = pts.Min(p => p[0]), y0 = pts.Min(p => p[1]);
            double w = pts.Max(p => p[0]) - x0, h = pts.Max(p => p[1]) - y0;
            double cs = Setting("RANGRID", "CS");
            if (double.IsNaN(cs)) cs = Math.Max(w, h) / Math.Max(4, 2 * Math.Sqrt(pts.Count));
            if (!(cs > 0)) cs = 1;
            double bkd = Setting("RANGRID", "BKD");
            if (double.IsNaN(bkd)) bkd = 4 * cs;
            var g = new CIMG { Nx = (int)Math.Round(w / cs) + 1, Ny = (int)Math.Round(h / cs) + 1, X0 = x0, Y0 = y0, Dx = cs, Dy = cs };
            g.Z = CIMG.Filled(g.Nx * g.Ny);
            for (int j = 0; j < g.Ny; j++)
                for (int i = 0; i < g.Nx; i++)
                {
                    double cx = x0 + i * cs, cy = y0 + j * cs, sw = 0, sz = 0;
                    foreach (double[] p in pts)
                    {
                        double d2 = (p[0] - cx) * (p[0] - cx) + (p[1] - cy) * (p[1] - cy);
                        if (d2 > bkd * bkd) continue;
                        if (d2 < 1e-12 * cs * cs) { sw = 1; sz = p[2]; break; }
                        sw += 1 / d2;
                        sz += p[2] / d2;
                    }
                    if (sw > 0) g.Z[j * g.Nx + i] = sz / sw;
                }
            g.Write(file.Trim());
            Session.Print("  rangrid", chan + " -> " + file + " (" + g.Nx + " x " + g.Ny + ", cell " + Session.Format(cs) + ")");
            return 0;
        }

        /// <summary>The current map's view of that name (made with its paper as window when missing).</summary>
        static MapView View(MapDoc doc, string name)
        {
            MapView v = doc.FindView(name) ?? doc.AddView(name);
            doc.Dirty = true;
            return v;
        }

        static MapDoc CurrentMap()
        {
            if (Session.CurrentMap == null) Session.Error("No map is open.");
            return Maps.Open(Session.CurrentMap);
        }

        static MapRec Rec(MapGroup g, string kind, string text, params double[] pts)
        {
            var r = new MapRec { Kind = kind, Text = text };
            r.Pts.AddRange(pts);
            g.Recs.Add(r);
            return r;
        }

        static MapGroup NewGroup(MapView v, string name)
        {
            MapGroup g = v.Find(name) ?? v.Add(name);
            g.Recs.Clear();
            return g;
        }

        static int GridImg1()
        {
            string file = Text("GRIDIMG1", "GRID");
            CIMG g = CIMG.Read(file);
            MapDoc doc = CurrentMap();
            MapGroup grp = NewGroup(View(doc, "Data"), "AGG_" + Path.GetFileNameWithoutExtension(file));
            MapRec r = Rec(grp, "AGG", file, g.X0 - g.Dx / 2, g.Y0 - g.Dy / 2, g.X0 + (g.Nx - 0.5) * g.Dx, g.Y0 + (g.Ny - 0.5) * g.Dy);
            r.Attr.Add(new KeyValuePair<string, string>("method", "0"));
            string table = Session.Get("GRIDIMG1", "COLOR") ?? "";
            if (table != "") r.Attr.Add(new KeyValuePair<string, string>("table", table));
            Session.Print("  gridimg1", file + " in view Data of " + Path.GetFileName(doc.Path));
            return 0;
        }

        static int DataMap()
        {
            MapDoc doc = CurrentMap();
            MapView v = View(doc, "Data");
            double[] box = new[] { "MIN_X2", "MIN_Y2", "MAX_X2", "MAX_Y2" }.Select(n => CVV.ParseReal(Session.Get("XYRANGE", n) ?? "")).ToArray();
            if (box.Any(CVV.IsDummy)) box = v.Window ?? v.Drawn() ?? v.Paper;
            Rec(NewGroup(v, "Frame"), "RECT", null, box);
            Session.Print("  ucedatamap", "frame " + string.Join(",", box.Select(Session.Format)));
            return 0;
        }

        static int BaseMap()
        {
            MapDoc doc = CurrentMap();
            MapView b = View(doc, "Base");
            MapView d = doc.FindView("Data");
            double[] page = b.Paper;
            Rec(NewGroup(b, "LegendFrame"), "RECT", null, page[0] + 5, page[1] + 5, page[2] - 5, page[3] - 5);
            // The title block takes the margin right of the data view, else the page's right fifth.
            double left = d != null && page[2] - 10 - d.Paper[2] >= 20 ? d.Paper[2] + 5 : page[2] - (page[2] - page[0]) / 5;
            MapGroup t = NewGroup(b, "TitleBlock");
            Rec(t, "RECT", null, left, page[1] + 10, page[2] - 10, page[3] - 10);
            double y = page[3] - 20;
            foreach (string name in new[] { "TITLE1TXT", "TITLE2TXT" })
            {
                string text = Session.Get("UCEMAP", name) ?? "";
                if (text == "") continue;
                Rec(t, "TEXT", text, left + 2, y).Attr.Add(new KeyValuePair<string, string>("size", "3"));
                y -= 6;
            }
            Session.Print("  ucebasemap", "title block in view Base of " + Path.GetFileName(doc.Path));
            return 0;
        }
    }
}
