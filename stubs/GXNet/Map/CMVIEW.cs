// Stand-in for the host's map view class (not the real host API): a view of a StandIn.MapDoc.
// Drawing adds records (LINE, POLYGON, SYMBOL, TEXT, ...) with the current attributes to the
// current group (StartGroup); nothing is rendered. Groups can be listed, found, renamed, moved,
// marked, hidden, relocated and deleted, and their extents read back. The map file is written
// when the view is disposed (and when the map is unlocked or committed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using StandIn;

namespace GeoEngine.Core.GXNet
{
    public partial class CMVIEW : IDisposable
    {
        readonly MapDoc doc;
        internal readonly MapView View;
        MapGroup group;
        int lineColor, fillColor = -1, textColor, symbColor, symbFill = -1, textRef, symbNumber = 1, pattern, lineStyle, weight, clip;
        double lineThick = 0.1, textSize = 2, textAngle, symbSize = 1, symbAngle, patSize, patThick;
        string font = "", lineLabel = "";

        CMVIEW(MapDoc doc, MapView view) { this.doc = doc; View = view; }

        /// <summary>Opens a view of a map, made when missing: mode 1 starts it anew (its groups dropped); other modes keep what it holds.</summary>
        public static CMVIEW Create(CMAP map, string name, int mode)
        {
            MapView v = map.Doc.FindView(name) ?? map.Doc.AddView(name);
            if (mode == 1) { v.Groups.Clear(); v.Clip = null; map.Doc.Dirty = true; }
            return new CMVIEW(map.Doc, v);
        }

        /// <summary>Writes the map if it has drawing not yet on disk.</summary>
        public void Dispose() { if (doc.Dirty) doc.Write(); }

        // ---- colours ----

        /// <summary>A colour from its description: letters R G B (with 0..255; alone 255), C M Y, W, K (black; K<n> a grey).</summary>
        public static int iColor(string descr)
        {
            int r = 0, g = 0, b = 0;
            foreach (Match m in Regex.Matches((descr ?? "").ToUpperInvariant(), @"([RGBCMYKW])(\d*)"))
            {
                int n = m.Groups[2].Value.Length > 0 ? Math.Min(255, int.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture)) : 255;
                switch (m.Groups[1].Value[0])
                {
                    case 'R': r = n; break;
                    case 'G': g = n; break;
                    case 'B': b = n; break;
                    case 'C': g = b = n; break;
                    case 'M': r = b = n; break;
                    case 'Y': r = g = n; break;
                    case 'W': r = g = b = 255; break;
                    case 'K': r = g = b = m.Groups[2].Value.Length > 0 ? 255 - n : 0; break;
                }
            }
            return iColorRGB(r, g, b);
        }

        public static int iColorRGB(int r, int g, int b) { return (r & 255) | (g & 255) << 8 | (b & 255) << 16; }

        public static void ColorDescr(int color, ref string descr)
        {
            descr = string.Format("R{0}G{1}B{2}", color & 255, color >> 8 & 255, color >> 16 & 255);
        }

        static string C(int color) { string s = ""; ColorDescr(color, ref s); return s; }

        // ---- attributes ----

        public void LineColor(int color) { lineColor = color; }
        public void LineThick(double thick) { lineThick = thick; }
        public void LineStyle(int style, double pitch) { lineStyle = style; }
        public void FillColor(int color) { fillColor = color; }
        public void PatNumber(int number) { pattern = number; }
        public void PatSize(double size) { patSize = size; }
        public void PatThick(double thick) { patThick = thick; }
        public void TextColor(int color) { textColor = color; }
        public void TextSize(double size) { textSize = size; }
        public void TextAngle(double angle) { textAngle = angle; }
        public void TextRef(int reference) { textRef = reference; }
        public void TextFont(string face, int style, int weight, int pitch) { font = face ?? ""; this.weight = weight; }
        public void SymbColor(int color) { symbColor = color; }
        public void SymbFillColor(int color) { symbFill = color; }
        public void SymbNumber(int number) { symbNumber = number; }
        public void SymbSize(double size) { symbSize = size; }
        public void SymbAngle(double angle) { symbAngle = angle; }
        /// <summary>The symbol font: not kept (symbols are written by number).</summary>
        public void SymbFont(string face, int geo, int weight, int italic) { }

