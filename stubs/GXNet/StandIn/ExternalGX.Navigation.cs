// Stand-ins for host and product GXs that the base station, latency and navigation jobs start (not
// the real GXs): the plainest version of the work each one leaves behind for its callers.
//   Ixritra.GX.NewGDB.NewGDB  (geogxnet.dll) an empty database at CREATE.NAME
//   newmap, ucenewmap  a new map (NEWMAP.MAP, UCENEWMAP.MAPNAME) made current: view "Base" on a
//               landscape letter page, view "Data" inside its margins showing the X/Y range of the
//               current database's selected lines (else the page)
//   symbols     a SYMBOL at each X/Y of the selected lines, group SYMB_<database> in view "Data"
//               (SYMBOLS.SYMBOL, SIZE, LINE_COLOR)
//   uceclasymb  the same, group CLSYMB_<UCECLASYMB.CHANNEL>, each symbol with the class of its
//               value: UCECLASYMB.NUMRANGES equal ranges from RANGEMIN to RANGEMAX
//   ucepath     a PATH a selected line along X/Y, labelled with the line, group UCEPATH_<database>
//               (UCEPATH.LINE_COLOR, LINE_THICKNESS)
//   profile     a PROFILE of PROFILE.CHANNEL along X/Y of each selected line, group
//               PROFILE_<database>_<channel> (PROFILE.SCALE, COLOR)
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
        static void RegisterNavigation()
        {
            Add("Ixritra.GX.NewGDB.NewGDB", NewGdb);
            Add("newmap", () => NewMap(Session.Get("NEWMAP", "MAP")));
            Add("ucenewmap", () => NewMap(Session.Get("UCENEWMAP", "MAPNAME")));
            Add("symbols", () => Symbols("SYMB", null));
            Add("uceclasymb", () => Symbols("CLSYMB", Text("UCECLASYMB", "CHANNEL")));
            Add("ucepath", UcePath);
            Add("profile", Profile);
        }

        static int NewGdb()
        {
            string name = Text("CREATE", "NAME");
            Databases.Create(name);
            Session.Print("  NewGDB", name);
            return 0;
        }

        static int NewMap(string file)
        {
            MapDoc doc = Maps.Create((file ?? "").Trim());
            MapView b = doc.AddView("Base");
            b.Paper = new[] { 0, 0, 279.4, 215.9 };
            MapView d = doc.AddView("Data");
            d.Paper = new[] { 20, 20, 200, 195.9 };
            List<double[]> pts = null;
            try { pts = Points(null); } catch (Exception) { }
            if (pts != null && pts.Count > 0)
            {
                double x0 = pts.Min(p => p[0]), y0 = pts.Min(p => p[1]), x1 = pts.Max(p => p[0]), y1 = pts.Max(p => p[1]);
                // one scale in X and Y: the range widened to the view's shape
                double s = Math.Max(Math.Max((x1 - x0) / 180, (y1 - y0) / 175.9), 1e-9), cx = (x0 + x1) / 2, cy = (y0 + y1) / 2;
                d.Window = new[] { cx - 90 * s, cy - 87.95 * s, cx + 90 * s, cy + 87.95 * s };
            }
            doc.Write();
            Session.OpenMap(doc.Path);
            Session.Print("  newmap", Path.GetFileName(doc.Path));
            return 0;
        }

        static string DatabaseName()
        {
            string name = "";
            CSTR.IFileNamePart(CEDB.Current().Data.Path, ref name, 0);
            return name;
        }

        static string Attr(MapRec r, string key, string value)
        {
            if (!string.IsNullOrEmpty(value)) r.Attr.Add(new KeyValuePair<string, string>(key, value.Trim()));
            return value;
        }

        static int Symbols(string cls, string chan)
        {
            string group = "", set = chan == null ? "SYMBOLS" : "UCECLASYMB";
            CSTR.IGenGroupName(cls, chan ?? DatabaseName(), "", ref group);
            List<double[]> pts = Points(chan);
            MapGroup g = NewGroup(View(CurrentMap(), "Data"), group);
            double lo = CVV.ParseReal(Session.Get(set, "RANGEMIN") ?? ""), hi = CVV.ParseReal(Session.Get(set, "RANGEMAX") ?? "");
            double n = CVV.ParseReal(Session.Get(set, "NUMRANGES") ?? "");
            foreach (double[] p in pts)
            {
                MapRec r = Rec(g, "SYMBOL", null, p[0], p[1]);
                Attr(r, "number", Session.Get(set, "SYMBOL"));
                Attr(r, "size", Session.Get(set, "SIZE"));
                Attr(r, "color", Session.Get(set, chan == null ? "LINE_COLOR" : "EDGECOLOR"));
                if (chan != null && !CVV.IsDummy(lo) && !CVV.IsDummy(hi) && !CVV.IsDummy(n) && n >= 1 && hi > lo)
                    Attr(r, "class", ((int)Math.Min(n - 1, Math.Max(0, Math.Floor((p[2] - lo) / (hi - lo) * n)))).ToString());
            }
            Session.Print("  " + (chan == null ? "symbols" : "uceclasymb"), pts.Count + " symbols in group " + group);
            return 0;
        }

        /// <summary>The X/Y (and channel) rows of each selected line of the current database, by line name.</summary>
        static List<KeyValuePair<string, List<double[]>>> LinePoints(string chan)
        {
            return CEDB.Current().Data.Lines.Where(l => l.Selected).ToList()
                .Select(l => new KeyValuePair<string, List<double[]>>(l.Name, Points(chan, l))).ToList();
        }

        static int UcePath()
        {
            string group = "";
            CSTR.IGenGroupName("UCEPATH", DatabaseName(), "", ref group);
            MapGroup g = NewGroup(View(CurrentMap(), "Data"), group);
            foreach (var line in LinePoints(null).Where(l => l.Value.Count > 0))
            {
                MapRec r = Rec(g, "PATH", line.Key, line.Value.SelectMany(p => new[] { p[0], p[1] }).ToArray());
                Attr(r, "color", Session.Get("UCEPATH", "LINE_COLOR"));
                Attr(r, "thick", Session.Get("UCEPATH", "LINE_THICKNESS"));
            }
            Session.Print("  ucepath", "group " + group);
            return 0;
        }

        static int Profile()
        {
            string chan = Text("PROFILE", "CHANNEL"), group = "";
            CSTR.IGenGroupName("PROFILE", DatabaseName(), chan, ref group);
            MapGroup g = NewGroup(View(CurrentMap(), "Data"), group);
            double scale = CVV.ParseReal(Session.Get("PROFILE", "SCALE") ?? "");
            foreach (var line in LinePoints(chan).Where(l => l.Value.Count > 0))
            {
                // the channel drawn as an offset across the path, scale units a view unit
                var pts = new List<double>();
                foreach (double[] p in line.Value)
                    pts.AddRange(new[] { p[0], p[1] + (CVV.IsDummy(scale) || scale == 0 ? p[2] : p[2] / scale) });
                MapRec r = Rec(g, "PROFILE", line.Key, pts.ToArray());
                Attr(r, "color", Session.Get("PROFILE", "COLOR"));
            }
            Session.Print("  profile", chan + " in group " + group);
            return 0;
        }
    }
}
