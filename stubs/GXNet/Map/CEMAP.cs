// Stand-in for the host's map editor (not the real host): the maps loaded in it, the current one
// (StandIn.Session.CurrentMap, set by gxhost --map), locking a map for drawing, and the points a
// user picks on it, which come from StandIn.Session.NextPick (gxhost --pick; a pick of NaN,NaN is
// the "Done" click that ends a polyline or line pick; no pick left is Esc). Nothing is shown.
using System;
using System.Collections.Generic;
using System.Linq;
using GeoEngine.Core.GXNet;
using StandIn;

namespace Ixritra.Desktop.GXNet
{
    public partial class CEMAP : IDisposable
    {
        static readonly List<CEMAP> loaded = new List<CEMAP>();

        internal readonly string Path;
        bool locked;
        string currentView = "Data";
        double[] displayArea;

        CEMAP(string path) { Path = path; }

        internal static void ResetEditor() { loaded.Clear(); }

        public void Dispose() { }

        internal MapDoc Doc { get { return Maps.Open(Path); } }

        static CEMAP Find(string file)
        {
            if (string.IsNullOrWhiteSpace(file)) return null;
            string path = Maps.FullPath(file);
            CEMAP e = loaded.FirstOrDefault(m => string.Equals(m.Path, path, StringComparison.OrdinalIgnoreCase));
            if (e == null && string.Equals(path, Session.CurrentMap, StringComparison.OrdinalIgnoreCase))
                loaded.Add(e = new CEMAP(path));
            return e;
        }

        /// <summary>Loads a map into the editor (once; an empty map when the file is not there) and makes it current.</summary>
        public static CEMAP Load(string file)
        {
            CEMAP e = Find(file);
            if (e == null) loaded.Add(e = new CEMAP(Maps.FullPath(file)));
            Maps.Open(e.Path);
            Session.CurrentMap = e.Path;
            return e;
        }

        public static int iLoaded(string file) { return Find(file) != null ? 1 : 0; }

        public static int iHaveCurrent() { return Session.CurrentMap != null ? 1 : 0; }

        /// <summary>The current map; the GX aborts when there is none.</summary>
        public static CEMAP Current()
        {
            if (Session.CurrentMap == null) Session.Error("No map is open.");
            return Find(Session.CurrentMap);
        }

        /// <summary>Unloads a map from the editor; its drawing is written.</summary>
        public static void UnLoad(string file)
        {
            CEMAP e = Find(file);
            if (e == null) return;
            if (e.Doc.Dirty) e.Doc.Write();
            loaded.Remove(e);
            if (string.Equals(Session.CurrentMap, e.Path, StringComparison.OrdinalIgnoreCase))
                Session.CurrentMap = loaded.Count > 0 ? loaded[loaded.Count - 1].Path : null;
        }

        public void IGetName(ref string name) { name = Path; }

        // ---- locking ----

        public CMAP Lock()
        {
            locked = true;
            return new CMAP(Doc);
        }

        /// <summary>Unlocks the map; its drawing is written.</summary>
        public void UnLock()
        {
            locked = false;
            MapDoc doc = Doc;
            if (doc.Dirty) doc.Write();
        }

        public int iIsLocked() { return locked ? 1 : 0; }

        // ---- the window ----

        public void Redraw() { }

        /// <summary>Minimises, restores or maximises the window: nothing is shown here.</summary>
        public void SetWindowState(int state) { }

        /// <summary>Makes a view current; 0 when the map has it, 1 when not.</summary>
        public int iSetCurrentView(string view)
        {
            if (Doc.FindView(view) == null) return 1;
            currentView = MapDoc.ViewKey(view);
            return 0;
        }

        public void ActivateView(string view) { iSetCurrentView(view); }

        /// <summary>The area of the current view shown in the window (its window or all it holds).</summary>
        public void GetDisplayArea(ref double x0, ref double y0, ref double x1, ref double y1)
        {
            MapView v = Doc.FindView(currentView);
            double[] a = displayArea ?? (v == null ? null : v.Clip ?? v.Window ?? v.Drawn()) ?? new double[] { 0, 0, 1, 1 };
            x0 = a[0]; y0 = a[1]; x1 = a[2]; y1 = a[3];
        }

        public void SetDisplayArea(double x0, double y0, double x1, double y1) { displayArea = new[] { x0, y0, x1, y1 }; }

        // ---- picks ----

        static bool Done(double[] p) { return double.IsNaN(p[0]) || double.IsNaN(p[1]); }

        /// <summary>A point the user clicks: 0 picked, 1 cancelled.</summary>
        public int iGetPoint(string prompt, ref double x, ref double y)
        {
            double[] p = Session.NextPick();
            if (p == null || Done(p)) return 1;
            x = p[0]; y = p[1];
            return 0;
        }

        /// <summary>A line (two clicks): 0 picked, 1 the "Done" click, 2 Esc.</summary>
        public int iGetLineEx(string prompt, ref double x1, ref double y1, ref double x2, ref double y2)
        {
            double[] a = Session.NextPick();
            if (a == null) return 2;
            if (Done(a)) return 1;
            double[] b = Session.NextPick();
            if (b == null) return 2;
            if (Done(b)) return 1;
            x1 = a[0]; y1 = a[1]; x2 = b[0]; y2 = b[1];
            return 0;
        }

        /// <summary>Points clicked until "Done" (returns 0) or until the picks run out (Esc, returns 1; the points stay).</summary>
        public int iGetPolyLine(string prompt, CVV vvx, CVV vvy)
        {
            var pts = new List<double[]>();
            int ret = 1;
            for (double[] p = Session.NextPick(); p != null; p = Session.NextPick())
            {
                if (Done(p)) { ret = 0; break; }
                pts.Add(p);
            }
            vvx.SetLen(pts.Count);
            vvy.SetLen(pts.Count);
            for (int i = 0; i < pts.Count; i++) { vvx.SetReal(i, pts[i][0]); vvy.SetReal(i, pts[i][1]); }
            return ret;
        }
    }
}
