// Stand-in for a routine of the wider product's UXO library (not the real library): the heading
// correction of a channel from a heading table, written from its caller (uceheading).
using System;
using System.Collections.Generic;
using GeoEngine.Core.GXNet;

namespace Ixritra.UXO.GXNet
{
    public static partial class CUSACE
    {
        /// <summary>Heading correction of a channel: the table's fields DIRECTION (degrees) and
        /// CORRECTION (the first two fields when not so named) give the correction by travel
        /// direction; the correction at the line's direction, interpolated round the circle, is
        /// added to the input channel into the output channel.</summary>
        public static void Head_DU(CDB db, int line, int input, int output, CTB table, double direction)
        {
            int fd = table.iFindField("DIRECTION"), fc = table.iFindField("CORRECTION");
            if (fd < 0 || fc < 0) { fd = 0; fc = 1; }
            var pts = new List<KeyValuePair<double, double>>();
            for (int r = 0; r < table.iRecords(); r++)
            {
                double d = table.rGetReal(r, fd), c = table.rGetReal(r, fc);
                if (!CVV.IsDummy(d) && !CVV.IsDummy(c)) pts.Add(new KeyValuePair<double, double>(((d % 360) + 360) % 360, c));
            }
            if (pts.Count == 0) CSYS.Abort("The heading table has no direction and correction values.");
            pts.Sort((a, b) => a.Key.CompareTo(b.Key));
            double dir = ((direction % 360) + 360) % 360, corr = pts[0].Value;
            // the neighbours below and above the direction, wrapping round 360
            int hi = pts.FindIndex(p => p.Key >= dir);
            KeyValuePair<double, double> p0, p1;
            if (hi < 0) { p0 = pts[pts.Count - 1]; p1 = new KeyValuePair<double, double>(pts[0].Key + 360, pts[0].Value); }
            else if (hi == 0) { p0 = new KeyValuePair<double, double>(pts[pts.Count - 1].Key - 360, pts[pts.Count - 1].Value); p1 = pts[0]; }
            else { p0 = pts[hi - 1]; p1 = pts[hi]; }
            if (p1.Key > p0.Key) corr = p0.Value + (p1.Value - p0.Value) * (dir - p0.Key) / (p1.Key - p0.Key);
            else corr = p1.Value;
            using (CVV vv = CVV.Create(1, 0))
            {
                db.GetChanVV(line, input, vv);
                for (int i = 0; i < vv.iLength(); i++)
                    if (!CVV.IsDummy(vv.rGetReal(i))) vv.SetReal(i, vv.rGetReal(i) + corr);
                db.PutChanVV(line, output, vv);
            }
        }
    }
}