        /// <summary>Clipping of what is drawn next: kept as the clip attribute of the current and later groups.</summary>
        public void ClipMode(int mode) { clip = mode; if (group != null) group.Set("clip", mode.ToString()); }
        public void GroupClipMode(int mode) { clip = mode; }

        /// <summary>The label of the line drawn next (PATH records keep it).</summary>
        public void ChangeLineMessage(string line) { lineLabel = line ?? ""; }

        // ---- drawing ----

        MapRec Add(string kind, string text, params double[] pts)
        {
            if (group == null) group = View.Groups.LastOrDefault() ?? View.Add("");
            var r = new MapRec { Kind = kind, Text = text };
            r.Pts.AddRange(pts);
            group.Recs.Add(r);
            doc.Dirty = true;
            return r;
        }

        static MapRec A(MapRec r, string key, object value)
        {
            r.Attr.Add(new KeyValuePair<string, string>(key, value is double ? MapDoc.F((double)value) : value.ToString()));
            return r;
        }

        MapRec Lined(MapRec r)
        {
            A(A(r, "color", C(lineColor)), "thick", lineThick);
            return lineStyle != 0 ? A(r, "style", lineStyle) : r;
        }

        MapRec Filled(MapRec r)
        {
            Lined(r);
            if (fillColor >= 0) A(r, "fill", C(fillColor));
            return pattern != 0 ? A(A(A(r, "pattern", pattern), "patsize", patSize), "patthick", patThick) : r;
        }

        static double[] Pts(CVV x, CVV y)
        {
            int n = Math.Min(x.iLength(), y.iLength());
            var p = new double[2 * n];
            for (int i = 0; i < n; i++) { p[2 * i] = x.rGetReal(i); p[2 * i + 1] = y.rGetReal(i); }
            return p;
        }

        internal void Poly(string kind, string text, double[] pts)
        {
            MapRec r = Add(kind, text, pts);
            if (kind == "POLYGON") Filled(r); else Lined(r);
        }

        public void Line(double x1, double y1, double x2, double y2) { Lined(Add("LINE", null, x1, y1, x2, y2)); }

        /// <summary>A line through the points: type 0 open, otherwise closed (a polygon).</summary>
        public void PolyLine(int type, CVV x, CVV y) { Poly(type == 0 ? "POLYLINE" : "POLYGON", null, Pts(x, y)); }

        /// <summary>The polygons of a polygon file, one POLYGON a polygon.</summary>
        public void PolygonPLY(CPLY ply)
        {
            using (CVV x = CVV.Create(1, 0), y = CVV.Create(1, 0))
                for (int i = 0; i < ply.iNumPoly(); i++)
                {
                    ply.GetPolygon(x, y, i);
                    Poly("POLYGON", null, Pts(x, y));
                }
        }

        public void Rectangle(double x0, double y0, double x1, double y1) { Filled(Add("RECT", null, x0, y0, x1, y1)); }

        public void Ellipse(double x, double y, double r, double ratio, double angle)
        {
            A(A(A(Filled(Add("ELLIPSE", null, x, y)), "r", r), "ratio", ratio), "angle", angle);
        }

        public void Symbol(double x, double y)
        {
            MapRec r = A(A(A(Add("SYMBOL", null, x, y), "number", symbNumber), "size", symbSize), "color", C(symbColor));
            if (symbFill >= 0) A(r, "fill", C(symbFill));
            if (symbAngle != 0) A(r, "angle", symbAngle);
        }

        public void Symbols(CVV x, CVV y)
        {
            double[] p = Pts(x, y);
            for (int i = 0; i < p.Length; i += 2) Symbol(p[i], p[i + 1]);
        }

        /// <summary>A symbol at each point with its own size.</summary>
        public void SizeSymbols(CVV x, CVV y, CVV size)
        {
            double keep = symbSize;
            double[] p = Pts(x, y);
            for (int i = 0; i < p.Length; i += 2)
            {
                symbSize = i / 2 < size.iLength() ? size.rGetReal(i / 2) : keep;
                Symbol(p[i], p[i + 1]);
            }
            symbSize = keep;
        }

