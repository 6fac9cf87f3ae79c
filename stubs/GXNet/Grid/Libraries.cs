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

        /// <summary>Heading correction of a channel from a heading table. Plain for now: the output is not changed.</summary>
        public static void Head_DU(CDB db, int line, int input, int output, CTB table, double direction) { }
    }
}

namespace Ixritra.PS.GXNet
{
    public static partial class CCSLIB
    {
        /// <summary>Base station correction of a channel from the base table. Plain for now: returns, data unchanged.</summary>
        public static void IBaseMagCorrection_DU(CDB db, int magBase, int date, int time, int chan, int name, int fidTime, CLTB table,
            int magCol, int dateCol, int timeCol, int dateFormat, ref int error, ref double correction, ref double fid, ref string text, double tolerance) { }
    }
}
