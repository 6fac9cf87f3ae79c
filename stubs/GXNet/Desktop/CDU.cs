// Stand-in for the host's database utilities (not the real host API): routines that work on
// the channels of one line.
using System;
using System.Linq;
using GeoEngine.Core.GXNet;
using StandIn;

namespace Ixritra.Desktop.GXNet
{
    public static partial class CDU
    {
        /// <summary>Statistics codes of the host's rolling statistics.</summary>
        public enum eDU_STAT { STAT_MIN = 3, STAT_MAX = 4, STAT_MEAN = 6, STAT_MED = 7, STAT_STDDEV = 11 }

        /// <summary>Inserts (mode 0) or deletes (mode 1) count rows at a row index, in every
        /// channel of the line whose data starts at the fid start given.</summary>
        public static void ModFidRange(CDB db, int line, double fidStart, double fidIncr, int index, int count, int mode)
        {
            GdbData data = db.Data;
            foreach (GdbSymb c in data.Chans.ToList())
            {
                GdbChanData d = data.Get(line, c.Handle, false);
                if (d == null || d.Start != fidStart) continue;
                int rows = d.Rows;
                if (index < 0 || index > rows) continue;
                if (mode == 1)
                {
                    int n = Math.Min(count, rows - index);
                    if (n <= 0) continue;
                    if (c.Type < 0) d.Str.RemoveRange(index, n);
                    else d.Num.RemoveRange(index * d.Cols, n * d.Cols);
                }
                else
                {
                    if (c.Type < 0) d.Str.InsertRange(index, Enumerable.Repeat("", count));
                    else d.Num.InsertRange(index * d.Cols, Enumerable.Repeat(CSYS.rDUMMY, count * d.Cols));
                }
            }
            data.Dirty = true;
        }

        /// <summary>Adds the values of a channel on a line to the statistics.</summary>
        public static void Stat(CDB db, int line, int chan, CST st)
        {
            using (CVV vv = CVV.Create(1, 0))
            {
                db.GetChanVV(line, chan, vv);
                CVV.Statistics(st, vv);
            }
        }
    }
}
