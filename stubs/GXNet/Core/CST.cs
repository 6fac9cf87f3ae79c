// Stand-in for the host's statistics class (not the real host API): collects values and gives
// their statistics by info code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GeoEngine.Core.GXNet
{
    public partial class CST : IDisposable
    {
        /// <summary>Info codes for rGetInfo.</summary>
        public enum eST_PARAM
        {
            STAT_ITEMS = 0, STAT_NPOS = 1, STAT_NZERO = 2, STAT_MIN = 3, STAT_MAX = 4, STAT_RANGE = 5,
            STAT_MEAN = 6, STAT_MEDIAN = 7, STAT_MODE = 8, STAT_GEOMEAN = 9, STAT_VARIANCE = 10,
            STAT_STDDEV = 11, STAT_STDERR = 12, STAT_SUM = 16, STAT_RMS = 20, STAT_DUMMIES = 21
        }

        readonly List<double> values = new List<double>();
        int dummies;

        public static CST Create() { return new CST(); }
        /// <summary>Statistics that keep every value (median and mode exact): the same here.</summary>
        public static CST CreateExact() { return new CST(); }
        public void Dispose() { }

        public void Reset() { values.Clear(); dummies = 0; }

        public void DataReal(double v)
        {
            if (CVV.IsDummy(v)) dummies++; else values.Add(v);
        }

        public void DataVV(CVV vv) { CVV.Statistics(this, vv); }

        /// <summary>The median of values in ascending order (the mean of the two middle ones when their number is even).</summary>
        internal static double Median(IList<double> sorted)
        {
            int n = sorted.Count;
            return n % 2 == 1 ? sorted[n / 2] : (sorted[n / 2 - 1] + sorted[n / 2]) / 2;
        }

        /// <summary>A statistic of the values (a dummy when it has no value).</summary>
        public double rGetInfo(int info)
        {
            int n = values.Count;
            switch ((eST_PARAM)info)
            {
                case eST_PARAM.STAT_ITEMS: return n;
                case eST_PARAM.STAT_NPOS: return values.Count(v => v > 0);
                case eST_PARAM.STAT_NZERO: return values.Count(v => v != 0);
                case eST_PARAM.STAT_DUMMIES: return dummies;
            }
            if (n == 0) return CSYS.rDUMMY;
            double mean = values.Average();
            double var = n > 1 ? values.Sum(v => (v - mean) * (v - mean)) / (n - 1) : 0;
            switch ((eST_PARAM)info)
            {
                case eST_PARAM.STAT_MIN: return values.Min();
                case eST_PARAM.STAT_MAX: return values.Max();
                case eST_PARAM.STAT_RANGE: return values.Max() - values.Min();
                case eST_PARAM.STAT_MEAN: return mean;
                case eST_PARAM.STAT_MEDIAN: return Median(values.OrderBy(v => v).ToList());
                case eST_PARAM.STAT_MODE: return values.GroupBy(v => v).OrderByDescending(g => g.Count()).First().Key;
                case eST_PARAM.STAT_GEOMEAN: return values.All(v => v > 0) ? Math.Exp(values.Average(v => Math.Log(v))) : CSYS.rDUMMY;
                case eST_PARAM.STAT_VARIANCE: return var;
                case eST_PARAM.STAT_STDDEV: return Math.Sqrt(var);
                case eST_PARAM.STAT_STDERR: return Math.Sqrt(var / n);
                case eST_PARAM.STAT_SUM: return values.Sum();
                case eST_PARAM.STAT_RMS: return Math.Sqrt(values.Average(v => v * v));
                default: return CSYS.rDUMMY;
            }
        }
    }
}
