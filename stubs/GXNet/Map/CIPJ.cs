// Stand-in for the host's projections (not the real host API). A projection carries its
// description (an ESRI text; empty for none), its distance units and their factor to metres.
// Coordinates are never converted. A database keeps a channel's projection in the channel's
// setting "IPJ" ("units,factor,description"; REG IPJ=... in the .gdb file).
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using StandIn;

namespace GeoEngine.Core.GXNet
{
    /// <summary>Where a projection comes from; NONE is a projection not set.</summary>
    public enum IPJSource { NONE = 4 }

    public partial class CIPJ : IDisposable
    {
        string esri = "", units = "m";
        double factor = 1;

        public static CIPJ Create() { return new CIPJ(); }

        public void Dispose() { }

        /// <summary>The projection as kept by a database channel or a view: "units,factor,description".</summary>
        internal string Text
        {
            get { return units + "," + factor.ToString("R", CultureInfo.InvariantCulture) + "," + esri; }
            set
            {
                string[] p = (value ?? "").Split(new[] { ',' }, 3);
                units = p[0].Trim().Length > 0 ? p[0].Trim() : "m";
                factor = p.Length > 1 ? MapDoc.Num(p[1], 1) : 1;
                esri = p.Length > 2 ? p[2].Trim() : "";
            }
        }

        /// <summary>Copies this projection into another.</summary>
        public void Copy(CIPJ dest) { dest.Text = Text; }

        public int iSourceType() { return esri.Length == 0 ? (int)IPJSource.NONE : 0; }

        public int iHasProjection() { return esri.Length > 0 ? 1 : 0; }

        public int iCoordinateSystemsAreTheSame(CIPJ other)
        {
            return string.Equals(esri, other.esri, StringComparison.OrdinalIgnoreCase) && factor == other.factor ? 1 : 0;
        }

        /// <summary>Sets the projection from an ESRI text; its last UNIT["name",factor] gives the units.</summary>
        public void SetESRI(string text)
        {
            esri = (text ?? "").Trim();
            MatchCollection m = Regex.Matches(esri, "UNIT\\[\"([^\"]*)\"\\s*,\\s*([-+.\\deE]+)");
            if (m.Count > 0) { units = m[m.Count - 1].Groups[1].Value; factor = MapDoc.Num(m[m.Count - 1].Groups[2].Value, 1); }
        }

        public void IGetESRI(ref string text) { text = esri; }

        public void SetUnits(double factor, string units) { this.factor = factor; this.units = units ?? ""; }

        public void IGetUnits(ref double factor, ref string units) { factor = this.factor; units = this.units; }
    }

    /// <summary>A conversion between projections: coordinates are left unchanged.</summary>
    public partial class CPJ : IDisposable
    {
        public static CPJ CreateIPJ(CIPJ from, CIPJ to) { return new CPJ(); }

        public void Dispose() { }

        public void ConvertXY(ref double x, ref double y) { }
    }

    public partial class CDB
    {
        /// <summary>The projection of a channel (none when it has no "IPJ" setting).</summary>
        public void GetIPJ(int chan, CIPJ ipj)
        {
            GdbSymb s = Data.Symb(chan);
            string v;
            ipj.Text = s != null && s.Reg.TryGetValue("IPJ", out v) ? v : "";
        }

        /// <summary>Sets the projection of an X and a Y channel.</summary>
        public void SetIPJ(int chanX, int chanY, CIPJ ipj)
        {
            foreach (int c in new[] { chanX, chanY })
            {
                GdbSymb s = Data.Symb(c);
                if (s != null) s.Reg["IPJ"] = ipj.Text;
            }
            Data.Dirty = true;
        }
    }
}
