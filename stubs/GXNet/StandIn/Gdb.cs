// Stand-in for the host's database file (not the real format): a .gdb here is a plain text file
// that a person can write by hand. It is read when a database is first opened or loaded, and
// written back when edits are committed, when the editor unlocks it, and when the host run ends.
//
// The format, one statement a line; '#' starts a comment line; names and values with blanks,
// or empty, go in double quotes:
//
//   XYZ X Y Z                   current X, Y and Z channels ('-' for none)
//   CHANNEL <name> <type> [decimals=N] [width=N] [units=U] [array=N] [protect=0|1] [class=C]
//           [label=L] [format=N]
//       <type>: byte ushort short long float double (or the database type codes 0..9),
//       string:N (a string of N characters)
//   LINE <name> [selected=0|1] [class=C] [date=D] [flight=N]   a line (category 100)
//   GROUP <name> [selected=0|1] [class=C] [assoc=a,b,c]        a group of rows (a target list, ...)
//   REG <name>=<value>           a setting of the symbol above (of the database before any symbol)
//   DATA <fidstart> <fidincr>    a block of data of the line or group above: next a line naming
//       the channels (an array channel as Name[0] Name[1] ...), then one row a fid, the values
//       separated by blanks, '*' for a dummy. The block ends at an empty line or a statement.
//
// A line holds channels of different fid ranges in separate DATA blocks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace StandIn
{
    /// <summary>A symbol of a database: a line, a group or a channel.</summary>
    public class GdbSymb
    {
        public const int LINE = 1, CHAN = 2;
        public int Handle;
        public string Name;
        public int Kind;
        // a channel
        public int Type = 5, Width = 10, Decimals = 2, Array = 1, Protect, Format;
        public string Units = "", Class = "", Label = "";
        // a line or group
        public int Category = 100;
        public bool Selected = true;
        public double Date = GeoEngine.Core.GXNet.CSYS.rDUMMY;
        public int Flight;
        public List<string> Assoc = new List<string>();
        public Dictionary<string, string> Reg = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public int Lock = -1;

        public bool IsLine { get { return Kind == LINE; } }
        public bool IsChan { get { return Kind == CHAN; } }
        public bool IsGroup { get { return Kind == LINE && Category != 100; } }
    }

    /// <summary>The data of one channel on one line: rows of Cols values (strings for a string channel).</summary>
    public class GdbChanData
    {
        public double Start, Incr = 1;
        public List<double> Num = new List<double>();
        public List<string> Str = new List<string>();
        public int Cols = 1;
        public int Rows { get { return (Str.Count > 0 ? Str.Count : Num.Count) / Math.Max(1, Cols); } }
    }

    public class GdbData
    {
        public string Path;
        public readonly List<GdbSymb> Symbs = new List<GdbSymb>();
        public readonly Dictionary<long, GdbChanData> Data = new Dictionary<long, GdbChanData>();
        public readonly Dictionary<string, string> Reg = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly List<string> Comments = new List<string>();
        public string[] XYZ = { "", "", "" };
        public bool Dirty;

        public static long Key(int line, int chan) { return ((long)line << 32) | (uint)chan; }

        public GdbSymb Symb(int handle)
        {
            return handle >= 1 && handle <= Symbs.Count ? Symbs[handle - 1] : null;
        }

        public GdbSymb Find(string name, int kind)
        {
            if (name == null) return null;
            name = name.Trim();
            return Symbs.FirstOrDefault(s => s != null && (kind == 0 || s.Kind == kind) && string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerable<GdbSymb> Lines { get { return Symbs.Where(s => s != null && s.IsLine); } }
        public IEnumerable<GdbSymb> Chans { get { return Symbs.Where(s => s != null && s.IsChan); } }

        public GdbSymb Add(string name, int kind)
        {
            var s = new GdbSymb { Name = name.Trim(), Kind = kind, Handle = Symbs.Count + 1 };
            Symbs.Add(s);
            Dirty = true;
            return s;
        }

        public void Remove(GdbSymb s)
        {
            foreach (long k in Data.Keys.Where(k => (int)(k >> 32) == s.Handle || (int)(k & 0xffffffff) == s.Handle).ToList())
                Data.Remove(k);
            Symbs[s.Handle - 1] = null;
            Dirty = true;
        }

        public GdbChanData Get(int line, int chan, bool create)
        {
            GdbChanData d;
            if (!Data.TryGetValue(Key(line, chan), out d) && create)
            {
                GdbSymb c = Symb(chan);
                Data[Key(line, chan)] = d = new GdbChanData { Cols = c != null ? Math.Max(1, c.Array) : 1 };
            }
            return d;
        }

        // ---- reading ----

        public static GdbData Read(string path)
        {
            var db = new GdbData { Path = path };
            GdbSymb current = null;
            string[] lines = File.ReadAllLines(path);
            for (int n = 0; n < lines.Length; n++)
            {
                List<string> t = Tokens(lines[n], out bool firstQuoted);
                if (t.Count == 0 || (!firstQuoted && t[0].StartsWith("#"))) continue;
                string kw = t[0].ToUpperInvariant();
                try
                {
                    switch (kw)
                    {
                        case "XYZ":
                            for (int i = 0; i < 3 && i + 1 < t.Count; i++) db.XYZ[i] = t[i + 1] == "-" ? "" : t[i + 1];
                            break;
                        case "CHANNEL":
                            current = db.Add(t[1], GdbSymb.CHAN);
                            current.Type = ParseType(t[2]);
                            current.Width = current.Type < 0 ? -current.Type : 10;
                            current.Decimals = current.Type == 4 || current.Type == 5 ? 2 : 0;
                            foreach (var kv in Attributes(t, 3))
                                SetChanAttr(current, kv.Key, kv.Value);
                            break;
                        case "LINE":
                        case "GROUP":
                            current = db.Add(t[1], GdbSymb.LINE);
                            current.Category = kw == "LINE" ? 100 : 200;
                            foreach (var kv in Attributes(t, 2))
                                SetLineAttr(current, kv.Key, kv.Value);
                            break;
                        case "REG":
                            int eq = t[1].IndexOf('=');
                            string key = eq < 0 ? t[1] : t[1].Substring(0, eq);
                            string val = eq < 0 ? (t.Count > 2 ? t[2] : "") : t[1].Substring(eq + 1);
                            if (eq >= 0 && val.Length == 0 && t.Count > 2) val = t[2];
                            (current != null ? current.Reg : db.Reg)[key] = val;
                            break;
                        case "DATA":
                            if (current == null || !current.IsLine) throw new FormatException("DATA outside a line");
                            n = ReadBlock(db, current, lines, n, Num(t[1]), Num(t[2]));
                            break;
                        default:
                            throw new FormatException("unknown statement " + t[0]);
                    }
                }
                catch (Exception e) when (!(e is FormatException && e.Message.StartsWith(path)))
                {
                    throw new FormatException(path + ":" + (n + 1) + ": " + e.Message);
                }
            }
            db.Dirty = false;
            return db;
        }

        static int ReadBlock(GdbData db, GdbSymb line, string[] lines, int n, double start, double incr)
        {
            n++;
            List<string> header = Tokens(lines[n], out bool _);
            var cols = new List<Tuple<GdbSymb, int>>();
            foreach (string h in header)
            {
                string name = h; int idx = 0;
                int br = h.IndexOf('[');
                if (br > 0 && h.EndsWith("]")) { name = h.Substring(0, br); idx = int.Parse(h.Substring(br + 1, h.Length - br - 2), CultureInfo.InvariantCulture); }
                GdbSymb c = db.Find(name, GdbSymb.CHAN);
                if (c == null) throw new FormatException("no CHANNEL " + name);
                cols.Add(Tuple.Create(c, idx));
                GdbChanData d = db.Get(line.Handle, c.Handle, true);
                d.Start = start; d.Incr = incr; d.Num.Clear(); d.Str.Clear();
            }
            int row = 0;
            while (n + 1 < lines.Length)
            {
                List<string> t = Tokens(lines[n + 1], out bool firstQuoted);
                if (t.Count == 0 || (!firstQuoted && IsStatement(t[0]))) break;
                n++;
                if (!firstQuoted && t[0].StartsWith("#")) continue;
                if (t.Count != cols.Count) throw new FormatException("row " + (row + 1) + " has " + t.Count + " values for " + cols.Count + " channels");
                for (int i = 0; i < cols.Count; i++)
                {
                    GdbSymb c = cols[i].Item1;
                    GdbChanData d = db.Get(line.Handle, c.Handle, false);
                    if (c.Type < 0) d.Str.Add(t[i] == "*" ? "" : t[i]);
                    else
                    {
                        int at = row * d.Cols + cols[i].Item2;
                        while (d.Num.Count <= at) d.Num.Add(GeoEngine.Core.GXNet.CSYS.rDUMMY);
                        d.Num[at] = t[i] == "*" ? GeoEngine.Core.GXNet.CSYS.rDUMMY : Num(t[i]);
                    }
                }
                row++;
            }
            return n;
        }

        static bool IsStatement(string t)
        {
            switch (t.ToUpperInvariant())
            {
                case "XYZ": case "CHANNEL": case "LINE": case "GROUP": case "REG": case "DATA": return true;
                default: return false;
            }
        }

        static readonly string[] TypeNames = { "byte", "ushort", "short", "long", "float", "double", "uchar", "ulong", "long64", "ulong64" };

        public static int ParseType(string s)
        {
            s = s.ToLowerInvariant();
            if (s.StartsWith("string:")) return -int.Parse(s.Substring(7), CultureInfo.InvariantCulture);
            int i = Array.IndexOf(TypeNames, s);
            if (i >= 0) return i;
            if (s == "int") return 3;
            if (s == "real") return 5;
            return int.Parse(s, CultureInfo.InvariantCulture);
        }

        public static string TypeName(int type)
        {
            return type < 0 ? "string:" + (-type) : type < TypeNames.Length ? TypeNames[type] : type.ToString(CultureInfo.InvariantCulture);
        }

        static void SetChanAttr(GdbSymb c, string k, string v)
        {
            switch (k.ToLowerInvariant())
            {
                case "decimals": c.Decimals = (int)Num(v); break;
                case "width": c.Width = (int)Num(v); break;
                case "units": c.Units = v; break;
                case "array": c.Array = Math.Max(1, (int)Num(v)); break;
                case "protect": c.Protect = (int)Num(v); break;
                case "class": c.Class = v; break;
                case "label": c.Label = v; break;
                case "format": c.Format = (int)Num(v); break;
                default: throw new FormatException("unknown channel attribute " + k);
            }
        }

        static void SetLineAttr(GdbSymb l, string k, string v)
        {
            switch (k.ToLowerInvariant())
            {
                case "selected": l.Selected = Num(v) != 0; break;
                case "class": l.Class = v; break;
                case "date": l.Date = Num(v); break;
                case "flight": l.Flight = (int)Num(v); break;
                case "assoc": l.Assoc = v.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).ToList(); break;
                default: throw new FormatException("unknown line attribute " + k);
            }
        }

        static IEnumerable<KeyValuePair<string, string>> Attributes(List<string> t, int from)
        {
            for (int i = from; i < t.Count; i++)
            {
                int eq = t[i].IndexOf('=');
                if (eq < 0) throw new FormatException("expected name=value: " + t[i]);
                string v = t[i].Substring(eq + 1);
                yield return new KeyValuePair<string, string>(t[i].Substring(0, eq), v);
            }
        }

        static double Num(string s) { return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture); }

        /// <summary>The tokens of a line (TextFormat.Split) and whether the first was quoted.</summary>
        static List<string> Tokens(string line, out bool firstQuoted)
        {
            List<KeyValuePair<string, bool>> t = TextFormat.Split(line);
            firstQuoted = t.Count > 0 && t[0].Value;
            return t.Select(k => k.Key).ToList();
        }

        // ---- writing ----

        static string Quote(string s) { return TextFormat.Quote(s); }

        static string Attr(string k, string v) { return " " + k + "=" + Quote(v); }

        static string Value(double v)
        {
            return GeoEngine.Core.GXNet.CVV.IsDummy(v) ? "*" : v.ToString("R", CultureInfo.InvariantCulture);
        }

        public void Write()
        {
            var sb = new StringBuilder();
            sb.Append("# gxhost database (text format: stubs/README.md)\n");
            sb.Append("XYZ ").Append(string.Join(" ", XYZ.Select(x => string.IsNullOrEmpty(x) ? "-" : Quote(x)))).Append('\n');
            foreach (var kv in Reg) sb.Append("REG ").Append(Quote(kv.Key + "=" + kv.Value)).Append('\n');
            foreach (GdbSymb c in Chans)
            {
                sb.Append("CHANNEL ").Append(Quote(c.Name)).Append(' ').Append(TypeName(c.Type))
                  .Append(Attr("decimals", c.Decimals.ToString(CultureInfo.InvariantCulture)))
                  .Append(Attr("width", c.Width.ToString(CultureInfo.InvariantCulture)));
                if (c.Units != "") sb.Append(Attr("units", c.Units));
                if (c.Array > 1) sb.Append(Attr("array", c.Array.ToString(CultureInfo.InvariantCulture)));
                if (c.Protect != 0) sb.Append(Attr("protect", c.Protect.ToString(CultureInfo.InvariantCulture)));
                if (c.Class != "") sb.Append(Attr("class", c.Class));
                if (c.Label != "") sb.Append(Attr("label", c.Label));
                if (c.Format != 0) sb.Append(Attr("format", c.Format.ToString(CultureInfo.InvariantCulture)));
                sb.Append('\n');
                WriteReg(sb, c);
            }
            foreach (GdbSymb l in Lines)
            {
                sb.Append('\n').Append(l.IsGroup ? "GROUP " : "LINE ").Append(Quote(l.Name))
                  .Append(Attr("selected", l.Selected ? "1" : "0"));
                if (l.Class != "") sb.Append(Attr("class", l.Class));
                if (!l.IsGroup && l.Date != GeoEngine.Core.GXNet.CSYS.rDUMMY) sb.Append(Attr("date", Value(l.Date)));
                if (!l.IsGroup && l.Flight != 0) sb.Append(Attr("flight", l.Flight.ToString(CultureInfo.InvariantCulture)));
                if (l.Assoc.Count > 0) sb.Append(Attr("assoc", string.Join(",", l.Assoc)));
                sb.Append('\n');
                WriteReg(sb, l);
                var blocks = Chans.Select(c => Tuple.Create(c, Get(l.Handle, c.Handle, false)))
                    .Where(t => t.Item2 != null)
                    .GroupBy(t => Tuple.Create(t.Item2.Start, t.Item2.Incr, t.Item2.Rows));
                foreach (var block in blocks)
                {
                    sb.Append("DATA ").Append(Value(block.Key.Item1)).Append(' ').Append(Value(block.Key.Item2)).Append('\n');
                    var head = new List<string>();
                    foreach (var t in block)
                    {
                        if (t.Item2.Cols > 1) for (int k = 0; k < t.Item2.Cols; k++) head.Add(Quote(t.Item1.Name) + "[" + k + "]");
                        else head.Add(Quote(t.Item1.Name));
                    }
                    sb.Append(string.Join(" ", head)).Append('\n');
                    for (int r = 0; r < block.Key.Item3; r++)
                    {
                        var row = new List<string>();
                        foreach (var t in block)
                        {
                            for (int k = 0; k < t.Item2.Cols; k++)
                            {
                                int at = r * t.Item2.Cols + k;
                                row.Add(t.Item1.Type >= 0 ? Value(t.Item2.Num[at]) : t.Item2.Str[at] == "" ? "*" : Quote(t.Item2.Str[at]));
                            }
                        }
                        sb.Append(string.Join(" ", row)).Append('\n');
                    }
                }
            }
            File.WriteAllText(Path, sb.ToString());
            Dirty = false;
        }

        static void WriteReg(StringBuilder sb, GdbSymb s)
        {
            foreach (var kv in s.Reg) sb.Append("REG ").Append(Quote(kv.Key + "=" + kv.Value)).Append('\n');
        }
    }

    /// <summary>The tokens of the stand-in's text files (databases and maps).</summary>
    public static class TextFormat
    {
        /// <summary>Blank-separated tokens with whether each was quoted: "..." is one token (\" \\ \n
        /// inside); a quoted part after key= stays in that token, which does not count as quoted.</summary>
        public static List<KeyValuePair<string, bool>> Split(string line)
        {
            var list = new List<KeyValuePair<string, bool>>();
            int i = 0;
            while (i < line.Length)
            {
                while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
                if (i >= line.Length) break;
                var sb = new StringBuilder();
                bool quoted = false, attr = false;
                while (i < line.Length && !char.IsWhiteSpace(line[i]))
                {
                    char c = line[i];
                    if (c == '=') attr = true;
                    if (c != '"') { sb.Append(c); i++; continue; }
                    quoted = true;
                    for (i++; i < line.Length && line[i] != '"'; i++)
                    {
                        if (line[i] == '\\' && i + 1 < line.Length) { i++; sb.Append(line[i] == 'n' ? '\n' : line[i]); }
                        else sb.Append(line[i]);
                    }
                    i++;
                }
                list.Add(new KeyValuePair<string, bool>(sb.ToString(), quoted && !attr));
            }
            return list;
        }

        /// <summary>A token as Split reads it back: quoted when it is empty, "*" or holds a blank,
        /// quote, backslash, '#', '=' or line end (or always).</summary>
        public static string Quote(string s, bool always = false)
        {
            s = s ?? "";
            if (!always && s.Length > 0 && s != "*" && s.IndexOfAny(new[] { ' ', '\t', '"', '\\', '#', '\n', '=' }) < 0) return s;
            return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n") + "\"";
        }
    }

    /// <summary>The databases the host has open, one in-memory copy a file.</summary>
    public static class Databases
    {
        static readonly Dictionary<string, GdbData> open = new Dictionary<string, GdbData>(StringComparer.Ordinal);

        public static void Reset()
        {
            open.Clear();
            Ixritra.Desktop.GXNet.CEDB.ResetEditor();
        }

        public static string FullPath(string file)
        {
            return System.IO.Path.GetFullPath(System.IO.Path.Combine(Session.ProjectDir, file.Trim()));
        }

        /// <summary>The database of a file, read on first use; null when the file is not there.</summary>
        public static GdbData Open(string file)
        {
            string path = FullPath(file);
            GdbData db;
            if (open.TryGetValue(path, out db)) return db;
            if (!File.Exists(path)) return null;
            db = GdbData.Read(path);
            open[path] = db;
            return db;
        }

        /// <summary>A new empty database in a file, written at once.</summary>
        public static GdbData Create(string file)
        {
            string path = FullPath(file);
            if (string.IsNullOrWhiteSpace(file) || Directory.Exists(path)) Session.Error("\"" + file + "\" is not a database file name.");
            var db = new GdbData { Path = path };
            db.Write();
            open[path] = db;
            return db;
        }

        public static void Forget(GdbData db) { open.Remove(db.Path); }

        /// <summary>Writes every database with edits not yet on disk.</summary>
        public static void Flush()
        {
            foreach (GdbData db in open.Values)
                if (db.Dirty) db.Write();
        }
    }
}
