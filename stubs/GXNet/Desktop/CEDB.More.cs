// Stand-in for the host's database editor, continued (not the real host): the spreadsheet
// columns and the profiles the editor shows, and its window.
using System;
using System.Collections.Generic;
using System.Linq;
using GeoEngine.Core.GXNet;
using StandIn;

namespace Ixritra.Desktop.GXNet
{
    public partial class CEDB
    {
        readonly List<int> profiles = new List<int>();
        int column = -1;

        /// <summary>Non-zero while the database is loaded in the editor.</summary>
        public int Handle { get { return Data != null && loaded.Contains(this) ? Data.GetHashCode() | 1 : 0; } }

        /// <summary>Marks a fid range on the current line.</summary>
        public void SetCurMark(double start, double end) { SetMark(start, end); }

        /// <summary>The column of a channel shown in the spreadsheet, or -1.</summary>
        public int iFindChannelColumn(string name)
        {
            return Shown.FindIndex(s => string.Equals(s, name, StringComparison.OrdinalIgnoreCase));
        }

        public void GotoColumn(int col) { column = col; }

        /// <summary>The fids shown: the first and how many (the whole current line here).</summary>
        public void GetDisplFidRange(ref int start, ref int count)
        {
            GdbChanData d = Data.Chans.Select(c => Data.Get(curLine, c.Handle, false)).FirstOrDefault(x => x != null);
            start = d == null ? 0 : (int)d.Start;
            count = d == null ? 0 : d.Rows;
        }

        /// <summary>The number of profiles shown in a profile window.</summary>
        public int iWindowProfiles(int window) { return window == 0 ? profiles.Count : 0; }

        public void ShowProfile(int window, int chan) { if (window == 0 && !profiles.Contains(chan)) profiles.Add(chan); }

        public void RemoveProfile(int window, int index) { if (window == 0 && index >= 0 && index < profiles.Count) profiles.RemoveAt(index); }

        // The window layout is the host's to draw: nothing is kept.
        public void SetProfileSplit(double split, double split2) { }
        public void SetSplit(double split) { }
        public void SetWindowState(int state) { }

        /// <summary>Deletes the empty default line L0.</summary>
        public void DelLine0() { new CDB(Data).DelLine0(); }
    }
}
