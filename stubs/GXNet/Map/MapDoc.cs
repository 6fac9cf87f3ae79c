// Stand-in for the host's map documents (not the real host format): nothing is rendered. A map
// file (.map) is plain text listing its views, their groups and what was drawn in each group, so
// a test (or a person) can read and write one. One record a line; '#' starts a comment line.
// Tokens are blank-separated: "text" (double quotes; \" \\ \n inside), x,y (a point in view
// units; '*' for an unknown coordinate), key=value (an attribute; the value may be quoted).
//
//   VIEW <name> [paper=x0,y0,x1,y1] [window=x0,y0,x1,y1] [clip=x0,y0,x1,y1] [ipj="units,factor,esri"]
//       a view: paper is where it sits on the page (mm), window the view units shown there
//       (view units per mm = window width / paper width), clip the window set by SetWindow
//   GROUP <name> [hidden=1] [clip=N] [freeze=S] [transparency=T]      a group of the view above
//   LINE x1,y1 x2,y2 color=C thick=T [style=N]
//   POLYLINE x,y x,y ... color=C thick=T [style=N]          an open line
//   POLYGON x,y x,y ... color=C thick=T [fill=C] [pattern=N patsize=S patthick=T]  a closed area
//   RECT x0,y0 x1,y1 ...          ELLIPSE x,y r=R ratio=A angle=D ...   (attributes as POLYGON)
//   SYMBOL x,y number=N size=S color=C [fill=C] [angle=D]
//   TEXT "text" x,y size=S color=C ref=N [angle=D] [font=F] [weight=W]
//   PATH "label" x,y x,y ... color=C thick=T       a line path (CMVU.PathPlotEx)
//   PROFILE x,y x,y ... color=C thick=T            a profile drawn along a line (CMVU.ProfilePlot)
//   AGG "grid" x0,y0 x1,y1 method=N [table=T]      a grid image (its place once relocated)
//   COLORBAR x0,y0 x1,y1 zones=v1;v2;...           a colour bar of an ITR's zone values
// Colours are written R<r>G<g>B<b>. A group's extent is the box of its points (ellipses with
// their radius). Names of views compare without case and without a leading '*'.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace StandIn
{
    public class MapRec
    {
        public string Kind, Text;
        public List<double> Pts = new List<double>();
        public List<KeyValuePair<string, string>> Attr = new List<KeyValuePair<string, string>>();

        public string Get(string key) { return Attr.Where(a => a.Key == key).Select(a => a.Value).FirstOrDefault(); }
    }

    public class MapGroup
    {
        public int Id;
        public string Name;
        public bool Marked;
        public List<KeyValuePair<string, string>> Attr = new List<KeyValuePair<string, string>>();
        public readonly List<MapRec> Recs = new List<MapRec>();

        public void Set(string key, string value)
        {
            Attr.RemoveAll(a => a.Key == key);
            if (value != null) Attr.Add(new KeyValuePair<string, string>(key, value));
        }

        /// <summary>The box of the group's points (x0,y0,x1,y1), or null when it has none.</summary>
        public double[] Extent()
        {
            double[] e = null;
            foreach (MapRec r in Recs)
            {
                double rad = r.Kind == "ELLIPSE" ? MapDoc.Num(r.Get("r"), 0) : 0;
                for (int i = 0; i + 1 < r.Pts.Count; i += 2)
                {
                    double x = r.Pts[i], y = r.Pts[i + 1];
                    if (double.IsNaN(x) || double.IsNaN(y)) continue;
                    if (e == null) e = new[] { x - rad, y - rad, x + rad, y + rad };
                    else e = new[] { Math.Min(e[0], x - rad), Math.Min(e[1], y - rad), Math.Max(e[2], x + rad), Math.Max(e[3], y + rad) };
                }
            }
            return e;
        }
    }

    public class MapView
    {
        public string Name;
        public double[] Paper = { 0, 0, 1, 1 }, Window, Clip;
        public string Ipj;
        public readonly List<MapGroup> Groups = new List<MapGroup>();
        int nextId;

        /// <summary>View units per mm on the page.</summary>
        public double Scale { get { return Window == null || Paper[2] == Paper[0] ? 1 : (Window[2] - Window[0]) / (Paper[2] - Paper[0]); } }

        public double ToMMX(double x) { return Paper[0] + (x - (Window == null ? Paper[0] : Window[0])) / Scale; }
        public double ToMMY(double y) { return Paper[1] + (y - (Window == null ? Paper[1] : Window[1])) / Scale; }
        public double FromMMX(double x) { return (Window == null ? Paper[0] : Window[0]) + (x - Paper[0]) * Scale; }
        public double FromMMY(double y) { return (Window == null ? Paper[1] : Window[1]) + (y - Paper[1]) * Scale; }

        public MapGroup Find(string name)
        {
            return Groups.FirstOrDefault(g => string.Equals(g.Name, (name ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public MapGroup Add(string name)
        {
            var g = new MapGroup { Id = nextId++, Name = (name ?? "").Trim() };
            Groups.Add(g);
            return g;
        }

        /// <summary>The box of everything drawn in the view, or null.</summary>
        public double[] Drawn()
        {
            double[] e = null;
            foreach (double[] g in Groups.Select(g => g.Extent()).Where(g => g != null))
                e = e == null ? g : new[] { Math.Min(e[0], g[0]), Math.Min(e[1], g[1]), Math.Max(e[2], g[2]), Math.Max(e[3], g[3]) };
            return e;
        }
    }

    /// <summary>A map document: its views in order. One in-memory copy a file (see Maps).</summary>
    public class MapDoc
    {
        public string Path;
        public readonly List<MapView> Views = new List<MapView>();
        public bool Dirty;
        internal DateTime Stamp;

        public static string ViewKey(string name) { return (name ?? "").Trim().TrimStart('*'); }

        public MapView FindView(string name)
        {
            return Views.FirstOrDefault(v => string.Equals(v.Name, ViewKey(name), StringComparison.OrdinalIgnoreCase));
        }

        public MapView AddView(string name)
        {
            var v = new MapView { Name = ViewKey(name) };
            Views.Add(v);
            Dirty = true;
            return v;
        }

        // ---- reading ----

        public static MapDoc Read(string path)
        {
            var doc = new MapDoc { Path = path };
            MapView view = null;
            MapGroup group = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                List<KeyValuePair<string, bool>> t = TextFormat.Split(line);
                string kind = t[0].Key.ToUpperInvariant();
                if (kind == "VIEW")
                {
                    view = doc.AddView(t.Count > 1 ? t[1].Key : "");
                    group = null;
                    foreach (var a in Attrs(t, 2))
                    {
                        if (a.Key == "ipj") view.Ipj = a.Value;
                        else if (a.Key == "paper") view.Paper = Box(a.Value) ?? view.Paper;
                        else if (a.Key == "window") view.Window = Box(a.Value);
                        else if (a.Key == "clip") view.Clip = Box(a.Value);
                    }
                    continue;
                }
                if (view == null) view = doc.AddView("Data");
                if (kind == "GROUP")
                {
                    group = view.Add(t.Count > 1 ? t[1].Key : "");
                    group.Attr.AddRange(Attrs(t, 2));
                    continue;
                }
                if (group == null) group = view.Add("");
                var r = new MapRec { Kind = kind };
                foreach (var tok in t.Skip(1))
                {
                    int eq = tok.Key.IndexOf('=');
                    if (tok.Value) r.Text = tok.Key;
                    else if (eq > 0) r.Attr.Add(new KeyValuePair<string, string>(tok.Key.Substring(0, eq), tok.Key.Substring(eq + 1)));
                    else
                    {
                        string[] p = tok.Key.Split(',');
                        r.Pts.Add(Num(p[0], double.NaN));
                        r.Pts.Add(Num(p.Length > 1 ? p[1] : "*", double.NaN));
                    }
                }
                group.Recs.Add(r);
            }
            doc.Dirty = false;
            doc.Stamp = File.GetLastWriteTimeUtc(path);
            return doc;
        }

        static IEnumerable<KeyValuePair<string, string>> Attrs(List<KeyValuePair<string, bool>> t, int from)
        {
            foreach (var tok in t.Skip(from))
            {
                int eq = tok.Key.IndexOf('=');
                if (eq > 0) yield return new KeyValuePair<string, string>(tok.Key.Substring(0, eq).ToLowerInvariant(), tok.Key.Substring(eq + 1));
                else if (tok.Key == "hidden") yield return new KeyValuePair<string, string>("hidden", "1");
            }
        }

        static double[] Box(string s)
        {
            double[] b = (s ?? "").Split(',').Select(p => Num(p, double.NaN)).ToArray();
            return b.Length == 4 && !b.Any(double.IsNaN) ? b : null;
        }

        public static double Num(string s, double dflt)
        {
            double v;
            return s != null && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : dflt;
        }

        // ---- writing ----

        public void Write()
        {
            var sb = new StringBuilder("# map (host stand-in, plain text; see stubs/README.md)\n");
            foreach (MapView v in Views)
            {
                sb.Append("VIEW ").Append(Quote(v.Name)).Append(" paper=").Append(Join(v.Paper));
                if (v.Window != null) sb.Append(" window=").Append(Join(v.Window));
                if (v.Clip != null) sb.Append(" clip=").Append(Join(v.Clip));
                if (v.Ipj != null) sb.Append(" ipj=").Append(Quote(v.Ipj, true));
                sb.Append('\n');
                foreach (MapGroup g in v.Groups)
                {
                    sb.Append("GROUP ").Append(Quote(g.Name));
                    foreach (var a in g.Attr) sb.Append(' ').Append(a.Key).Append('=').Append(Quote(a.Value));
                    sb.Append('\n');
                    foreach (MapRec r in g.Recs)
                    {
                        sb.Append(r.Kind);
                        if (r.Text != null) sb.Append(' ').Append(Quote(r.Text, true));
                        for (int i = 0; i + 1 < r.Pts.Count; i += 2) sb.Append(' ').Append(F(r.Pts[i])).Append(',').Append(F(r.Pts[i + 1]));
                        foreach (var a in r.Attr) sb.Append(' ').Append(a.Key).Append('=').Append(Quote(a.Value));
                        sb.Append('\n');
                    }
                }
            }
            string dir = System.IO.Path.GetDirectoryName(Path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(Path, sb.ToString());
            Stamp = File.GetLastWriteTimeUtc(Path);
            Dirty = false;
        }

        public static string F(double v)
        {
            return double.IsNaN(v) || v == -1e32 ? "*" : v.ToString("R", CultureInfo.InvariantCulture);
        }

        static string Join(double[] b) { return string.Join(",", b.Select(F)); }

        static string Quote(string s, bool always = false) { return TextFormat.Quote(s, always); }
    }

    /// <summary>The maps the host has open: one MapDoc a file, read again when the file changed on disk.</summary>
    public static class Maps
    {
        static readonly Dictionary<string, MapDoc> open = new Dictionary<string, MapDoc>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The full path of a map file; a name that is empty or a folder is an error.</summary>
        public static string FullPath(string file)
        {
            string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(Session.ProjectDir, (file ?? "").Trim()));
            if (string.IsNullOrWhiteSpace(file) || Directory.Exists(path)) Session.Error("\"" + file + "\" is not a map file name.");
            return path;
        }

        /// <summary>The map of a file: read on first use; an empty map when the file is not there.</summary>
        public static MapDoc Open(string file)
        {
            string path = FullPath(file);
            MapDoc doc;
            bool onDisk = File.Exists(path);
            if (open.TryGetValue(path, out doc) && (doc.Dirty || onDisk && File.GetLastWriteTimeUtc(path) == doc.Stamp))
                return doc;
            doc = onDisk ? MapDoc.Read(path) : new MapDoc { Path = path, Dirty = true };
            open[path] = doc;
            return doc;
        }

        /// <summary>A new empty map in a file, written at once.</summary>
        public static MapDoc Create(string file)
        {
            var doc = new MapDoc { Path = FullPath(file) };
            doc.Write();
            open[doc.Path] = doc;
            return doc;
        }

        /// <summary>Writes every map with drawing not yet on disk.</summary>
        public static void Flush()
        {
            foreach (MapDoc doc in open.Values)
                if (doc.Dirty) doc.Write();
        }

        /// <summary>Forgets the open maps and the map editor (a new host session).</summary>
        public static void Reset()
        {
            open.Clear();
            Ixritra.Desktop.GXNet.CEMAP.ResetEditor();
        }
    }
}
