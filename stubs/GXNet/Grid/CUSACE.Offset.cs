// Stand-in for a routine of the wider product's UXO library (not the real library), written from
// its caller (UxoOffsetCorrection): the threshold correction of the GPS positions.
using System;
using GeoEngine.Core.GXNet;

namespace Ixritra.UXO.GXNet
{
    public static partial class CUSACE
    {
        /// <summary>
        /// Threshold correction of X and Y from their backups, on each selected line: a sample that
        /// lies less than threshold away from the last kept position repeats it and is replaced by
        /// linear interpolation between the kept positions around it. Samples after the last kept
        /// position stay as they are. Returns 0.
        /// </summary>
        public static int iThresholdCorr_DU(CDB db, int x, int y, int xBackup, int yBackup, double threshold)
        {
            using (CVV vx = CVV.Create(1, 0), vy = CVV.Create(1, 0))
            {
                for (int line = db.FirstSelLine(); line != CDB.NULLSYMB; line = db.NextSelLine(line))
                {
                    db.GetChanVV(line, xBackup, vx);
                    db.GetChanVV(line, yBackup, vy);
                    double[] px = vx.ToArray(), py = vy.ToArray();
                    int n = Math.Min(px.Length, py.Length), last = -1;
                    for (int i = 0; i < n; i++)
                    {
                        if (CVV.IsDummy(px[i]) || CVV.IsDummy(py[i])) continue;
                        if (last >= 0 && threshold > 0 && threshold != CSYS.rDUMMY &&
                            Math.Sqrt((px[i] - px[last]) * (px[i] - px[last]) + (py[i] - py[last]) * (py[i] - py[last])) < threshold)
                            continue;
                        for (int k = last + 1; last >= 0 && k < i; k++)
                        {
                            double f = (double)(k - last) / (i - last);
                            vx.Put(k, px[last] + f * (px[i] - px[last]));
                            vy.Put(k, py[last] + f * (py[i] - py[last]));
                        }
                        last = i;
                    }
                    db.PutChanVV(line, x, vx);
                    db.PutChanVV(line, y, vy);
                }
            }
            return 0;
        }
    }
}
