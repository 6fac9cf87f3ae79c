// Stand-in for the processing library's target masking (not the real library), written from its
// caller (uceanalysetarget): the background statistics of a channel away from the targets.
using GeoEngine.Core.GXNet;

namespace Ixritra.PS.GXNet
{
    public static partial class CCSLIB
    {
        /// <summary>Adds to the statistics the values of channel s on the selected lines at the points
        /// farther than the radius from every target (tx, ty). Returns 0, or 1 when the radius is negative
        /// (not set).</summary>
        public static int iMaskTargets_DU(CDB db, int x, int y, int s, int mode, CVV tx, CVV ty, double radius, string mask, ref CST st)
        {
            if (radius < 0) return 1;
            using (CVV xv = CVV.Create(1, 0))
            using (CVV yv = CVV.Create(1, 0))
            using (CVV sv = CVV.Create(1, 0))
                for (int line = db.FirstSelLine(); db.iIsLineValid(line) == 1; line = db.NextSelLine(line))
                {
                    db.GetChanVV(line, x, xv);
                    db.GetChanVV(line, y, yv);
                    db.GetChanVV(line, s, sv);
                    for (int i = 0; i < sv.iLength(); i++)
                    {
                        double a = xv.rGetReal(i), b = yv.rGetReal(i);
                        if (CVV.IsDummy(a) || CVV.IsDummy(b)) continue;
                        bool near = false;
                        for (int k = 0; k < tx.iLength() && !near; k++)
                        {
                            double dx = tx.rGetReal(k) - a, dy = ty.rGetReal(k) - b;
                            near = !CVV.IsDummy(tx.rGetReal(k)) && !CVV.IsDummy(ty.rGetReal(k)) && dx * dx + dy * dy <= radius * radius;
                        }
                        if (!near) st.DataReal(sv.rGetReal(i));
                    }
                }
            return 0;
        }
    }
}
