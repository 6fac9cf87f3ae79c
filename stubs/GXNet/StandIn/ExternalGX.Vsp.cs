// Stand-ins for host GXs that the shortest target path and the VSP export and import start by
// name (not the real GXs), in their plainest form: copy, polymask and sortal on the selected lines
// of the current database; expshp and importarc write and read the stand-in's plain text shape
// files (GXNet/Grid/CSHP.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using GeoEngine.Core.GXNet;
using Ixritra.Desktop.GXNet;

namespace StandIn
{
    public static partial class ExternalGX
    {
        static void RegisterVsp()
        {
            Add("copy", CopyChan);
            Add("polymask", PolyMask);
            Add("sortal", SortAll);
            Add("expshp", ExpShp);
            Add("importarc", ImportArc);
        }

        static GdbSymb Channel(GdbData g, string gx, string name)
        {
            GdbSymb c = g.Find(name, GdbSymb.CHAN);
            if (c == null) Session.Error(gx + ": channel \"" + name + "\" does not exist.");
            return c;
        }

        /// <summary>COPY: channel FROM to channel TO (made like FROM when missing) on the selected lines,
        /// every DECIMATE-th row; FIDSTART and FIDINCR, when given, are the new fids.</summary>
        static int CopyChan()
        {
            GdbData g = CEDB.Current().Data;
            GdbSymb from = Channel(g, "copy", Text("COPY", "FROM"));
            string toName = Text("COPY", "TO");
            GdbSymb to = g.Find(toName, GdbSymb.CHAN);
            if (to == null)
            {
                to = g.Add(toName, GdbSymb.CHAN);
                to.Type = from.Type; to.Width = from.Width; to.Decimals = from.Decimals; to.Array = from.Array; to.Units = from.Units;
            }
            int step = Math.Max(1, (int)Math.Round(Real("COPY", "DECIMATE", 1)));
            foreach (GdbSymb line in g.Lines.Where(l => l.Selected).ToList())
            {
                GdbChanData d = g.Get(line.Handle, from.Handle, false);
                if (d == null) continue;
                var c = new GdbChanData { Start = Real("COPY", "FIDSTART", d.Start), Incr = Real("COPY", "FIDINCR", d.Incr * step), Cols = d.Cols };
                for (int r = 0; r < d.Rows; r += step)
                    for (int k = 0; k < d.Cols; k++)
                        if (from.Type < 0) c.Str.Add(d.Str[r * d.Cols + k]); else c.Num.Add(d.Num[r * d.Cols + k]);
                g.Data[GdbData.Key(line.Handle, to.Handle)] = c;
            }
            g.Dirty = true;
            Session.Print("  copy", from.Name + " -> " + to.Name);
            return 0;
        }

        /// <summary>POLYMASK: dummies channel MASK on the selected lines where the point (INX, INY) is
        /// inside (DUMMY "Inside") or outside (otherwise) the polygons of FILE.</summary>
        static int PolyMask()
        {
            GdbData g = CEDB.Current().Data;
            GdbSymb x = Channel(g, "polymask", Text("POLYMASK", "INX")), y = Channel(g, "polymask", Text("POLYMASK", "INY"));
            GdbSymb mask = Channel(g, "polymask", Text("POLYMASK", "MASK"));
            bool inside = Text("POLYMASK", "DUMMY").Equals("Inside", StringComparison.OrdinalIgnoreCase);
            using (CPLY ply = CPLY.Create())
            {
                ply.LoadTable(Text("POLYMASK", "FILE"));
                foreach (GdbSymb line in g.Lines.Where(l => l.Selected))
                {
                    GdbChanData xs = g.Get(line.Handle, x.Handle, false), ys = g.Get(line.Handle, y.Handle, false), m = g.Get(line.Handle, mask.Handle, false);
                    if (xs == null || ys == null || m == null) continue;
                    for (int r = 0; r < Math.Min(m.Num.Count, Math.Min(xs.Num.Count, ys.Num.Count)); r++)
                        if (!CVV.IsDummy(xs.Num[r]) && !CVV.IsDummy(ys.Num[r]) && ply.Inside(xs.Num[r], ys.Num[r]) == inside) m.Num[r] = CSYS.rDUMMY;
                }
            }
            g.Dirty = true;
            Session.Print("  polymask", mask.Name);
            return 0;
        }

        /// <summary>SORTALL: on the selected lines, the rows of every channel of the line's length ordered
        /// by CHANNEL (ORDER ascending or descending, dummies last); protected channels only when READONLY
        /// is yes.</summary>
        static int SortAll()
        {
            GdbData g = CEDB.Current().Data;
            GdbSymb key = Channel(g, "sortal", Text("SORTALL", "CHANNEL"));
            bool down = Text("SORTALL", "ORDER").StartsWith("d", StringComparison.OrdinalIgnoreCase);
            bool readOnly = Text("SORTALL", "READONLY").StartsWith("y", StringComparison.OrdinalIgnoreCase);
            foreach (GdbSymb line in g.Lines.Where(l => l.Selected))
            {
                GdbChanData k = g.Get(line.Handle, key.Handle, false);
                if (k == null) continue;
                int rows = k.Rows;
                Func<int, double> v = r => key.Type < 0 ? CVV.ParseReal(k.Str[r]) : k.Num[r];
                int[] order = Enumerable.Range(0, rows).OrderBy(r => CVV.IsDummy(v(r)) ? 1 : 0).ThenBy(r => CVV.IsDummy(v(r)) ? 0 : down ? -v(r) : v(r)).ToArray();
                foreach (GdbSymb c in g.Chans.Where(c => readOnly || c.Protect == 0))
                {
                    GdbChanData d = g.Get(line.Handle, c.Handle, false);
                    if (d == null || d.Rows != rows) continue;
                    if (c.Type < 0) d.Str = order.SelectMany(r => d.Str.Skip(r * d.Cols).Take(d.Cols)).ToList();
                    else d.Num = order.SelectMany(r => d.Num.Skip(r * d.Cols).Take(d.Cols)).ToList();
                }
            }
            g.Dirty = true;
            Session.Print("  sortal", key.Name);
            return 0;
        }

