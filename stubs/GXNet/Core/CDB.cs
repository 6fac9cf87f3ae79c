// Stand-in for the host's database class (not the real host API): lines, groups and channels of
// a .gdb (see StandIn/Gdb.cs for the file), their data, selection, locks and settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;

namespace GeoEngine.Core.GXNet
{
    public partial class CDB : IDisposable
    {
        public const int NULLSYMB = -1;
        const string LineTypes = "LBTRSPD";

        internal readonly GdbData Data;
        // Saved selections belong to the database, so a handle outlives the lock that made it.
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<GdbData, List<bool[]>> selections =
            new System.Runtime.CompilerServices.ConditionalWeakTable<GdbData, List<bool[]>>();
        List<bool[]> savedSelections { get { return selections.GetOrCreateValue(Data); } }

        internal CDB(GdbData data) { Data = data; }

        public void Dispose() { }

        // ---- creating and opening ----

        /// <summary>Creates a database file: empty but for the default line L0.</summary>
        public static void Create(string file, int lines, int channels, int symbols, int blobs, int users, string user, string password)
        {
            GdbData db = Databases.Create(file);
            db.Add("L0", GdbSymb.LINE);
            db.Write();
        }

        /// <summary>Opens a database file (the one the editor has, when it is loaded).</summary>
        public static CDB Open(string file, string user, string password)
        {
            GdbData db = Databases.Open(file);
            if (db == null) Session.Error("Database file \"" + file + "\" does not exist.");
            return new CDB(db);
        }

        /// <summary>Makes room for more symbols: nothing to do here.</summary>
        public static void Grow(string file, int lines, int channels, int blobs, int users, int grow) { }

        public void IGetName(int part, ref string name) { name = Data.Path; }

        public void Commit() { Data.Write(); }

        /// <summary>Drops edits not committed: the file is read again.</summary>
        public void Discard()
        {
            GdbData fresh = GdbData.Read(Data.Path);
            Data.Symbs.Clear(); Data.Symbs.AddRange(fresh.Symbs);
            Data.Data.Clear(); foreach (var kv in fresh.Data) Data.Data[kv.Key] = kv.Value;
            Data.XYZ = fresh.XYZ;
            Data.Dirty = false;
        }

        public void Sync() { Data.Write(); Metadata.Record(Data.Path); }

        public void AddComment(string name, string value, int indent) { Data.Comments.Add(name + ": " + value); }

        public void AddTimeComment(string text, int indent) { Data.Comments.Add(text + " " + DateTime.Now.ToString("s", CultureInfo.InvariantCulture)); }

        // ---- symbols ----

        GdbSymb S(int symb)
        {
            GdbSymb s = Data.Symb(symb);
            if (s == null) Session.Error("Invalid database symbol " + symb.ToString(CultureInfo.InvariantCulture) + ".");
            return s;
        }

        GdbSymb Chan(int symb)
        {
            GdbSymb s = S(symb);
            if (!s.IsChan) Session.Error("Symbol \"" + s.Name + "\" is not a channel.");
            return s;
        }

        GdbSymb Line(int symb)
        {
            GdbSymb s = S(symb);
            if (!s.IsLine) Session.Error("Symbol \"" + s.Name + "\" is not a line.");
            return s;
        }

        /// <summary>The handle of a symbol of a type (1 line, 2 channel, 0 any), or NULLSYMB.
        /// A channel element "name[i]" finds its channel.</summary>
        public int FindSymb(string name, int type)
        {
            GdbSymb s = Data.Find(name, type);
            if (s == null && name != null && type != GdbSymb.LINE)
            {
                Match m = Regex.Match(name, @"^(.*)\[\d+\]$");
                if (m.Success) s = Data.Find(m.Groups[1].Value, GdbSymb.CHAN);
            }
            return s == null ? NULLSYMB : s.Handle;
        }

        public int FindChan(string name) { return FindSymb(name, GdbSymb.CHAN); }

        public int iExistSymb(string name, int type) { return FindSymb(name, type) != NULLSYMB ? 1 : 0; }

        public int iExistChan(string name) { return iExistSymb(name, GdbSymb.CHAN); }

