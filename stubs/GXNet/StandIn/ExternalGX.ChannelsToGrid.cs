// Stand-in for the wider product's channels-to-grids GX, geogxnet.dll(Ixritra.GX.GridUtils.ChannelsToGrid;Run)
// (not the real GX; no dialog): grids each channel named in CHANTOGRIDS.CHANNELS_STRING (comma-separated)
// of the current database with the plain rangrid, cell size CHANTOGRIDS.CELL_SIZE_DOUBLE, into
// <GRID_PREFIX_STRING><channel><GRID_SUFFIX_STRING>.grd in the project folder. It then writes the
// control file of the method (CHANTOGRIDS.GRIDING_METHOD: Rangrid, the default, _rangrid.con;
// Bigrid, _bigrid.con) in the project folder and the database REG keys CHANTOGRIDS_CAHNNEL_COUNT_INT
// and CHANTOGRIDS_CAHNNEL_<i> naming the gridded channels.
using System;
using System.IO;
using System.Linq;
using Ixritra.Desktop.GXNet;

namespace StandIn
{
    public static partial class ExternalGX
    {
        static void RegisterChannelsToGrid()
        {
            Add("Ixritra.GX.GridUtils.ChannelsToGrid", ChannelsToGrid);
        }

        static int ChannelsToGrid()
        {
            const string G = "CHANTOGRIDS";
            string method = Session.Get(G, "GRIDING_METHOD") ?? "";
            if (method.Trim() == "") Session.Set(G, "GRIDING_METHOD", method = "Rangrid");
            string[] chans = (Session.Get(G, "CHANNELS_STRING") ?? "").Split(',').Select(c => c.Trim()).Where(c => c != "").ToArray();
            if (chans.Length == 0) Session.Error("ChannelsToGrid: no channels to grid (CHANTOGRIDS.CHANNELS_STRING).");
            string prefix = Text(G, "GRID_PREFIX_STRING"), suffix = Text(G, "GRID_SUFFIX_STRING");
            Session.Set("RANGRID", "CS", Session.Get(G, "CELL_SIZE_DOUBLE") ?? "");
            foreach (string chan in chans)
            {
                Session.Set("RANGRID", "CHAN", chan);
                Session.Set("RANGRID", "GRID", Path.Combine(Session.ProjectDir, prefix + chan + suffix + ".grd"));
                if (Run("rangrid") != 0) return 1;
            }
            bool bigrid = method.Trim().StartsWith("bi", StringComparison.OrdinalIgnoreCase);
            File.WriteAllText(Path.Combine(Session.ProjectDir, bigrid ? "_bigrid.con" : "_rangrid.con"),
                "CHAN=" + string.Join(",", chans) + "\nCS=" + Session.Get("RANGRID", "CS") + "\n");
            GdbData db = CEDB.Current().Data;
            db.Reg["CHANTOGRIDS_CAHNNEL_COUNT_INT"] = chans.Length.ToString();
            for (int i = 0; i < chans.Length; i++) db.Reg["CHANTOGRIDS_CAHNNEL_" + i] = chans[i];
            db.Dirty = true;
            return Report(G, "GRIDING_METHOD", "CELL_SIZE_DOUBLE", "CHANNELS_STRING");
        }
    }
}
