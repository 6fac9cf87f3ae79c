// Stand-in for the host's shape file writer (not the real host API, and not the binary shape file
// format): a shape file is here three plain text files of one base name, which the stand-ins of
// the host GXs expshp (writes) and importarc (reads) share:
//   name.shp   "SHAPES <type>" (1 points, 5 polygons), then one line an item: "POINT x y" or
//              "POLYGON x y x y ..."
//   name.shx   one line an item: its number and the line of its shape in name.shp
//   name.dbf   "FIELDS name:type ..." (real or string), then one line an item: its values,
//              tab-separated ('*' a dummy)
//   name.prj   the projection's description, when it has one
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using GeoEngine.Core.GXNet;

namespace Ixritra.Desktop.GXNet
{
    public partial class CSHP : IDisposable
    {
        string file, ipjName = "", u1 = "", u2 = "";
        int type;
        readonly List<string> fields = new List<string>();
        string[] values = new string[0];
        string shape = "";
        readonly List<string> shapes = new List<string>(), rows = new List<string>();

        public static CSHP Create(string file, int type) { return new CSHP { file = CIMG.Full(file), type = type }; }

        public void SetIPJ(CIPJ ipj) { GridIpj.Take(ipj, ref ipjName, ref u1, ref u2); }

        public int iAddRealField(string name, int decimals) { return AddField(name + ":real"); }

        public int iAddStringField(string name, int width) { return AddField(name + ":string"); }

        int AddField(string f)
        {
            fields.Add(f);
            Array.Resize(ref values, fields.Count);
            return fields.Count - 1;
        }

        public void SetReal(int field, double v) { values[field] = CVV.IsDummy(v) ? "*" : v.ToString("R", CultureInfo.InvariantCulture); }

        public void SetString(int field, string s) { values[field] = (s ?? "").Replace('\t', ' '); }

        /// <summary>The polygon of the next item (the last argument is not used).</summary>
        public void SetPolygon(CVV x, CVV y, int mode)
        {
            var sb = new StringBuilder("POLYGON");
            for (int i = 0; i < Math.Min(x.iLength(), y.iLength()); i++)
                sb.Append(' ').Append(Num(x.rGetReal(i))).Append(' ').Append(Num(y.rGetReal(i)));
            shape = sb.ToString();
        }

        /// <summary>The point of the next item.</summary>
        internal void SetPoint(double x, double y) { shape = "POINT " + Num(x) + " " + Num(y); }

        static string Num(double v) { return v.ToString("R", CultureInfo.InvariantCulture); }

        public void WriteItem()
        {
            rows.Add(string.Join("\t", values.Select(v => v ?? "*")));
            shapes.Add(shape);
            values = new string[fields.Count];
            shape = "";
        }

        public void Dispose()
        {
            if (file == null) return;
            File.WriteAllText(Path.ChangeExtension(file, "shp"), "SHAPES " + type + "\n" + string.Concat(shapes.Select(s => s + "\n")));
            File.WriteAllText(Path.ChangeExtension(file, "shx"), string.Concat(shapes.Select((s, i) => i + " " + (i + 2) + "\n")));
            File.WriteAllText(Path.ChangeExtension(file, "dbf"), "FIELDS " + string.Join(" ", fields) + "\n" + string.Concat(rows.Select(r => r + "\n")));
            if (ipjName != "") File.WriteAllText(Path.ChangeExtension(file, "prj"), ipjName);
            file = null;
        }

        /// <summary>Reads a shape file: its fields (name, is a string), the values of each item, the
        /// points of each item's shape (x, y, x, y ...) and the projection's description ("" none).</summary>
        internal static void Read(string file, out List<KeyValuePair<string, bool>> fieldList, out List<string[]> items, out List<double[]> points, out string prj)
        {
            string path = CIMG.Full(file);
            string[] dbf = File.ReadAllLines(Path.ChangeExtension(path, "dbf")), shp = File.ReadAllLines(Path.ChangeExtension(path, "shp"));
            if (dbf.Length == 0 || !dbf[0].StartsWith("FIELDS") || shp.Length == 0 || !shp[0].StartsWith("SHAPES"))
                StandIn.Session.Error("\"" + file + "\" is not a shape file.");
            var fl = dbf[0].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(1)
                .Select(f => new KeyValuePair<string, bool>(f.Substring(0, f.LastIndexOf(':')), f.EndsWith(":string"))).ToList();
            fieldList = fl;
            items = dbf.Skip(1).Select(l => l.Split('\t')).ToList();
            points = shp.Skip(1).Select(l => l.Split(' ').Skip(1).Select(t => CVV.ParseReal(t)).ToArray()).ToList();
            string prjPath = Path.ChangeExtension(path, "prj");
            prj = File.Exists(prjPath) ? File.ReadAllText(prjPath).Trim() : "";
        }
    }
}
