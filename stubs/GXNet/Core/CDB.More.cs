// Stand-in for the host's database class, continued (not the real host API): copies between
// channels and databases, single values, sizes and comments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using StandIn;

namespace GeoEngine.Core.GXNet
{
    public partial class CDB
    {
        /// <summary>The most symbols of each kind a database holds: no limit here.</summary>
        const int Unlimited = 1000000;

        public int iChansMax() { return Unlimited; }
        public int iLinesMax() { return Unlimited; }
        public int iBlobsMax() { return Unlimited; }
        public int iUsersMax() { return Unlimited; }

        public void LockSymb(int symb, int mode) { LockSymb(symb, mode, -1); }

        /// <summary>Sets the fid start and increment of a channel on a line.</summary>
        public void SetFid(int line, int chan, double start, double incr)
        {
            Line(line);
            Chan(chan);
            GdbChanData d = Data.Get(line, chan, true);
            d.Start = start;
            d.Incr = incr;
            Data.Dirty = true;
        }

        /// <summary>The number of values of a channel on a line.</summary>
        public int iGetLength(int line, int chan)
        {
            Line(line);
            Chan(chan);
            GdbChanData d = Data.Get(line, chan, false);
            return d == null ? 0 : d.Rows;
        }

        /// <summary>1 when no channel of the line holds data.</summary>
        public int iIsLineEmpty(int line)
        {
            Line(line);
            return Data.Chans.Any(c => { GdbChanData d = Data.Get(line, c.Handle, false); return d != null && d.Rows > 0; }) ? 0 : 1;
        }

        /// <summary>One value of a channel on a line (a dummy past its end).</summary>
        public double rGetChanReal(int line, int chan, int index)
        {
            using (CVV vv = CVV.Create(1, 0))
            {
                GetChanVV(line, chan, vv);
                return vv.rGetReal(index);
            }
        }

        /// <summary>Copies the data of a channel on a line into another channel.</summary>
        public void CopyData(int line, int fromChan, int toChan)
        {
            using (CVV vv = CVV.CreateExt(iGetChanType(fromChan), 0))
            {
                GetChanVV(line, fromChan, vv);
                PutChanVV(line, toChan, vv);
            }
        }

        /// <summary>Creates in another database a channel defined as a channel of this one; returns its handle there.</summary>
        public int DupSymbAcross(CDB dest, int symb)
        {
            GdbSymb c = Chan(symb);
            int h = dest.CreateSymbEx(c.Name, GdbSymb.CHAN, 0, c.Type, c.Array);
            GdbSymb n = dest.Data.Symb(h);
            n.Width = c.Width; n.Decimals = c.Decimals; n.Units = c.Units; n.Class = c.Class; n.Label = c.Label; n.Format = c.Format;
            return h;
        }

        /// <summary>Lists the channels of a class: name and handle.</summary>
        public void ClassChanLST(CLST lst, string cls)
        {
            lst.Clear();
            foreach (GdbSymb s in Data.Chans.Where(s => s.Class.Equals(cls, StringComparison.OrdinalIgnoreCase)))
                lst.AddItem(s.Name, s.Handle.ToString(CultureInfo.InvariantCulture));
        }

        public void AddRealComment(string name, double value, int indent)
        {
            AddComment(name, CVV.IsDummy(value) ? "*" : CVV.Format(value), indent);
        }
    }

    public partial class CVV
    {
        public static CVV Create(FE_VV type) { return Create((int)type, 0); }

        /// <summary>Fills index with the order of this vector's values, smallest first (this vector stays).</summary>
        public void SortIndex(CVV index)
        {
            var order = Enumerable.Range(0, iLength()).OrderBy(i => IsDummy(Value(i)) ? double.MaxValue : Value(i)).ToList();
            index.SetAll(order.Select(i => (double)i).ToList());
        }

        /// <summary>Reorders another vector by this index vector: vv[i] becomes vv[index[i]].</summary>
        public void IndexOrder(CVV vv)
        {
            using (CVV copy = CVV.CreateExt(vv.Type, 0))
            {
                copy.Copy(vv);
                for (int i = 0; i < iLength() && i < vv.iLength(); i++)
                {
                    int k = iGetInt(i);
                    if (k < 0 || k >= copy.iLength()) continue;
                    if (vv.IsString) vv.Str[i] = copy.Str[k]; else vv.Num[i] = copy.Num[k];
                }
            }
        }
    }

    public partial class CVA
    {
        /// <summary>Strings of a string array, by row * width + column.</summary>
        internal readonly Dictionary<int, string> Strs = new Dictionary<int, string>();

        public void SetString(int row, int col, string value) { SetReal(row, col, CVV.ParseReal(value)); if (row >= 0 && col >= 0 && col < iWidth()) Strs[row * iWidth() + col] = value ?? ""; }

        internal string GetStr(int row, int col) { string s; return Strs.TryGetValue(row * iWidth() + col, out s) ? s : ""; }
    }
}
