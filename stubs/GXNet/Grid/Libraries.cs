// Stand-ins for routines of the wider product's libraries (not the real libraries): CUSACE (UXO
// tools). The routines that do a job's own computation (CUSACE, CUXA, CCSLIB) are in files of
// their own beside this one: CUSACE.*.cs, CUXA.*.cs, CCSLIB.*.cs.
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
    }
}
