// Stand-in for the host's settings-record class (not the real host API): name/value settings.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GeoEngine.Core.GXNet
{
    public partial class CREG : IDisposable
    {
        internal readonly Dictionary<string, string> Items = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static CREG Create(int size) { return new CREG(); }
        public void Dispose() { }

        public void Clear() { Items.Clear(); }

        public void Set(string name, string value) { Items[name] = value ?? ""; }
        public void Get(string name, ref string value) { string v; value = Items.TryGetValue(name, out v) ? v : ""; }

        public void SetInt(string name, int value) { Set(name, value == CSYS.iDUMMY ? "" : value.ToString(CultureInfo.InvariantCulture)); }
        public void SetReal(string name, double value) { Set(name, CVV.IsDummy(value) ? "" : CVV.Format(value)); }

        public void GetInt(string name, ref int value) { value = GetInt(name); }
        public void GetReal(string name, ref double value) { value = GetReal(name); }

        public int GetInt(string name)
        {
            double d = GetReal(name);
            return CVV.IsDummy(d) ? CSYS.iDUMMY : (int)Math.Round(d);
        }

        public double GetReal(string name)
        {
            string v = "";
            Get(name, ref v);
            return CVV.ParseReal(v);
        }
    }
}