        public int iIsLineValid(int symb) { GdbSymb s = Data.Symb(symb); return s != null && s.IsLine ? 1 : 0; }

        public int iIsChanValid(int symb) { GdbSymb s = Data.Symb(symb); return s != null && s.IsChan ? 1 : 0; }

        /// <summary>Creates a symbol: type 1 a line (category 100 a survey line, other a group),
        /// type 2 a channel of element type category. An existing symbol of the name is returned.</summary>
        public int CreateSymb(string name, int type, int owner, int category)
        {
            return CreateSymbEx(name, type, owner, category, 1);
        }

        public int CreateSymbEx(string name, int type, int owner, int category, int arraySize)
        {
            GdbSymb s = Data.Find(name, type);
            if (s != null) return s.Handle;
            if (string.IsNullOrWhiteSpace(name) || Data.Find(name, 0) != null)
                Session.Error("Cannot create symbol \"" + name + "\".");
            s = Data.Add(name, type == GdbSymb.LINE ? GdbSymb.LINE : GdbSymb.CHAN);
            if (s.IsLine) s.Category = category;
            else
            {
                s.Type = category;
                s.Array = Math.Max(1, arraySize);
                s.Width = category < 0 ? -category : 10;
                s.Decimals = category == 4 || category == 5 ? 2 : 0;
            }
            return s.Handle;
        }

        public void DeleteSymb(int symb)
        {
            GdbSymb s = S(symb);
            foreach (GdbSymb l in Data.Lines) l.Assoc.RemoveAll(a => string.Equals(a, s.Name, StringComparison.OrdinalIgnoreCase));
            for (int i = 0; i < 3; i++) if (string.Equals(Data.XYZ[i], s.Name, StringComparison.OrdinalIgnoreCase)) Data.XYZ[i] = "";
            Data.Remove(s);
        }

        /// <summary>Copies a channel's definition and data to a new channel.</summary>
        public int DupSymb(int symb, string name)
        {
            GdbSymb c = Chan(symb);
            int h = CreateSymbEx(name, GdbSymb.CHAN, 0, c.Type, c.Array);
            GdbSymb n = Data.Symb(h);
            n.Width = c.Width; n.Decimals = c.Decimals; n.Units = c.Units; n.Class = c.Class; n.Label = c.Label; n.Format = c.Format;
            foreach (GdbSymb l in Data.Lines.ToList())
            {
                GdbChanData d = Data.Get(l.Handle, c.Handle, false);
                if (d == null) continue;
                Data.Data[GdbData.Key(l.Handle, h)] = new GdbChanData { Start = d.Start, Incr = d.Incr, Cols = d.Cols, Num = new List<double>(d.Num), Str = new List<string>(d.Str) };
            }
            Data.Dirty = true;
            return h;
        }

        public int DupSymbNoLock(int symb, string name) { return DupSymb(symb, name); }

        public void IGetSymbName(int symb, ref string name) { name = S(symb).Name; }

        public void IGetChanName(int symb, ref string name) { name = Chan(symb).Name; }

        public void SetChanName(int symb, string name) { Chan(symb).Name = name; Data.Dirty = true; }

