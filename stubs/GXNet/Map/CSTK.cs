// Stand-in for the host's stacked profiles (not the real host API). A CMSTK holds CSTK profiles:
// each names its group, its X and Y channels, how data map onto the page (SetGenParms, with a
// log Y axis from SetTransParms) and whether it is a line (SetProfileEx) or symbols
// (SetSymbParms). Draw puts them in view "STACK_0" of a map (page mm): a POLYLINE or SYMBOLs
// a profile, in a group of its name, and its titles as TEXT. Axes, labels and grid lines are
// not drawn: their parameters are not kept.
using System;
using System.Collections.Generic;
using StandIn;

namespace GeoEngine.Core.GXNet
{
    public partial class CMSTK : IDisposable
    {
        internal readonly List<CSTK> Stacks = new List<CSTK>();

        public static CMSTK Create() { return new CMSTK(); }

        public void Dispose() { }

        public CSTK AddSTK()
        {
            var s = new CSTK();
            Stacks.Add(s);
            return s;
        }

        /// <summary>Draws every profile from the line of the database into view "STACK_0" of the map.</summary>
        internal void Draw(CDB db, int line, CMAP map)
        {
            using (CMVIEW view = CMVIEW.Create(map, "STACK_0", 2))
                foreach (CSTK s in Stacks) s.Draw(db, line, view);
        }
    }

    public partial class CSTK : IDisposable
    {
        string group = "", xChan = "", yChan = "", color = "K", symbColor = "";
        double scaleX = 1, scaleY = 1, dataX0, dataY0, mapX0, mapY0, width = 0.1, logBase = double.NaN;
        bool symbols;
        readonly List<string> titles = new List<string>();

        public void Dispose() { }

        /// <summary>The group, the channels and the scales: data units per page unit (x times 1000).</summary>
        public void SetGenParms(string xChannel, string yChannel, string groupName, double xScale, double yScale,
            double xMin, double xMax, double yMin, double mapX, double mapY, double height)
        {
            xChan = xChannel; yChan = yChannel; group = groupName;
            scaleX = xScale != 0 ? xScale / 1000 : 1; scaleY = yScale != 0 ? yScale : 1; dataX0 = xMin; dataY0 = yMin; mapX0 = mapX; mapY0 = mapY;
        }

        public void SetProfileEx(int style, int breakDummy, double thick, string lineColor, int wrap, int clip, int smooth, int join,
            CVV options, string label, int labelSize, string labelFont, double textSize, string textColor, int labelPos)
        {
            symbols = false; width = thick; color = lineColor;
        }

        public void SetSymbParms(string font, double size, string edgeColor, string fillColor, int wrap, int clip, double angle, int number,
            CVV edgeColors, CVV types, int labelMode, string labelFont, double labelSize, string labelColor)
        {
            symbols = true; symbColor = fillColor;
        }

        /// <summary>Type 1 on the Y axis (the 5th value) makes it logarithmic from the base given after it.</summary>
        public void SetTransParms(int xType, double xBase, double xLog, double xMin, int yType, double yBase, double yLog, double yMin)
        {
            logBase = yType == 1 ? yBase : double.NaN;
        }

        public void SetTitleParms(string title, string title2, int side, double dx, double dy, double angle, double size2, double offset,
            string font, double size, string color, int axis)
        {
            if (!string.IsNullOrEmpty(title)) titles.Add(title);
        }

        public void SetAxisParms(int axis, double pos, double tick, double thick, string color, double min, int labels, int side, int mode, int which) { }

        public void SetLabelParms(int show, double offset, int orient, int bound, int decimals, double interval, string font, double size,
            string color, int mode, int which) { }

        public void SetGridParms(int type, double x0, double dx, double y0, double dy, double thick, double cross, double dotX, double dotY,
            string color, int which) { }

        double Y(double y)
        {
            if (double.IsNaN(logBase)) return mapY0 + (y - dataY0) / scaleY;
            return y > 0 ? mapY0 + (Math.Log10(y) - Math.Log10(logBase)) / scaleY : double.NaN;
        }

        internal void Draw(CDB db, int line, CMVIEW view)
        {
            view.StartGroup(group, 1);
            int cx = db.FindChan(xChan), cy = db.FindChan(yChan);
            var pts = new List<double>();
            if (cx != CDB.NULLSYMB && cy != CDB.NULLSYMB)
                using (CVV x = CVV.Create(1, 0), y = CVV.Create(1, 0))
                {
                    db.GetChanVV(line, cx, x);
                    db.GetChanVV(line, cy, y);
                    for (int i = 0; i < Math.Min(x.iLength(), y.iLength()); i++)
                    {
                        double px = x.rGetReal(i), py = y.rGetReal(i);
                        if (px == CSYS.rDUMMY || py == CSYS.rDUMMY || double.IsNaN(Y(py))) continue;
                        pts.Add(mapX0 + (px - dataX0) / scaleX);
                        pts.Add(Y(py));
                    }
                }
            view.TextColor(CMVIEW.iColor("K"));
            foreach (string t in titles) view.Text(t, mapX0, mapY0);
            if (symbols)
            {
                view.SymbColor(CMVIEW.iColor(symbColor));
                for (int i = 0; i < pts.Count; i += 2) view.Symbol(pts[i], pts[i + 1]);
                return;
            }
            view.LineColor(CMVIEW.iColor(color));
            view.LineThick(width);
            view.Poly("POLYLINE", null, pts.ToArray());
        }
    }
}
