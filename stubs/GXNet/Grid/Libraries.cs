// Stand-ins for routines of the wider product's libraries (not the real libraries): CUSACE and
// CUXA (UXO tools) and CCSLIB (processing library). Where a routine does a job's own computation
// its body is still plain where it says so: it returns success and leaves the data as it was.
using System;
using System.IO;
using GeoEngine.Core.GXNet;
using StandIn;

namespace Ixritra.UXO.GXNet
{
    public static partial class CUSACE
    {
        /// <summary>The colour-rescale (redraw) flag of the host, kept in the settings.</summary>
        public static void GetRedrawFlag(ref int flag)
        {
            flag = CSYS.iGetInt("CUSACE", "REDRAW_FLAG");
            if (flag == CSYS.iDUMMY) flag = 0;
        }

        public static void SetRedrawFlag(int flag) { CSYS.SetInt("CUSACE", "REDRAW_FLAG", flag); }

        /// <summary>The Access database of the project (UCESETUP.DIDDB): 1 when it is set and exists, else 0.</summary>
        public static int IiGetAccessDbName_SYS(ref string name)
        {
            string s = Session.Get("UCESETUP", "DIDDB") ?? "";
            if (s == "" || !File.Exists(s)) return 0;
            name = s;
            return 1;
        }

        /// <summary>Draws the profiles of the stack from a line into the map (view "STACK_0").</summary>
        public static void DrawProfile_MSTK(CMSTK mstk, CDB db, int line, CMAP map) { mstk.Draw(db, line, map); }


        /// <summary>Width and half width of the peak at an index. Plain for now: returns 0, widths unchanged.</summary>
        public static int iPeakWidth_VV(CVV x, CVV y, CVV data, int index, double baseLevel, ref double width, ref double halfWidth) { return 0; }

    }

    public static partial class CUXA
    {
        /// <summary>Starts the batch target fitter on the database (an outside program): prints that it would. Returns 0.</summary>
        public static int iLaunchAddReviewBatch_DB(CDB db, CVV comments, CVV comments2, CVV channels, CVV channels1)
        {
            string name = "";
            db.IGetName(0, ref name);
            Session.Print("RUN", "batch target fitting of " + name);
            return 0;
        }
    }
}

namespace Ixritra.PS.GXNet
{
    public static partial class CCSLIB
    {
        /// <summary>Bins the survey database into cells. Plain for now: returns 0, data unchanged.</summary>
        public static int iBinSite_DU(string gdb, ref double date, double cellSize, CPLY area) { return 0; }

        /// <summary>A shortest route through the nodes of a distance table. Plain for now: returns 0, no route.</summary>
        public static int iGetShortestPath_DU(int nodes, CVV distances, double option, CVV route) { return 0; }

        /// <summary>1 when the point is outside the polygons, 0 when inside.</summary>
        public static int iClipPoint_PLY(CPLY ply, double x, double y) { return ply.Inside(x, y) ? 0 : 1; }

        /// <summary>Adds to the statistics the values of channel s on the selected lines at the points
        /// farther than the radius from every target (tx, ty). Returns 0.</summary>
        public static int iMaskTargets_DU(CDB db, int x, int y, int s, int mode, CVV tx, CVV ty, double radius, string mask, ref CST st)
        {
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