        /// <summary>Lists symbols of a type (1 lines and groups, 2 channels): name and handle.</summary>
        public void SymbLST(CLST lst, int type)
        {
            lst.Clear();
            foreach (GdbSymb s in Data.Symbs.Where(s => s != null && s.Kind == type))
                lst.AddItem(s.Name, s.Handle.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Puts the handles of the symbols of a type (1 lines and groups, 2 channels) into a vector; returns the count.</summary>
        public int iSymbList(CVV vv, int type)
        {
            var handles = Data.Symbs.Where(s => s != null && s.Kind == type).Select(s => (double)s.Handle).ToList();
            vv.SetAll(handles);
            return handles.Count;
        }

        public void ChanLST(CLST lst) { SymbLST(lst, GdbSymb.CHAN); }

        /// <summary>Lists the channels of class "MASK" (or named like a mask).</summary>
        public void MaskChanLST(CLST lst)
        {
            lst.Clear();
            foreach (GdbSymb s in Data.Chans.Where(s => s.Class.Equals("MASK", StringComparison.OrdinalIgnoreCase)))
                lst.AddItem(s.Name, s.Handle.ToString(CultureInfo.InvariantCulture));
        }

        public void SelectedLineLST(CLST lst)
        {
            lst.Clear();
            foreach (GdbSymb s in Data.Lines.Where(l => l.Selected))
                lst.AddItem(s.Name, s.Handle.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>Lists the groups of a class (all groups for an empty class).</summary>
        public void ClassGroupLST(CLST lst, string cls)
        {
            lst.Clear();
            foreach (GdbSymb s in Data.Lines.Where(l => l.IsGroup && (cls == "" || l.Class.Equals(cls, StringComparison.OrdinalIgnoreCase))))
                lst.AddItem(s.Name, s.Handle.ToString(CultureInfo.InvariantCulture));
        }

        // ---- channel properties ----

        public int iGetChanType(int symb) { return Chan(symb).Type; }
        public int iGetChanArraySize(int symb) { return Chan(symb).Array; }
        public int iGetChanDecimal(int symb) { return Chan(symb).Decimals; }
        public int iGetChanWidth(int symb) { return Chan(symb).Width; }
        public int iGetChanFormat(int symb) { return Chan(symb).Format; }
        public int iGetChanProtect(int symb) { return Chan(symb).Protect; }
        public void IGetChanUnit(int symb, ref string unit) { unit = Chan(symb).Units; }
        public void IGetChanLabel(int symb, ref string label) { GdbSymb c = Chan(symb); label = c.Label != "" ? c.Label : c.Name; }
        public void IGetChanClass(int symb, ref string cls) { cls = Chan(symb).Class; }
        public void SetChanDecimal(int symb, int decimals) { Chan(symb).Decimals = decimals; Data.Dirty = true; }
        public void SetChanWidth(int symb, int width) { Chan(symb).Width = width; Data.Dirty = true; }
        public void SetChanFormat(int symb, int format) { Chan(symb).Format = format; Data.Dirty = true; }
        public void SetChanProtect(int symb, int protect) { Chan(symb).Protect = protect; Data.Dirty = true; }
        public void SetChanUnit(int symb, string unit) { Chan(symb).Units = unit ?? ""; Data.Dirty = true; }
        public void SetChanLabel(int symb, string label) { Chan(symb).Label = label ?? ""; Data.Dirty = true; }
        public void SetChanClass(int symb, string cls) { Chan(symb).Class = cls ?? ""; Data.Dirty = true; }

        /// <summary>The current X (0), Y (1) or Z (2) channel.</summary>
        public int GetXYZChanSymb(int which) { return FindChan(Data.XYZ[which]); }
        public void IGetXYZChan(int which, ref string name) { name = Data.XYZ[which]; }
        public void SetXYZChan(int which, string name) { Data.XYZ[which] = name ?? ""; Data.Dirty = true; }

        // ---- lines and groups ----

        public void SetGroupClass(int symb, string cls) { Line(symb).Class = cls ?? ""; Data.Dirty = true; }

        public void IGetGroupClass(int symb, ref string cls) { cls = Line(symb).Class; }

        /// <summary>Associates a channel with a group.</summary>
        public void Associate(int group, int chan)
        {
            GdbSymb g = Line(group), c = Chan(chan);
            if (!g.Assoc.Contains(c.Name, StringComparer.OrdinalIgnoreCase)) { g.Assoc.Add(c.Name); Data.Dirty = true; }
        }

        /// <summary>Associates a channel with every group of a class.</summary>
        public void AssociateClass(int chan, string cls)
        {
            foreach (GdbSymb g in Data.Lines.Where(l => l.IsGroup && l.Class.Equals(cls, StringComparison.OrdinalIgnoreCase)).ToList())
                Associate(g.Handle, chan);
        }

        /// <summary>Associates a channel with a group and loads it where the group is shown.</summary>
        public void AddAssociatedLoad(int group, int chan) { Associate(group, chan); }

        /// <summary>The line number part of a line name (L100.2 gives 100).</summary>
        public void ILineNumber2(int line, ref string number)
        {
            Match m = LineName(Line(line).Name);
            number = m.Success ? m.Groups[2].Value : Line(line).Name;
        }

        public int iLineVersion(int line)
        {
            Match m = LineName(Line(line).Name);
            return m.Success && m.Groups[3].Success ? int.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture) : 0;
        }

        static Match LineName(string name) { return Regex.Match(name, @"^([A-Za-z])(\d+)(?:\.(\d+))?(?::\d+)?$"); }

        /// <summary>A line name from number, type (0 L, 1 B, 2 T, 3 R, 4 S, 5 P, 6 D) and version.</summary>
        public static void ISetLineName2(string number, int type, int version, ref string name)
        {
            name = LineTypes[Math.Max(0, Math.Min(type, LineTypes.Length - 1))] + number.Trim() + (version > 0 ? "." + version.ToString(CultureInfo.InvariantCulture) : "");
        }

        /// <summary>The label of a line: its name (format flags have no further parts here).</summary>
        public void ILineLabel(int line, ref string label, int format) { label = Line(line).Name; }

        public double rLineDate(int line) { return Line(line).Date; }

        /// <summary>Deletes the default line L0 when it holds no data.</summary>
        public void DelLine0()
        {
            GdbSymb l0 = Data.Find("L0", GdbSymb.LINE);
            if (l0 != null && !Data.Data.Keys.Any(k => (int)(k >> 32) == l0.Handle)) Data.Remove(l0);
        }

        // ---- selection ----

        IEnumerable<GdbSymb> Matching(string mask)
        {
            if (string.IsNullOrWhiteSpace(mask)) return Data.Lines;
            var patterns = mask.Split(',').Select(p => new Regex("^" + Regex.Escape(p.Trim()).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase)).ToList();
            return Data.Lines.Where(l => patterns.Any(p => p.IsMatch(l.Name)));
        }

        /// <summary>Selects (mode 0) or deselects (mode 1) the lines matching a mask ("" all, '*' and '?' wildcards, ',' lists).</summary>
        public void Select(string mask, int mode)
        {
            foreach (GdbSymb l in Matching(mask)) l.Selected = mode == 0;
            Data.Dirty = true;
        }

        public int FirstSelLine()
        {
            GdbSymb l = Data.Lines.FirstOrDefault(s => s.Selected);
            return l == null ? NULLSYMB : l.Handle;
        }

        public int NextSelLine(int line)
        {
            GdbSymb l = Data.Lines.FirstOrDefault(s => s.Selected && s.Handle > line);
            return l == null ? NULLSYMB : l.Handle;
        }

        public int iCountSelLines() { return Data.Lines.Count(l => l.Selected); }

        /// <summary>Saves the current selection; the handle restores it with SetSelect.</summary>
        public int GetSelect()
        {
            savedSelections.Add(Data.Symbs.Select(s => s != null && s.IsLine && s.Selected).ToArray());
            return savedSelections.Count;
        }

        public void SetSelect(int handle)
        {
            if (handle < 1 || handle > savedSelections.Count) return;
            bool[] sel = savedSelections[handle - 1];
            for (int i = 0; i < Data.Symbs.Count; i++)
                if (Data.Symbs[i] != null && Data.Symbs[i].IsLine) Data.Symbs[i].Selected = i < sel.Length && sel[i];
            Data.Dirty = true;
        }

        // ---- locks ----

        public void LockSymb(int symb, int mode, int wait) { S(symb).Lock = mode; }

        public void UnLockSymb(int symb) { GdbSymb s = Data.Symb(symb); if (s != null) s.Lock = -1; }

        public void UnLockAllSymb() { foreach (GdbSymb s in Data.Symbs) if (s != null) s.Lock = -1; }

        public int iGetSymbLock(int symb) { return S(symb).Lock; }

        // ---- data ----

        /// <summary>Reads a channel of a line into a vector (its fid start and increment too).</summary>
        public void GetChanVV(int line, int chan, CVV vv)
        {
            Line(line);
            GdbSymb c = Chan(chan);
            GdbChanData d = Data.Get(line, chan, false);
            vv.SetLen(0);
            if (d == null) { vv.SetFidStart(0); vv.SetFidIncr(1); return; }
            int rows = d.Rows;
            vv.SetLen(rows);
            for (int i = 0; i < rows; i++)
            {
                if (c.Type < 0) vv.SetString(i, d.Str[i]);
                else vv.Put(i, d.Num[i * d.Cols]);
            }
            vv.SetFidStart(d.Start);
            vv.SetFidIncr(d.Incr);
        }

        /// <summary>Writes a vector into a channel of a line.</summary>
        public void PutChanVV(int line, int chan, CVV vv)
        {
            Line(line);
            GdbSymb c = Chan(chan);
            var d = new GdbChanData { Start = vv.rGetFidStart(), Incr = vv.rGetFidIncr(), Cols = Math.Max(1, c.Array) };
            for (int i = 0; i < vv.iLength(); i++)
            {
                if (c.Type < 0) { string s = ""; vv.IGetString(i, ref s); d.Str.Add(vv.IsString ? s : (s == "*" ? "" : s)); }
                else
                {
                    double v = vv.Value(i);
                    d.Num.Add(CVV.IsDummy(v) ? CSYS.rDUMMY : IsIntType(c.Type) ? Math.Round(v) : v);
                    for (int k = 1; k < d.Cols; k++) d.Num.Add(CSYS.rDUMMY);
                }
            }
            if (c.Type < 0 && vv.iLength() == 0) d.Str.Clear();
            Data.Data[GdbData.Key(line, chan)] = d;
            Data.Dirty = true;
        }

        internal static bool IsIntType(int type) { return type >= 0 && type != 4 && type != 5; }

        /// <summary>Reads an array channel of a line into an array.</summary>
        public void GetChanVA(int line, int chan, CVA va)
        {
            Line(line);
            Chan(chan);
            GdbChanData d = Data.Get(line, chan, false);
            if (d == null) { va.Set(0, va.iWidth(), new List<double>(), 0, 1); return; }
            va.Set(d.Rows, d.Cols, d.Num, d.Start, d.Incr);
        }

        public void PutChanVA(int line, int chan, CVA va)
        {
            Line(line);
            GdbSymb c = Chan(chan);
            var d = new GdbChanData { Start = va.rGetFidStart(), Incr = va.rGetFidIncr(), Cols = Math.Max(1, c.Array) };
            for (int r = 0; r < va.iLen(); r++)
                for (int k = 0; k < d.Cols; k++)
                    if (c.Type < 0) d.Str.Add(k < va.iWidth() ? va.GetStr(r, k) : "");
                    else d.Num.Add(k < va.iWidth() ? va.rGetReal(r, k) : CSYS.rDUMMY);
            Data.Data[GdbData.Key(line, chan)] = d;
            Data.Dirty = true;
        }

        public double rGetFidStart(int line, int chan) { GdbChanData d = Data.Get(line, chan, false); return d == null ? 0 : d.Start; }

        public double rGetFidIncr(int line, int chan) { GdbChanData d = Data.Get(line, chan, false); return d == null ? 1 : d.Incr; }

        // ---- settings kept in the database ----

        /// <summary>The settings of a symbol (-1 or a handle of 0: the database's own).</summary>
        Dictionary<string, string> RegOf(int symb) { return symb <= 0 ? Data.Reg : S(symb).Reg; }

        public void GetRegSymb(int symb, CREG reg)
        {
            reg.Clear();
            foreach (var kv in RegOf(symb)) reg.Set(kv.Key, kv.Value);
        }

        public void SetRegSymb(int symb, CREG reg)
        {
            Dictionary<string, string> r = RegOf(symb);
            r.Clear();
            foreach (var kv in reg.Items) r[kv.Key] = kv.Value;
            Data.Dirty = true;
        }

        public void SetRegSymbSetting(int symb, string name, string value) { RegOf(symb)[name] = value ?? ""; Data.Dirty = true; }

        public void IGetRegSymbSetting(int symb, string name, ref string value)
        {
            string v;
            value = RegOf(symb).TryGetValue(name, out v) ? v : "";
        }

        /// <summary>Records the process that made a channel (the "maker"), in its settings.</summary>
        public void EasyMakerSymb(int symb, string name, string groups)
        {
            GdbSymb s = S(symb);
            s.Reg["MAKER"] = name;
            s.Reg["MAKER.GROUPS"] = groups;
            Data.Dirty = true;
        }
    }
}
