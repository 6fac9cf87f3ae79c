// Stand-ins for the GXs that a job starts by name and that are not here: the host's own
// (distchan, nlfilt, rangrid, ...) and those of the wider product (ucedigitprof.gx, ...).
// Where a job reads what such a GX leaves behind, the stand-in does the plainest version of
// that work; otherwise it prints that it ran and returns 0. stubs/README.md lists them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GeoEngine.Core.GXNet;

namespace StandIn
{
    public static partial class ExternalGX
    {
        static readonly Dictionary<string, Func<int>> gxs = new Dictionary<string, Func<int>>(StringComparer.OrdinalIgnoreCase);

        static ExternalGX()
        {
            // Digitizing on the profile (wider product): the user's work is not simulated; it
            // prints whether it was started from the UXO tools.
            Add("ucedigitprof", () => Report("UXDETECT", "CALLED_FROM_UXO"));
            // Profile options (wider product): the stored options are taken as valid.
            Add("uxdprofopt", () => Report("UXDPROFOPT", "NO_DIALOG_IF_VALID"));
            // Each ExternalGX.*.cs adds its GXs in a static method whose name starts with "Register".
            foreach (MethodInfo m in typeof(ExternalGX).GetMethods(BindingFlags.Static | BindingFlags.NonPublic))
                if (m.Name.StartsWith("Register") && m.GetParameters().Length == 0)
                    m.Invoke(null, null);
        }

        static void Add(string name, Func<int> gx) { gxs[name] = gx; }

        /// <summary>Prints the settings the GX reads, and returns 0.</summary>
        static int Report(string group, params string[] names)
        {
            foreach (string n in names)
                Session.Print("  " + group + "." + n, Session.Get(group, n) ?? "");
            return 0;
        }

        /// <summary>A setting as text, trimmed ("" when it is not set).</summary>
        static string Text(string group, string name) { return (Session.Get(group, name) ?? "").Trim(); }

        /// <summary>A setting as a number; def when it is not set or not a number.</summary>
        static double Real(string group, string name, double def = CSYS.rDUMMY)
        {
            double v = CVV.ParseReal(Session.Get(group, name) ?? "");
            return CVV.IsDummy(v) ? def : v;
        }

        static int Int(string group, string name, int def)
        {
            double v = Real(group, name);
            return CVV.IsDummy(v) ? def : (int)Math.Round(v);
        }

        /// <summary>Runs a GX that is not here, by its name ("name", "name.gx" or "name.GX").</summary>
        public static int Run(string name)
        {
            string key = name.Trim();
            int paren = key.IndexOf('(');
            if (paren > 0) key = key.Substring(paren + 1).TrimEnd(')').Split(';')[0];
            else key = Path.GetFileNameWithoutExtension(key);
            Func<int> gx;
            if (gxs.TryGetValue(key, out gx))
                return gx();
            Session.Print("  stand-in", key + " is not here; nothing done");
            return 0;
        }
    }
}
