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
                    int n = System.Math.Min(count, rows - index);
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
    
        /// <summary>The direction of the line (degrees clockwise from north, 0 to 360) from its first
        /// to its last valid position; a dummy when it has none.</summary>
        public static double rDirection(CDB db, int line, int xChan, int yChan)
        {
            using (CVV x = CVV.Create(1, 0))
            using (CVV y = CVV.Create(1, 0))
            {
                db.GetChanVV(line, xChan, x);
                db.GetChanVV(line, yChan, y);
                int first = -1, last = -1;
                for (int i = 0; i < System.Math.Min(x.iLength(), y.iLength()); i++)
                {
                    if (CVV.IsDummy(x.Value(i)) || CVV.IsDummy(y.Value(i))) continue;
                    if (first < 0) first = i;
                    last = i;
                }
                if (first < 0 || (x.Value(first) == x.Value(last) && y.Value(first) == y.Value(last))) return CSYS.rDUMMY;
                double deg = System.Math.Atan2(x.Value(last) - x.Value(first), y.Value(last) - y.Value(first)) * 180.0 / System.Math.PI;
                return deg < 0 ? deg + 360.0 : deg;
            }
        }

        /// <summary>Runs an expression on the channels of a line.</summary>
        public static void Math(CDB db, int line, CEXP exp) { exp.Run(db, line); }

        /// <summary>Copies every n-th value of a channel into another channel of the line.</summary>
        public static void Decimate(CDB db, int line, int inChan, int outChan, int n)
        {
            using (CVV vv = CVV.CreateExt(db.iGetChanType(inChan), 0))
            using (CVV outVV = CVV.CreateExt(db.iGetChanType(inChan), 0))
            {
                db.GetChanVV(line, inChan, vv);
                n = System.Math.Max(1, n);
                for (int i = 0, k = 0; i < vv.iLength(); i += n, k++)
                {
                    string s = "";
                    vv.IGetString(i, ref s);
                    if (vv.IsString) outVV.SetString(k, s); else outVV.Put(k, vv.Value(i));
                }
                outVV.SetFidStart(vv.rGetFidStart());
                outVV.SetFidIncr(vv.rGetFidIncr() * n);
                db.PutChanVV(line, outChan, outVV);
            }
        }

        /// <summary>Fills a channel with the fids of a reference channel.</summary>
        public static void MakeFid(CDB db, int line, int refChan, int outChan)
        {
            using (CVV vv = CVV.Create(1, 0))
            {
                db.GetChanVV(line, refChan, vv);
                for (int i = 0; i < vv.iLength(); i++) vv.Put(i, vv.rGetFidStart() + i * vv.rGetFidIncr());
                db.PutChanVV(line, outChan, vv);
            }
        }

        /// <summary>The non-linear filter (CVVU.NLFilt) of a channel into another channel of the line.</summary>
        public static void NLFilt(CDB db, int line, int inChan, int outChan, int width, double tolerance)
        {
            using (CVV vv = CVV.Create(1, 0))
            using (CVV outVV = CVV.Create(1, 0))
            {
                db.GetChanVV(line, inChan, vv);
                CVVU.NLFilt(vv, outVV, width, tolerance);
                db.PutChanVV(line, outChan, outVV);
            }
        }
    }
}
