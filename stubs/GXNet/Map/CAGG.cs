// Stand-in for the host's image aggregates and colour zonings (not the real host API). An
// aggregate lists grid layers; a view draws it as AGG records of the map file (nothing is
// rendered). A zoning (ITR) is a list of zone values: a grid layer gets ten equal zones over the
// grid's range (from CIMU.GridStatExt; 1..10 when the grid cannot be read). Its file (SaveA,
// LoadA) is plain text, one zone value a line.
using System;
using StandIn;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace GeoEngine.Core.GXNet
{
    public partial class CAGG : IDisposable
    {
        internal class Layer { public string Grid, Table; public int Method; public List<double> Zones; }

        internal readonly List<Layer> Layers = new List<Layer>();

        public static CAGG Create() { return new CAGG(); }

        public void Dispose() { }

        /// <summary>Adds a grid layer coloured by a method (and colour table).</summary>
        public void LayerIMG(string grid, int method, string table, double contour)
        {
            double min = CSYS.rDUMMY, max = CSYS.rDUMMY, mean = 0, sd = 0;
            int n = 0, nd = 0;
            if (File.Exists(grid)) CIMU.GridStatExt(grid, 0, ref n, ref nd, ref min, ref max, ref mean, ref sd);
            if (min == CSYS.rDUMMY || max == CSYS.rDUMMY || max < min) { min = 0; max = 10; }
            var zones = Enumerable.Range(1, 10).Select(i => min + i * (max - min) / 10).ToList();
            Layers.Add(new Layer { Grid = grid ?? "", Table = table ?? "", Method = method, Zones = zones });
        }

        /// <summary>Copies the zoning of a layer into an ITR.</summary>
        public void GetLayerITR(int layer, CITR itr)
        {
            if (layer >= 0 && layer < Layers.Count) { itr.Zones.Clear(); itr.Zones.AddRange(Layers[layer].Zones); }
        }

        public void SetLayerITR(int layer, CITR itr)
        {
            if (layer >= 0 && layer < Layers.Count) Layers[layer].Zones = new List<double>(itr.Zones);
        }
    }

    public partial class CITR : IDisposable
    {
        internal readonly List<double> Zones = new List<double>();

        public static CITR Create() { return new CITR(); }

        public void Dispose() { }

        public int iGetSize() { return Zones.Count; }

        public double rGetZoneValue(int i) { return i >= 0 && i < Zones.Count ? Zones[i] : CSYS.rDUMMY; }

        public void SetZoneValue(int i, double v) { if (i >= 0 && i < Zones.Count) Zones[i] = v; }

        public void SaveA(string file)
        {
            File.WriteAllLines(file, Zones.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }

        /// <summary>Reads a zoning file; the GX aborts when it is not there.</summary>
        public void LoadA(string file)
        {
            if (!File.Exists(file)) Session.Error("Zone file \"" + file + "\" does not exist.");
            Zones.Clear();
            foreach (string l in File.ReadAllLines(file))
            {
                double v;
                if (double.TryParse(l.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v)) Zones.Add(v);
            }
        }
    }
}
