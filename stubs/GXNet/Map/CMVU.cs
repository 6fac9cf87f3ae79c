// Stand-in for the host's map drawing utilities (not the real host API): setting up the base and
// data views of a new map, line paths, profiles, posted labels and colour bars, drawn as records
// of the plain text map file (see MapDoc.cs). Nothing is rendered.
using System;
using System.Globalization;
using System.Linq;
using StandIn;

namespace GeoEngine.Core.GXNet
{
    public static class CMVU
    {
        /// <summary>Sets up a map: a base view on the whole page (size "W,H" in cm; view units are mm) and a
        /// data view showing x0..x1, y0..y1 inside the margins (cm), as large as fits.</summary>
        public static void Mapset(CMAP map, string baseView, string dataView, double x0, double x1, double y0, double y1, string size,
            int orient, int fixedScale, double scale, double unitToM, double left, double right, double bottom, double top, double inside)
        {
            double[] wh = (size ?? "").Split(',').Select(p => MapDoc.Num(p, double.NaN) * 10).ToArray();
            if (wh.Length != 2 || wh.Any(v => double.IsNaN(v) || v <= 0)) wh = new double[] { 400, 300 };
            CMVIEW b = CMVIEW.Create(map, baseView, 1);
            b.FitWindow(0, 0, wh[0], wh[1], 0, 0, wh[0], wh[1]);
            double ax0 = left * 10, ay0 = bottom * 10, aw = wh[0] - (left + right) * 10, ah = wh[1] - (bottom + top) * 10;
            if (aw <= 0 || ah <= 0) { ax0 = ay0 = 0; aw = wh[0]; ah = wh[1]; }
            double dx = x1 - x0, dy = y1 - y0;
            double s = Math.Max(dx / aw, dy / ah);
            if (!(s > 0)) s = 1;
            CMVIEW d = CMVIEW.Create(map, dataView, 1);
            d.FitWindow(ax0, ay0, ax0 + dx / s, ay0 + dy / s, x0, y0, x1, y1);
            map.Doc.Write();
        }

        /// <summary>A line path through the points (PATH with the label, or the view's current line label).</summary>
        public static void PathPlotEx(CMVIEW view, CVV x, CVV y, string label, int plot, int labelMode, double angle, int pathMode,
            double thick, double symbolSize, double tickWidth)
        {
            view.Path(x, y, label, thick);
        }

        /// <summary>A profile along the points: each point moved by (z - base) * scale in the given direction (degrees).</summary>
        public static void ProfilePlot(CMVIEW view, CVV x, CVV y, CVV z, double angle, int wrap, double clip, double baseValue, double scale, int join)
        {
            double a = angle * Math.PI / 180;
            int n = Math.Min(Math.Min(x.iLength(), y.iLength()), z.iLength());
            var pts = new System.Collections.Generic.List<double>();
            for (int i = 0; i < n; i++)
            {
                double zi = z.rGetReal(i);
                if (zi == CSYS.rDUMMY) continue;
                double d = (zi - baseValue) * scale;
                pts.Add(x.rGetReal(i) + d * Math.Cos(a));
                pts.Add(y.rGetReal(i) + d * Math.Sin(a));
            }
            view.Poly("PROFILE", null, pts.ToArray());
        }

        /// <summary>Posts each label at its point, with the view's text attributes.</summary>
        public static void Post(CMVIEW view, CVV x, CVV y, CVV labels, int reference, double size, double dx, double dy, int mode, double angle)
        {
            int n = Math.Min(x.iLength(), y.iLength());
            for (int i = 0; i < n; i++)
            {
                string s = "";
                if (i < labels.iLength()) labels.IGetString(i, ref s);
                view.Text(s, x.rGetReal(i) + dx, y.rGetReal(i) + dy);
            }
        }

        /// <summary>A colour bar of the zones, a box each, from (x, y) up.</summary>
        public static void ColorBar(CMVIEW view, CITR itr, int labelPos, double labelSize, double boxHeight, double boxWidth, double x, double y)
        {
            view.ColorBarRec(x, y, x + boxWidth, y + boxHeight * itr.Zones.Count,
                string.Join(";", itr.Zones.Select(v => v.ToString("R", CultureInfo.InvariantCulture))));
        }
    }
}
