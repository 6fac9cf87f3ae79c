// Stand-in for the host's tables (not the real host API): CLTB reads a table file of records,
// one a line, fields separated by commas (or by blanks when a line has no comma); lines starting
// with '#' are comments. Type 0: the first line names the fields; type 1: no names (fields are
// numbered). A table is found by its path, or by name (NAME, NAME.csv, NAME.tbl) in the project
// folder or beside the host; the host's tables "units", "maptmpl" and "media" are built in when
// no such file exists. CTB (a table for CUSACE.Head_DU) reads the same files.
using System;
using StandIn;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GeoEngine.Core.GXNet
{
    public partial class CLTB : IDisposable
    {
        static readonly Dictionary<string, string> builtIn = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // unit, class, description, factor to metres
            ["units"] = "UNIT,CLASS,DESCRIPTION,FACTOR\nm,LENGTH,metre,1\ncm,LENGTH,centimetre,0.01\nmm,LENGTH,millimetre,0.001\n"
                + "km,LENGTH,kilometre,1000\nft,LENGTH,foot,0.3048\nin,LENGTH,inch,0.0254\nyd,LENGTH,yard,0.9144\n",
            // map templates: margins in cm
            ["maptmpl"] = "Name,Layout,Media,Type,Fixed,Margin_Inside,Margin_Bottom,Margin_Right,Margin_Top,Margin_Left\n"
                + "portrait letter,portrait,letter,map,0,0.5,1,1,1,1\nlandscape letter,landscape,letter,map,0,0.5,1,1,1,1\n",
            // paper sizes in cm
            ["media"] = "Name,Size_X,Size_Y\nletter,21.59,27.94\nA4,21,29.7\n",
        };

        internal string Path0;
        internal bool Named;
        internal List<string> Fields = new List<string>();
        internal List<string[]> Records = new List<string[]>();
        char sep = ',';

        /// <summary>Reads a table (type 0: field names on the first line, 1: none). With a key, only
        /// the records whose first field is the key are kept. The key mode is not used here.</summary>
        public static CLTB Create(string name, int type, int keyMode, string key)
        {
            var t = new CLTB { Named = type == 0 };
            string text = t.Find(name);
            foreach (string raw in text.Replace("\r", "").Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (!line.Contains(',')) t.sep = ' ';
                string[] f = line.Contains(',') ? line.Split(',').Select(s => s.Trim().Trim('"')).ToArray()
                    : line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (t.Named && t.Fields.Count == 0) t.Fields.AddRange(f);
                else t.Records.Add(f);
            }
            if (!string.IsNullOrEmpty(key))
            {
                t.Records = t.Records.Where(r => string.Equals(r[0], key, StringComparison.OrdinalIgnoreCase)).ToList();
                if (t.Records.Count == 0) Session.Error("Record \"" + key + "\" is not in table \"" + name + "\".");
            }
            return t;
        }

        string Find(string name)
        {
            var places = new List<string> { CIMG.Full(name) };
            foreach (string dir in new[] { StandIn.Session.ProjectDir, AppDomain.CurrentDomain.BaseDirectory })
                foreach (string ext in new[] { "", ".csv", ".tbl" }) places.Add(Path.Combine(dir, name + ext));
            foreach (string p in places)
                if (File.Exists(p)) { Path0 = p; return File.ReadAllText(p); }
            string text;
            if (builtIn.TryGetValue(name, out text)) { Path0 = Path.Combine(StandIn.Session.ProjectDir, name + ".csv"); return text; }
            Session.Error("Table \"" + name + "\" does not exist.");
            return "";
        }

        public void Dispose() { }

        public int iRecords() { return Records.Count; }

        public int iFindField(string name) { return Fields.FindIndex(f => string.Equals(f, name, StringComparison.OrdinalIgnoreCase)); }

        /// <summary>The first record from start whose field is the value (without case), or -1.</summary>
        public int iSearch(int start, int field, string value)
        {
            for (int r = Math.Max(0, start); r < Records.Count; r++)
                if (field < Records[r].Length && string.Equals(Records[r][field], value, StringComparison.OrdinalIgnoreCase)) return r;
            return -1;
        }

        public void IGetString(int record, int field, ref string value)
        {
            value = record >= 0 && record < Records.Count && field >= 0 && field < Records[record].Length ? Records[record][field] : "";
        }

        public double rGetReal(int record, int field)
        {
            string s = "";
            IGetString(record, field, ref s);
            return CVV.ParseReal(s);
        }

        public void SetString(int record, int field, string value)
        {
            if (record < 0 || record >= Records.Count || field < 0) return;
            string[] r = Records[record];
            if (field >= r.Length) { Array.Resize(ref r, field + 1); Records[record] = r; }
            r[field] = value ?? "";
        }

        public void SetReal(int record, int field, double value)
        {
            SetString(record, field, CVV.IsDummy(value) ? "*" : CVV.Format(value));
        }

        /// <summary>Writes the table (to the file it was read from when the name is empty).</summary>
        public void Save(string name)
        {
            var lines = new List<string>();
            if (Named) lines.Add(string.Join(sep.ToString(), Fields));
            lines.AddRange(Records.Select(r => string.Join(sep.ToString(), r.Select(v => v ?? ""))));
            File.WriteAllLines(string.IsNullOrEmpty(name) ? Path0 : CIMG.Full(name), lines);
        }
    }

    /// <summary>A table read by CUSACE.Head_DU: a table file with field names.</summary>
    public partial class CTB : CLTB
    {
        public static CTB Create(string name)
        {
            CLTB t = CLTB.Create(name, 0, 0, "");
            return new CTB { Path0 = t.Path0, Named = true, Fields = t.Fields, Records = t.Records };
        }
    }
}
