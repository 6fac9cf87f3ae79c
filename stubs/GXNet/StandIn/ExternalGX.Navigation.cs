// Stand-ins for host and product GXs that the base station, latency and navigation jobs start (not
// the real GXs): the plainest version of the work each one leaves behind for its callers.
//   Ixritra.GX.NewGDB.NewGDB  (geogxnet.dll) an empty database at CREATE.NAME
using System;

namespace StandIn
{
    public static partial class ExternalGX
    {
        static void RegisterNavigation()
        {
            Add("Ixritra.GX.NewGDB.NewGDB", NewGdb);
        }

        static int NewGdb()
        {
            string name = (Session.Get("CREATE", "NAME") ?? "").Trim();
            Databases.Create(name);
            Session.Print("  NewGDB", name);
            return 0;
        }
    }
}
