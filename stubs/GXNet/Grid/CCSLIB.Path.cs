// Stand-in for two routines of the wider product's processing library (not the real library),
// written from their caller, the shortest target path (ucetsp): the shortest route through the
// nodes of a distance table, and whether a point is clear of the polygons.
using System;
using System.Collections.Generic;
using GeoEngine.Core.GXNet;

namespace Ixritra.PS.GXNet
{
    public static partial class CCSLIB
    {
        /// <summary>A shortest closed route through all nodes, given from node 0: route gets the nodes in
        /// visiting order (the return to node 0 counts in its length, so two nodes both cheap to reach
        /// from node 0 end up on either side of it). distances is the lower triangle of the table, row by
        /// row with its diagonal: d(i,0) .. d(i,i-1), 0. Nearest-neighbour routes from the first "tries"
        /// nodes are each shortened by reversing parts (2-opt) until none helps; the shortest is kept.
        /// Returns 0, or 1 when the table does not hold that many nodes.</summary>
        public static int iGetShortestPath_DU(int nodes, CVV distances, double tries, CVV route)
        {
            if (nodes < 1 || distances.iLength() < nodes * (nodes + 1) / 2) return 1;
            Func<int, int, double> d = (a, b) => a == b ? 0 : distances.rGetReal(a > b ? a * (a + 1) / 2 + b : b * (b + 1) / 2 + a);
            int[] best = null;
            double bestLength = double.MaxValue;
            for (int first = 0; first < Math.Max(1, Math.Min(nodes, (int)tries)); first++)
            {
                int[] tour = NearestNeighbour(nodes, first, d);
                TwoOpt(tour, d);
                double length = 0;
                for (int i = 0; i < nodes; i++) length += d(tour[i], tour[(i + 1) % nodes]);
                if (length < bestLength) { bestLength = length; best = tour; }
            }
            int at = Array.IndexOf(best, 0);
            route.SetLen(nodes);
            for (int i = 0; i < nodes; i++) route.SetInt(i, best[(at + i) % nodes]);
            return 0;
        }

        static int[] NearestNeighbour(int nodes, int first, Func<int, int, double> d)
        {
            var left = new List<int>();
            for (int i = 0; i < nodes; i++) if (i != first) left.Add(i);
            var tour = new List<int> { first };
            while (left.Count > 0)
            {
                int next = left[0];
                foreach (int k in left) if (d(tour[tour.Count - 1], k) < d(tour[tour.Count - 1], next)) next = k;
                tour.Add(next);
                left.Remove(next);
            }
            return tour.ToArray();
        }

        static void TwoOpt(int[] t, Func<int, int, double> d)
        {
            int n = t.Length;
            for (bool better = true; better; )
            {
                better = false;
                for (int i = 0; i < n - 1; i++)
                    for (int j = i + 2; j < n; j++)
                    {
                        int a = t[i], b = t[i + 1], c = t[j], e = t[(j + 1) % n];
                        if (a == e) continue;
                        if (d(a, c) + d(b, e) < d(a, b) + d(c, e) - 1e-9)
                        {
                            Array.Reverse(t, i + 1, j - i);
                            better = true;
                        }
                    }
            }
        }

        /// <summary>1 when the point is outside the polygons, 0 when inside.</summary>
        public static int iClipPoint_PLY(CPLY ply, double x, double y) { return ply.Inside(x, y) ? 0 : 1; }
    }
}
