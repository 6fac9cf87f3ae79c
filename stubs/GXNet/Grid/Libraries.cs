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
    }
}