        public void Text(string text, double x, double y)
        {
            MapRec r = A(A(A(Add("TEXT", text ?? "", x, y), "size", textSize), "color", C(textColor)), "ref", textRef);
            if (textAngle != 0) A(r, "angle", textAngle);
            if (font.Length > 0) A(r, "font", font);
            if (weight != 0) A(r, "weight", weight);
        }

        /// <summary>The box a text takes at the current size, relative to its reference point (about 0.6 of the size a character).</summary>
        public void MeasureText(string text, ref double x0, ref double y0, ref double x1, ref double y1)
        {
            string[] lines = (text ?? "").Split('\n');
            x0 = 0; y0 = 0;
            x1 = lines.Max(l => l.Length) * textSize * 0.6;
            y1 = lines.Length * textSize;
        }

        internal void Path(CVV x, CVV y, string label, double thick)
        {
            double keep = lineThick;
            lineThick = thick;
            Lined(Add("PATH", string.IsNullOrEmpty(label) ? lineLabel : label, Pts(x, y)));
            lineThick = keep;
        }

        internal void ColorBarRec(double x0, double y0, double x1, double y1, string zones)
        {
            A(Add("COLORBAR", null, x0, y0, x1, y1), "zones", zones);
        }

        /// <summary>A grid image of each layer of the aggregate, in a new group of that name.</summary>
        public void Aggregate(CAGG agg, string name)
        {
            StartGroup(name, 1);
            foreach (CAGG.Layer l in agg.Layers)
            {
                MapRec r = A(Add("AGG", l.Grid, double.NaN, double.NaN, double.NaN, double.NaN), "method", l.Method);
                if (!string.IsNullOrEmpty(l.Table)) A(r, "table", l.Table);
            }
        }

        // ---- groups ----

        /// <summary>Makes a group current: mode 1 starts it anew (emptied when it exists), 0 adds to it.</summary>
        public void StartGroup(string name, int mode)
        {
            group = View.Find(name);
            if (group == null) group = View.Add(name);
            else if (mode == 1) group.Recs.Clear();
            if (clip != 0) group.Set("clip", clip.ToString());
            doc.Dirty = true;
        }

        public int iExistGroup(string name) { return View.Find(name) != null ? 1 : 0; }

        /// <summary>The number of a group, or -1.</summary>
        public int iFindGroup(string name) { MapGroup g = View.Find(name); return g == null ? -1 : g.Id; }

        /// <summary>Lists the view's group names (name and value both the name); returns their number.</summary>
        public int iListGroups(CLST lst, int what)
        {
            lst.Clear();
            foreach (MapGroup g in View.Groups) lst.AddItem(g.Name, g.Name);
            return View.Groups.Count;
        }

        /// <summary>A group name made from a base that the view does not hold yet: base, base_1, base_2, ...</summary>
        public void IGenNewGroupName(string baseName, ref string name)
        {
            name = baseName;
            for (int i = 1; View.Find(name) != null; i++) name = baseName + "_" + i;
        }

        public void RenameGroup(string name, string newName)
        {
            MapGroup g = View.Find(name);
            if (g != null) { g.Name = (newName ?? "").Trim(); doc.Dirty = true; }
        }

        public void DeleteGroup(string name)
        {
            MapGroup g = View.Find(name);
            if (g == null) return;
            View.Groups.Remove(g);
            if (group == g) group = null;
            doc.Dirty = true;
        }

        /// <summary>Moves a group to the end of the list, drawn last (in front).</summary>
        public void MoveGroupToFront(string name)
        {
            MapGroup g = View.Find(name);
            if (g == null) return;
            View.Groups.Remove(g);
            View.Groups.Add(g);
            doc.Dirty = true;
        }

        public void MarkAllGroups(int mark) { foreach (MapGroup g in View.Groups) g.Marked = mark != 0; }

        public void MarkGroup(string name, int mark) { MapGroup g = View.Find(name); if (g != null) g.Marked = mark != 0; }

        /// <summary>Hides (1) or shows (0) the marked groups.</summary>
        public void HideMarkedGroups(int hide)
        {
            foreach (MapGroup g in View.Groups.Where(g => g.Marked)) g.Set("hidden", hide != 0 ? "1" : null);
            doc.Dirty = true;
        }

