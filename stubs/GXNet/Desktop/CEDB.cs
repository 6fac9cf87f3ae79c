// Stand-in for the host's database editor (not the real host): the databases loaded in the
// editor, the current one, its current line, the marked fid range, the channels shown and the
// profile window.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GeoEngine.Core.GXNet;
using StandIn;

namespace Ixritra.Desktop.GXNet
{
    public partial class CEDB : IDisposable
    {
        /// <summary>The width and height in pixels of the profile window the stand-in shows.</summary>
        public const int ProfileWidth = 500, ProfileHeight = 300;

        static readonly List<CEDB> loaded = new List<CEDB>();
        static CEDB current;

        internal readonly GdbData Data;
        int curLine = CDB.NULLSYMB;
        double[] mark;
        bool locked;
        internal readonly List<string> Shown = new List<string>();
        double[] profileX;

        CEDB(GdbData data) { Data = data; }

        internal static void ResetEditor()
        {
            loaded.Clear();
            current = null;
        }

        public void Dispose() { }

        // ---- loading ----

        /// <summary>Loads a database into the editor (once) and makes it current.</summary>
        public static CEDB Load(string file)
        {
            CEDB e = Find(file);
            if (e == null)
            {
                GdbData db = Databases.Open(file);
                if (db == null) Session.Error("Database \"" + file + "\" does not exist.");
                e = new CEDB(db);
                loaded.Add(e);
                e.curLine = db.Lines.Select(l => l.Handle).DefaultIfEmpty(CDB.NULLSYMB).First();
                e.Shown.AddRange(db.Chans.Select(c => c.Name));
            }
            current = e;
            return e;
        }

        /// <summary>Loads a database into a new editor window: one window a file here.</summary>
        public static CEDB LoadNew(string file) { return Load(file); }

        static CEDB Find(string file)
        {
            if (string.IsNullOrWhiteSpace(file)) return null;
            string path = Databases.FullPath(file);
            return loaded.FirstOrDefault(e => e.Data.Path == path);
        }

        public static int iLoaded(string file) { return Find(file) != null ? 1 : 0; }

        public static int iHaveCurrent() { return current != null ? 1 : 0; }

        /// <summary>The current database; the GX aborts when there is none.</summary>
        public static CEDB Current()
        {
            if (current == null) Session.Error("No database is open in the editor.");
            return current;
        }

        /// <summary>The current database, or a null one (bIsNull) when there is none.</summary>
        public static CEDB CurrentIfExists() { return current ?? new CEDB(null); }

        public bool bIsNull() { return Data == null; }
        public bool bIsValid() { return Data != null && loaded.Contains(this); }

        public void MakeCurrent() { if (loaded.Contains(this)) current = this; }

        /// <summary>Unloads a database from the editor; its edits are written.</summary>
        public static void UnLoad(string file)
        {
            CEDB e = Find(file);
            if (e == null) return;
            if (e.Data.Dirty) e.Data.Write();
            loaded.Remove(e);
            if (current == e) current = loaded.LastOrDefault();
        }

        /// <summary>Unloads a database, dropping edits not written.</summary>
        public static void UnLoadDiscard(string file)
        {
            CEDB e = Find(file);
            if (e == null) return;
            loaded.Remove(e);
            Databases.Forget(e.Data);
            if (current == e) current = loaded.LastOrDefault();
        }

        public static void UnLoadVerify(string file, int prompt) { UnLoad(file); }

        public static void UnLoadAll()
        {
            foreach (CEDB e in loaded.ToList()) UnLoad(e.Data.Path);
        }

        public void IGetName(int part, ref string name) { name = Data.Path; }

        public void IGetName(ref string name) { name = Data.Path; }

        // ---- locking ----

        public CDB Lock()
        {
            locked = true;
            return new CDB(Data);
        }

        /// <summary>Unlocks the database; edits are written to the file.</summary>
        public void UnLock()
        {
            locked = false;
            if (Data.Dirty) Data.Write();
        }

        public int iIsLocked() { return locked ? 1 : 0; }

        // ---- current line and mark ----

        public int GetCurLineSymb()
        {
            if (Data.Symb(curLine) == null) Session.Error("There is no current line.");
            return curLine;
        }

        public void IGetCurLine(ref string line)
        {
            GdbSymb l = Data.Symb(curLine);
            line = l == null ? "" : l.Name;
        }

        public void GotoLine(int line) { if (Data.Symb(line) != null) curLine = line; }

        public void SetCurLine(string name)
        {
            GdbSymb l = Data.Find(name, GdbSymb.LINE);
            if (l == null) Session.Error("Line \"" + name + "\" is not in the database.");
            curLine = l.Handle;
        }

        /// <summary>Marks a fid range on the current line (the host's user does this).</summary>
        public void SetMark(double start, double end) { mark = new[] { start, end }; }

        /// <summary>The marked fid range and the fid increment of the current line: 0 when there is a mark, 1 when not.</summary>
        public int iGetCurMark(ref double start, ref double end, ref double incr)
        {
            if (mark == null) return 1;
            start = mark[0];
            end = mark[1];
            incr = 1;
            GdbSymb first = Data.Chans.FirstOrDefault(c => Data.Get(curLine, c.Handle, false) != null);
            if (first != null) incr = Data.Get(curLine, first.Handle, false).Incr;
            return 0;
        }

        // ---- channels shown ----

        public void LoadChan(string name) { if (!Shown.Contains(name, StringComparer.OrdinalIgnoreCase)) Shown.Add(name); }

        public void UnLoadChan(string name) { Shown.RemoveAll(s => string.Equals(s, name, StringComparison.OrdinalIgnoreCase)); }

        public void LoadAllChans()
        {
            Shown.Clear();
            Shown.AddRange(Data.Chans.Select(c => c.Name));
        }

        public void UnLoadAllChans() { Shown.Clear(); }

        /// <summary>Lists the channels shown: name and handle; returns the count.</summary>
        public int iDispChanLST(CLST lst)
        {
            lst.Clear();
            foreach (string name in Shown)
            {
                GdbSymb c = Data.Find(name, GdbSymb.CHAN);
                if (c != null) lst.AddItem(c.Name, c.Handle.ToString(CultureInfo.InvariantCulture));
            }
            return lst.iSize();
        }

        // ---- the profile window ----

        /// <summary>1 for the one profile window the stand-in has open (window 0).</summary>
        public int iProfileOpen(int window) { return window == 0 ? 1 : 0; }

        public void GetProfileWindow(int window, ref int width, ref int height)
        {
            width = ProfileWidth;
            height = ProfileHeight;
        }

        /// <summary>The x range of the profile: the fids of the current line unless set; no range channel.</summary>
        public void GetProfileRangeX(ref double min, ref double max, ref int rangeChan)
        {
            rangeChan = CDB.NULLSYMB;
            if (profileX != null) { min = profileX[0]; max = profileX[1]; return; }
            min = 0; max = 0;
            foreach (GdbSymb c in Data.Chans)
            {
                GdbChanData d = Data.Get(curLine, c.Handle, false);
                if (d == null || d.Rows == 0) continue;
                min = d.Start;
                max = d.Start + d.Incr * (d.Rows - 1);
                return;
            }
        }

        public void SetProfileRangeX(double min, double max, int rangeChan) { profileX = new[] { min, max }; }

        public void SetProfileRangeY(int window, int row, double min, double max, int scale) { }
    }
}
