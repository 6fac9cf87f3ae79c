// Stand-in for a routine of the wider product's processing library (not the real library): the
// base station correction of a magnetic channel, written from its caller (uceMagbase).
using System;
using System.Collections.Generic;
using GeoEngine.Core.GXNet;

namespace Ixritra.PS.GXNet
{
    public static partial class CCSLIB
    {
        /// <summary>Base station correction on the selected lines. The base readings (table field
        /// magCol, at the time of field timeCol, hh:mm:ss or hours, plus the date of field dateCol
        /// when it is above -1; dateFormat 3, 6, 7 year, day or month first, 0 a number of years)
        /// are interpolated at the survey time (channel time, plus channel date when both dates are
        /// given) into channel name, and chan is magBase less the base's difference from its mean.
        /// Samples outside the base times are dummies. correction returns the base mean; error the
        /// number of samples outside, with a message in text.</summary>
        public static void IBaseMagCorrection_DU(CDB db, int magBase, int date, int time, int chan, int name, int fidTime, CLTB table,
            int magCol, int dateCol, int timeCol, int dateFormat, ref int error, ref double correction, ref double fid, ref string text, double tolerance)
        {
            bool dated = dateCol > -1 && date != -1 && dateFormat != CSYS.iDUMMY;
            var basePts = new List<KeyValuePair<double, double>>();
            for (int r = 0; r < table.iRecords(); r++)
            {
                string s = "";
                table.IGetString(r, timeCol, ref s);
                double t = CSTR.rScanTime(s, 1), m = table.rGetReal(r, magCol), d = 0;
                if (dated)
                {
                    table.IGetString(r, dateCol, ref s);
                    d = dateFormat == 0 ? CSTR.rScanR(s) : CSTR.rScanDate(s, dateFormat == 3 ? 1 : dateFormat == 6 ? 2 : 3);
                }
                if (!CVV.IsDummy(t) && !CVV.IsDummy(m) && !CVV.IsDummy(d)) basePts.Add(new KeyValuePair<double, double>(d * 365.0 * 24.0 + t, m));
            }
            error = 0;
            if (basePts.Count == 0) { error = 1; text = "No base station readings."; return; }
            basePts.Sort((a, b) => a.Key.CompareTo(b.Key));
            double mean = 0;
            foreach (var p in basePts) mean += p.Value;
            correction = mean /= basePts.Count;
            using (CVV mag = CVV.Create(1, 0))
            using (CVV tv = CVV.Create(1, 0))
            using (CVV dv = CVV.Create(1, 0))
            using (CVV bv = CVV.Create(1, 0))
                for (int line = db.FirstSelLine(); db.iIsLineValid(line) == 1; line = db.NextSelLine(line))
                {
                    db.GetChanVV(line, magBase, mag);
                    db.GetChanVV(line, time, tv);
                    if (dated) db.GetChanVV(line, date, dv);
                    bv.SetLen(mag.iLength());
                    for (int i = 0; i < mag.iLength(); i++)
                    {
                        double t = tv.rGetReal(i);
                        if (dated && !CVV.IsDummy(t)) t = CVV.IsDummy(dv.rGetReal(i)) ? CSYS.rDUMMY : dv.rGetReal(i) * 365.0 * 24.0 + t;
                        double b = CVV.IsDummy(t) ? CSYS.rDUMMY : Interpolate(basePts, t);
                        if (CVV.IsDummy(b)) error++;
                        bv.SetReal(i, b);
                        mag.SetReal(i, CVV.IsDummy(b) || CVV.IsDummy(mag.rGetReal(i)) ? CSYS.rDUMMY : mag.rGetReal(i) - (b - mean));
                    }
                    db.PutChanVV(line, name, bv);
                    db.PutChanVV(line, chan, mag);
                }
            if (error > 0) text = error + " survey samples are outside the base station times.";
        }

        /// <summary>The value at t between the points (sorted by time), or a dummy outside them.</summary>
        static double Interpolate(List<KeyValuePair<double, double>> pts, double t)
        {
            if (t < pts[0].Key || t > pts[pts.Count - 1].Key) return CSYS.rDUMMY;
            int hi = pts.FindIndex(p => p.Key >= t);
            if (pts[hi].Key == t || hi == 0) return pts[hi].Value;
            var a = pts[hi - 1];
            var b = pts[hi];
            return a.Value + (b.Value - a.Value) * (t - a.Key) / (b.Key - a.Key);
        }
    }
}
