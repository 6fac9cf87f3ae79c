// Stand-ins for host GXs that the shortest target path and the VSP export and import start by
// name (not the real GXs): copy, polymask and sortal on the selected lines of the current
// database, in their plainest form.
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
        }

        static string VspSetting(string group, string name) { return (Session.Get(group, name) ?? "").Trim(); }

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
            GdbSymb from = Channel(g, "copy", VspSetting("COPY", "FROM"));
            string toName = VspSetting("COPY", "TO");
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
            GdbSymb x = Channel(g, "polymask", VspSetting("POLYMASK", "INX")), y = Channel(g, "polymask", VspSetting("POLYMASK", "INY"));
            GdbSymb mask = Channel(g, "polymask", VspSetting("POLYMASK", "MASK"));
            bool inside = VspSetting("POLYMASK", "DUMMY").Equals("Inside", StringComparison.OrdinalIgnoreCase);
            using (CPLY ply = CPLY.Create())
            {
                ply.LoadTable(VspSetting("POLYMASK", "FILE"));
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
            GdbSymb key = Channel(g, "sortal", VspSetting("SORTALL", "CHANNEL"));
            bool down = VspSetting("SORTALL", "ORDER").StartsWith("d", StringComparison.OrdinalIgnoreCase);
            bool readOnly = VspSetting("SORTALL", "READONLY").StartsWith("y", StringComparison.OrdinalIgnoreCase);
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
    }
}
