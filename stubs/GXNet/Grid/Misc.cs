// Stand-ins for small host classes (not the real host API): CVM (a vector of values), CIGRF (the
// geomagnetic reference field, as a centred dipole), CGUI (pickers and wizards: they print what
// they would ask and return the given default or the first choice) and CPROJ (the project's
// document list).
using System;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;
using StandIn;

namespace GeoEngine.Core.GXNet
{
    /// <summary>A vector in memory: a CVV of the same type.</summary>
    public partial class CVM : IDisposable
    {
        CVV vv;

        public static CVM Create(int type, int length) { return new CVM { vv = CVV.Create(type, length) }; }

        public void SetString(int i, string s) { vv.SetString(i, s); }

        public void IGetString(int i, ref string s) { vv.IGetString(i, ref s); }

        public void Dispose() { }
    }

    /// <summary>The main field as a centred dipole with the 2020 dipole coefficients (nT); the date
    /// and the model name are not used. Not the full reference model.</summary>
    public partial class CIGRF : IDisposable
    {
        const double G10 = -29404.8, G11 = -1450.9, H11 = 4652.5, A = 6371.2;

        public static CIGRF Create(double date, int year, string model) { return new CIGRF(); }

        /// <summary>Total field (nT), inclination and declination (degrees) at an elevation (m) and a
        /// latitude and longitude (degrees).</summary>
        public void Calc(double elevation, double lat, double lon, ref double total, ref double inclination, ref double declination)
        {
            double th = (90 - lat) * Math.PI / 180, ph = lon * Math.PI / 180;
            double k = Math.Pow(A / (A + (CVV.IsDummy(elevation) ? 0 : elevation / 1000)), 3);
            double q = G11 * Math.Cos(ph) + H11 * Math.Sin(ph);
            double north = k * (-G10 * Math.Sin(th) + q * Math.Cos(th));
            double east = k * (G11 * Math.Sin(ph) - H11 * Math.Cos(ph));
            double down = -2 * k * (G10 * Math.Cos(th) + q * Math.Sin(th));
            double h = Math.Sqrt(north * north + east * east);
            total = Math.Sqrt(h * h + down * down);
            inclination = Math.Atan2(down, h) * 180 / Math.PI;
            declination = Math.Atan2(east, north) * 180 / Math.PI;
        }

        public void Dispose() { }
    }
}

namespace Ixritra.Desktop.GXNet
{
    public static partial class CGUI
    {
        /// <summary>Picks items from a list into another: the items already chosen stay, or the first
        /// item is chosen when there are none. Returns 0 (1 would be cancelled).</summary>
        public static int iTwoPanelSelection(IWin32Window owner, CLST available, CLST selected, string title)
        {
            if (selected.iSize() == 0 && available.iSize() > 0)
            {
                string name = "", value = "";
                available.GtItem(0, 0, ref name);
                available.GtItem(1, 0, ref value);
                selected.AddItem(name, value);
            }
            var names = new string[selected.iSize()];
            for (int i = 0; i < names.Length; i++) selected.GtItem(0, i, ref names[i]);
            Session.Print("SELECT", title + " -> " + string.Join(";", names));
            return 0;
        }

        /// <summary>The coordinate system wizard: the projection is kept as it is. Returns 0 (1 would be cancelled).</summary>
        public static int iCoordSysWizard(CIPJ ipj, int editable, int mode, string source, string name)
        {
            Session.Print("WIZARD", "coordinate system of " + source + " " + name + " -> kept");
            return 0;
        }
    }

    public static partial class CPROJ
    {
        /// <summary>Removes a document from the project's list (the stand-in keeps no list). Returns 0.</summary>
        public static int iRemoveDocument(string name)
        {
            Session.Print("PROJECT", "removed document " + name);
            return 0;
        }
    }
}
