// Stand-in for the UXO tools' stacked-profile drawing (not the real library): the profiles go into
// the map file as records (nothing is rendered).
using GeoEngine.Core.GXNet;

namespace Ixritra.UXO.GXNet
{
    public static partial class CUSACE
    {
        /// <summary>Draws the profiles of the stack from a line into the map (view "STACK_0"): a
        /// POLYLINE or SYMBOLs a profile, in a group of its name.</summary>
        public static void DrawProfile_MSTK(CMSTK mstk, CDB db, int line, CMAP map) { mstk.Draw(db, line, map); }
    }
}