        public void ClipMarkedGroups(int mode)
        {
            foreach (MapGroup g in View.Groups.Where(g => g.Marked)) g.Set("clip", mode.ToString());
            doc.Dirty = true;
        }

        /// <summary>Keeps a group's symbols at a fixed scale (a dummy scale unfreezes it).</summary>
        public void SetGroupFreezeScale(int id, double scale)
        {
            MapGroup g = View.Groups.FirstOrDefault(x => x.Id == id);
            if (g == null) return;
            g.Set("freeze", scale == CSYS.rDUMMY ? null : MapDoc.F(scale));
            doc.Dirty = true;
        }

        public void SetGroupTransparency(string name, double transparency)
        {
            MapGroup g = View.Find(name);
            if (g != null) { g.Set("transparency", MapDoc.F(transparency)); doc.Dirty = true; }
        }

        /// <summary>The box of a group: unit 0 view units, otherwise mm on the page; dummies when it is missing or empty.</summary>
        public void GetGroupExtent(string name, ref double x0, ref double y0, ref double x1, ref double y1, int unit)
        {
            MapGroup g = View.Find(name);
            double[] e = g == null ? null : g.Extent();
            Box(e, unit, ref x0, ref y0, ref x1, ref y1);
        }

        /// <summary>Moves and stretches a group into a box (view units): an image takes the box.</summary>
        public void RelocateGroup(string name, double x0, double y0, double x1, double y1, int keepAspect)
        {
            MapGroup g = View.Find(name);
            if (g == null) return;
            double[] e = g.Extent();
            foreach (MapRec r in g.Recs)
                for (int i = 0; i + 1 < r.Pts.Count; i += 2)
                {
                    if (e == null || double.IsNaN(r.Pts[i]))
                    {
                        bool first = i == 0;
                        r.Pts[i] = first ? x0 : x1;
                        r.Pts[i + 1] = first ? y0 : y1;
                        continue;
                    }
                    r.Pts[i] = e[2] == e[0] ? x0 : x0 + (r.Pts[i] - e[0]) * (x1 - x0) / (e[2] - e[0]);
                    r.Pts[i + 1] = e[3] == e[1] ? y0 : y0 + (r.Pts[i + 1] - e[1]) * (y1 - y0) / (e[3] - e[1]);
                }
            doc.Dirty = true;
        }

        // ---- the view ----

        /// <summary>View units per mm on the page.</summary>
        public double rScaleMM() { return View.Scale; }

        /// <summary>Places the view: the page area (mm) x0..x1, y0..y1 shows the view area u0..u1, v0..v1.</summary>
        public void FitWindow(double x0, double y0, double x1, double y1, double u0, double v0, double u1, double v1)
        {
            View.Paper = new[] { x0, y0, x1, y1 };
            View.Window = new[] { u0, v0, u1, v1 };
            doc.Dirty = true;
        }

        /// <summary>The clip window of the view: unit 0 view units, otherwise mm on the page.</summary>
        public void SetWindow(double x0, double y0, double x1, double y1, int unit)
        {
            View.Clip = unit == 0 ? new[] { x0, y0, x1, y1 } : new[] { View.FromMMX(x0), View.FromMMY(y0), View.FromMMX(x1), View.FromMMY(y1) };
            doc.Dirty = true;
        }

        /// <summary>The extent of the view: its clip window, else its window, else all it holds.</summary>
        public void Extent(int what, int unit, ref double x0, ref double y0, ref double x1, ref double y1)
        {
            Box(View.Clip ?? View.Window ?? View.Drawn(), unit, ref x0, ref y0, ref x1, ref y1);
        }

        void Box(double[] e, int unit, ref double x0, ref double y0, ref double x1, ref double y1)
        {
            if (e == null) { x0 = y0 = x1 = y1 = CSYS.rDUMMY; return; }
            if (unit == 0) { x0 = e[0]; y0 = e[1]; x1 = e[2]; y1 = e[3]; return; }
            x0 = View.ToMMX(e[0]); y0 = View.ToMMY(e[1]); x1 = View.ToMMX(e[2]); y1 = View.ToMMY(e[3]);
        }

        public void SetIPJ(CIPJ ipj) { View.Ipj = ipj.Text; doc.Dirty = true; }
    }
}
