// Stand-in for the product library's peak width routine (not the real library), written from its
// caller (uceanompick): the width of a peak along the line where the data crosses a level.
using System;
using GeoEngine.Core.GXNet;

namespace Ixritra.UXO.GXNet
{
    public static partial class CUSACE
    {
        /// <summary>Width and half width of the peak of data at index: the distance along the line
        /// (x, y) between the points on either side where the data falls to the base level, and to
        /// the level half way between base and peak. Crossings are interpolated between samples; a
        /// side with no crossing ends at its last valid sample. Returns 0, or 1 when the index or the
        /// peak value is not valid.</summary>
        public static int iPeakWidth_VV(CVV x, CVV y, CVV data, int index, double baseLevel, ref double width, ref double halfWidth)
        {
            int n = data.iLength();
            if (index < 0 || index >= n || x.iLength() < n || y.iLength() < n) return 1;
            double peak = data.rGetReal(index);
            if (CVV.IsDummy(peak) || CVV.IsDummy(baseLevel)) return 1;
            // Distance along the line at each sample (dummy positions take the previous distance).
            var along = new double[n];
            double px = CSYS.rDUMMY, py = CSYS.rDUMMY;
            for (int i = 0; i < n; i++)
            {
                double a = x.rGetReal(i), b = y.rGetReal(i);
                along[i] = i == 0 ? 0 : along[i - 1];
                if (CVV.IsDummy(a) || CVV.IsDummy(b)) continue;
                if (!CVV.IsDummy(px)) along[i] += Math.Sqrt((a - px) * (a - px) + (b - py) * (b - py));
                px = a; py = b;
            }
            width = Across(data, along, index, baseLevel);
            halfWidth = Across(data, along, index, baseLevel + (peak - baseLevel) / 2.0);
            return 0;
        }

        static double Across(CVV data, double[] along, int index, double level)
        {
            return Side(data, along, index, level, 1) - Side(data, along, index, level, -1);
        }

        /// <summary>The distance along the line where the data, going from the peak in direction step, falls to the level.</summary>
        static double Side(CVV data, double[] along, int index, double level, int step)
        {
            int last = index;
            for (int i = index + step; i >= 0 && i < along.Length; i += step)
            {
                double v = data.rGetReal(i);
                if (CVV.IsDummy(v)) break;
                if (v <= level)
                {
                    double u = data.rGetReal(last);
                    double t = u == v ? 0 : (u - level) / (u - v);
                    return along[last] + t * (along[i] - along[last]);
                }
                last = i;
            }
            return along[last];
        }
    }
}