        /// <summary>EXPSHP: a point shape file FILE of the current database: an item a row of the selected
        /// lines, at its current X/Y, with the shown channels as fields.</summary>
        static int ExpShp()
        {
            CEDB edb = CEDB.Current();
            GdbData g = edb.Data;
            GdbSymb x = Channel(g, "expshp", g.XYZ[0]), y = Channel(g, "expshp", g.XYZ[1]);
            List<GdbSymb> chans = edb.Shown.Select(n => g.Find(n, GdbSymb.CHAN)).Where(c => c != null).ToList();
            using (CSHP shp = CSHP.Create(Text("EXPSHP", "FILE"), 1))
            {
                int[] fields = chans.Select(c => c.Type < 0 ? shp.iAddStringField(c.Name, c.Width) : shp.iAddRealField(c.Name, c.Decimals)).ToArray();
                foreach (GdbSymb line in g.Lines.Where(l => l.Selected))
                {
                    GdbChanData xs = g.Get(line.Handle, x.Handle, false), ys = g.Get(line.Handle, y.Handle, false);
                    if (xs == null || ys == null) continue;
                    for (int r = 0; r < Math.Min(xs.Rows, ys.Rows); r++)
                    {
                        for (int i = 0; i < chans.Count; i++)
                        {
                            GdbChanData d = g.Get(line.Handle, chans[i].Handle, false);
                            bool has = d != null && r < d.Rows;
                            if (chans[i].Type < 0) shp.SetString(fields[i], has ? d.Str[r * d.Cols] : "");
                            else shp.SetReal(fields[i], has ? d.Num[r * d.Cols] : CSYS.rDUMMY);
                        }
                        shp.SetPoint(xs.Num[r], ys.Num[r]);
                        shp.WriteItem();
                    }
                }
            }
            Session.Print("  expshp", Text("EXPSHP", "FILE"));
            return 0;
        }

        /// <summary>IMPORTARC: the shape file FILES into database DB (when DBOUT is 1): line L0 with a
        /// channel a field and X/Y (the fields X and Y, else the first point of each shape) as current
        /// X/Y; and into map MAP (when MAPOUT is 1): each shape in group of the file's name of view Data.</summary>
        static int ImportArc()
        {
            string file = Text("IMPORTARC", "FILES").Split(';')[0].Trim();
            List<KeyValuePair<string, bool>> fields;
            List<string[]> items;
            List<double[]> shapes;
            string prj;
            CSHP.Read(file, out fields, out items, out shapes, out prj);
            if (Text("IMPORTARC", "DBOUT") == "1")
            {
                GdbData g = Databases.Create(Text("IMPORTARC", "DB"));
                GdbSymb line = g.Add("L0", GdbSymb.LINE);
                var columns = fields.Select(f => f.Key).ToList();
                foreach (string xy in new[] { "X", "Y" })
                    if (!columns.Contains(xy, StringComparer.OrdinalIgnoreCase)) { columns.Add(xy); fields.Add(new KeyValuePair<string, bool>(xy, false)); }
                for (int i = 0; i < fields.Count; i++)
                {
                    GdbSymb c = g.Add(fields[i].Key, GdbSymb.CHAN);
                    var d = g.Get(line.Handle, c.Handle, true);
                    for (int r = 0; r < items.Count; r++)
                    {
                        string v = i < items[r].Length ? items[r][i] : c.Name.Equals("X", StringComparison.OrdinalIgnoreCase) ? Point(shapes, r, 0) : Point(shapes, r, 1);
                        if (fields[i].Value) d.Str.Add(v == "*" ? "" : v);
                        else d.Num.Add(CVV.ParseReal(v));
                    }
                    if (fields[i].Value) { c.Type = -Math.Max(1, d.Str.Select(v => v.Length).DefaultIfEmpty(1).Max()); c.Width = -c.Type; }
                    if (prj != "" && (c.Name.Equals("X", StringComparison.OrdinalIgnoreCase) || c.Name.Equals("Y", StringComparison.OrdinalIgnoreCase))) c.Reg["IPJ"] = "m,1," + prj;
                }
                g.XYZ[0] = g.Find("X", GdbSymb.CHAN).Name;
                g.XYZ[1] = g.Find("Y", GdbSymb.CHAN).Name;
                g.Write();
            }
            if (Text("IMPORTARC", "MAPOUT") == "1")
            {
                MapDoc map = Maps.Create(Text("IMPORTARC", "MAP"));
                MapGroup group = map.AddView("Data").Add(System.IO.Path.GetFileNameWithoutExtension(file));
                foreach (double[] p in shapes)
                {
                    var rec = new MapRec { Kind = p.Length > 2 ? "POLYGON" : "SYMBOL" };
                    rec.Pts.AddRange(p);
                    group.Recs.Add(rec);
                }
                map.Write();
            }
            Session.Print("  importarc", file);
            return 0;
        }

        static string Point(List<double[]> shapes, int item, int k)
        {
            return item < shapes.Count && shapes[item].Length > k ? shapes[item][k].ToString("R", System.Globalization.CultureInfo.InvariantCulture) : "*";
        }
    }
}
