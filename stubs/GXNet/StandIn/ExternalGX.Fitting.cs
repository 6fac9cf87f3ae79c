// Stand-in for the host's dbsubset GX (not the real one): a copy of the current database with the
// chosen lines and channels.
using System;
using System.IO;
using System.Linq;
using Ixritra.Desktop.GXNet;

namespace StandIn
{
    public static partial class ExternalGX
    {
        static void RegisterFitting()
        {
            Add("dbsubset", DbSubset);
        }

        /// <summary>Writes the current database to DBSUBSET NAME with the lines and channels named in
        /// DBSUBSET LINES and CHANNELS ("All", or names separated by commas or semicolons).
        /// Returns 1 when there is no current database or no name.</summary>
        static int DbSubset()
        {
            string name = Session.Get("DBSUBSET", "NAME") ?? "";
            if (CEDB.iHaveCurrent() == 0 || name.Trim() == "") return 1;
            GdbData db = CEDB.Current().Data;
            string path = Databases.FullPath(name), orig = db.Path;
            bool dirty = db.Dirty;
            db.Path = path;
            try { db.Write(); }
            finally { db.Path = orig; db.Dirty = dirty; }
            GdbData copy = GdbData.Read(path);
            Func<string, string[]> names = key =>
            {
                string v = Text("DBSUBSET", key);
                return v == "" || v.Equals("All", StringComparison.OrdinalIgnoreCase) ? null : v.Split(',', ';').Select(s => s.Trim()).ToArray();
            };
            string[] lines = names("LINES"), chans = names("CHANNELS");
            foreach (GdbSymb s in copy.Symbs.Where(s => s != null).ToList())
                if ((s.IsLine ? lines : chans) != null && !(s.IsLine ? lines : chans).Contains(s.Name, StringComparer.OrdinalIgnoreCase))
                    copy.Remove(s);
            copy.Write();
            Session.Print("  dbsubset", db.Path + " -> " + path);
            return 0;
        }
    }
}
