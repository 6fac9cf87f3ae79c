// Stand-in for the host's vector class (not the real host API): a vector of numbers or strings
// with a fid start and increment. Numbers are kept as doubles; integer vectors round and use the
// integer dummy, strings are kept as strings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GeoEngine.Core.GXNet
{
    public partial class CVV : IDisposable
    {
        /// <summary>The element type, as the database types: 0 byte, 1 ushort, 2 short, 3 long,
        /// 4 float, 5 double, 6 uchar, 7 ulong, 8 long64, 9 ulong64; negative: a string of that many characters.</summary>
        internal int Type;
        internal List<double> Num = new List<double>();
        internal List<string> Str = new List<string>();
        double fidStart = 0, fidIncr = 1;

        internal CVV(int extType) { Type = extType; }

        /// <summary>A vector of a simple type: 0 integer, 1 real, negative a string of that many characters.</summary>
        public static CVV Create(int type, int length)
        {
            var vv = new CVV(SimpleToExt(type));
            vv.SetLen(length);
            return vv;
        }

        public static CVV Create(int type) { return Create(type, 0); }

        public static CVV Create() { return Create(1, 0); }

        /// <summary>A vector of a database element type (see Type).</summary>
        public static CVV CreateExt(int type, int length)
        {
            var vv = new CVV(type);
            vv.SetLen(length);
            return vv;
        }

        public static CVV CreateExt(int type) { return CreateExt(type, 0); }

        internal static int SimpleToExt(int type) { return type == 0 ? 3 : type == 1 ? 5 : type; }

        internal bool IsString { get { return Type < 0; } }
        internal bool IsInt { get { return Type >= 0 && Type != 4 && Type != 5; } }

        public void Dispose() { }

        public int iLength() { return IsString ? Str.Count : Num.Count; }

        public void SetLen(int length)
        {
            if (length < 0) length = 0;
            if (IsString)
            {
                while (Str.Count < length) Str.Add("");
                if (Str.Count > length) Str.RemoveRange(length, Str.Count - length);
            }
            else
            {
                double dummy = IsInt ? CSYS.iDUMMY : CSYS.rDUMMY;
                while (Num.Count < length) Num.Add(dummy);
                if (Num.Count > length) Num.RemoveRange(length, Num.Count - length);
            }
        }

        // ---- elements ----

        internal static bool IsDummy(double v) { return v == CSYS.rDUMMY || v == CSYS.iDUMMY || double.IsNaN(v); }

        internal double Value(int i)
        {
            if (i < 0 || i >= iLength()) return CSYS.rDUMMY;
            if (IsString) return ParseReal(Str[i]);
            double v = Num[i];
            return IsDummy(v) ? CSYS.rDUMMY : v;
        }

        internal static double ParseReal(string s)
        {
            double d;
            return s != null && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : CSYS.rDUMMY;
        }

        internal void Put(int i, double v)
        {
            if (i < 0) return;
            if (i >= iLength()) SetLen(i + 1);
            if (IsString) { Str[i] = IsDummy(v) ? "" : Format(v); return; }
            if (IsDummy(v)) v = IsInt ? CSYS.iDUMMY : CSYS.rDUMMY;
            else if (IsInt) v = Math.Round(v);
            Num[i] = v;
        }

        internal static string Format(double v) { return v.ToString("R", CultureInfo.InvariantCulture); }

        public double rGetReal(int i) { return Value(i); }

        public int iGetInt(int i)
        {
            double v = Value(i);
            return IsDummy(v) || v > int.MaxValue || v < int.MinValue ? CSYS.iDUMMY : (int)Math.Round(v);
        }

        public void IGetString(int i, ref string s)
        {
            if (IsString) { s = i >= 0 && i < Str.Count ? Str[i] : ""; return; }
            double v = Value(i);
            s = IsDummy(v) ? "*" : Format(v);
        }

        public void SetReal(int i, double v) { Put(i, v); }

        public void SetInt(int i, int v) { Put(i, v == CSYS.iDUMMY ? CSYS.rDUMMY : v); }

        public void SetString(int i, string s)
        {
            if (i < 0) return;
            if (!IsString) { Put(i, ParseReal(s)); return; }
            if (i >= Str.Count) SetLen(i + 1);
            Str[i] = s ?? "";
        }

        /// <summary>Sets n elements from start (n &lt; 0: to the end).</summary>
        public void SetRealN(int start, int n, double v)
        {
            int end = n < 0 ? iLength() : start + n;
            for (int i = start; i < end; i++) Put(i, v);
        }

        public void SetIntN(int start, int n, int v) { SetRealN(start, n, v == CSYS.iDUMMY ? CSYS.rDUMMY : v); }

        public void SetStringN(int start, int n, string s)
        {
            int end = n < 0 ? iLength() : start + n;
            for (int i = start; i < end; i++) SetString(i, s);
        }

        public void FillReal(double v) { SetRealN(0, -1, v); }
        public void FillInt(int v) { SetIntN(0, -1, v); }
        public void FillString(string s) { SetStringN(0, -1, s); }

        // ---- fids ----

        public double rGetFidStart() { return fidStart; }
        public double rGetFidIncr() { return fidIncr; }
        public void SetFidStart(double start) { fidStart = start; }
        public void SetFidIncr(double incr) { fidIncr = incr; }

        /// <summary>Takes the fid start and increment of another vector.</summary>
        public void ReFidVV(CVV other) { fidStart = other.fidStart; fidIncr = other.fidIncr; }

        // ---- whole-vector operations ----

        /// <summary>Copies another vector into this one (values and fids; the type stays).</summary>
        public void Copy(CVV src)
        {
            SetLen(0);
            for (int i = 0; i < src.iLength(); i++) CopyElement(src, i, i);
            SetLen(src.iLength());
            ReFidVV(src);
        }

        /// <summary>Copies n elements of src from srcStart to dest onwards.</summary>
        public void Copy2(int dest, CVV src, int srcStart, int n)
        {
            for (int i = 0; i < n; i++)
                if (srcStart + i < src.iLength()) CopyElement(src, srcStart + i, dest + i);
        }

        void CopyElement(CVV src, int from, int to)
        {
            if (IsString) { string s = ""; src.IGetString(from, ref s); SetString(to, src.IsString ? s : (s == "*" ? "" : s)); }
            else Put(to, src.Value(from));
        }

        /// <summary>Appends another vector.</summary>
        public void Append(CVV src)
        {
            int n = iLength();
            for (int i = 0; i < src.iLength(); i++) CopyElement(src, i, n + i);
        }

        public void Reverse()
        {
            if (IsString) Str.Reverse(); else Num.Reverse();
        }

        /// <summary>v = v * mult + add, dummies stay.</summary>
        public void Trans(double add, double mult)
        {
            for (int i = 0; i < iLength(); i++)
            {
                double v = Value(i);
                if (!IsDummy(v)) Put(i, v * mult + add);
            }
        }

        /// <summary>result = this - b, element by element.</summary>
        public void Subtract(CVV b, CVV result) { result.Combine(1, this, -1, b); }

        /// <summary>result = this + b, element by element.</summary>
        public void Add(CVV b, CVV result) { result.Combine(1, this, 1, b); }

        /// <summary>result = fa * this + fb * b, element by element.</summary>
        public void Add2(double fa, CVV b, double fb, CVV result) { result.Combine(fa, this, fb, b); }

        void Combine(double fa, CVV a, double fb, CVV b)
        {
            int n = Math.Min(a.iLength(), b.iLength());
            var r = new double[n];
            for (int i = 0; i < n; i++)
            {
                double x = a.Value(i), y = b.Value(i);
                r[i] = IsDummy(x) || IsDummy(y) ? CSYS.rDUMMY : fa * x + fb * y;
            }
            SetLen(n);
            for (int i = 0; i < n; i++) Put(i, r[i]);
            ReFidVV(a);
        }

        /// <summary>The first dummy (mode 0) or non-dummy (mode 1) from start to end, or -1.
        /// A negative step searches from the end.</summary>
        public int iFindDum(int start, int end, int nonDummy, int backwards)
        {
            for (int k = 0; k <= end - start; k++)
            {
                int i = backwards != 0 ? end - k : start + k;
                if (IsDummy(Value(i)) == (nonDummy == 0)) return i;
            }
            return -1;
        }

        public int iCountDummies() { return iCountDummies(0, -1); }

        /// <summary>The dummies among n elements from start (n &lt; 0: to the end).</summary>
        public int iCountDummies(int start, int n)
        {
            int end = n < 0 ? iLength() : Math.Min(iLength(), start + n), count = 0;
            for (int i = start; i < end; i++)
                if (IsDummy(Value(i))) count++;
            return count;
        }

        /// <summary>Sorts the values: order 0 ascending, 1 descending (dummies last).</summary>
        public void Sort(int order)
        {
            if (IsString)
            {
                Str.Sort(StringComparer.Ordinal);
                if (order == 1) Str.Reverse();
                return;
            }
            var valid = Num.Where(v => !IsDummy(v)).OrderBy(v => v).ToList();
            if (order == 1) valid.Reverse();
            int dummies = Num.Count - valid.Count;
            Num.Clear();
            Num.AddRange(valid);
            for (int i = 0; i < dummies; i++) Num.Add(IsInt ? CSYS.iDUMMY : CSYS.rDUMMY);
        }

        /// <summary>False: a vector here always exists.</summary>
        public bool bIsNull() { return false; }

        /// <summary>Minimum and maximum of the valid values (dummies when there are none).</summary>
        public void RangeDouble(ref double min, ref double max)
        {
            min = CSYS.rDUMMY; max = CSYS.rDUMMY;
            for (int i = 0; i < iLength(); i++)
            {
                double v = Value(i);
                if (IsDummy(v)) continue;
                if (min == CSYS.rDUMMY || v < min) min = v;
                if (max == CSYS.rDUMMY || v > max) max = v;
            }
        }

        /// <summary>The index of the largest valid value (-1 when none); the value is returned too.</summary>
        public int iIndexMax(ref double max)
        {
            int idx = -1;
            for (int i = 0; i < iLength(); i++)
            {
                double v = Value(i);
                if (!IsDummy(v) && (idx < 0 || v > max)) { idx = i; max = v; }
            }
            return idx;
        }

        /// <summary>Fills an index vector 0..n-1.</summary>
        public void InitIndex(int n)
        {
            SetLen(n);
            for (int i = 0; i < n; i++) Put(i, i);
        }

        /// <summary>Writes the values of data at the positions given by index into this vector.</summary>
        public void IndexInsert(CVV data, CVV index)
        {
            for (int i = 0; i < index.iLength() && i < data.iLength(); i++)
            {
                int k = index.iGetInt(i);
                if (k != CSYS.iDUMMY) CopyElement(data, i, k);
            }
        }

        /// <summary>Dummies the elements where mask is dummy.</summary>
        public void Mask(CVV mask)
        {
            for (int i = 0; i < iLength(); i++)
                if (i >= mask.iLength() || IsDummy(mask.Value(i))) Put(i, CSYS.rDUMMY);
        }

        /// <summary>Adds the values to the statistics.</summary>
        public static void Statistics(CST st, CVV vv)
        {
            for (int i = 0; i < vv.iLength(); i++) st.DataReal(vv.Value(i));
        }

        internal double[] ToArray()
        {
            var a = new double[iLength()];
            for (int i = 0; i < a.Length; i++) a[i] = Value(i);
            return a;
        }

        internal void SetAll(IList<double> values)
        {
            SetLen(values.Count);
            for (int i = 0; i < values.Count; i++) Put(i, values[i]);
        }
    }
}
