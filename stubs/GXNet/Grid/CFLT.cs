// Stand-in for the host's filter class (not the real host API): a list of weights, given as
// text ("0.2,0.6,0.2") or read from a filter file (plain text: the weights separated by commas,
// blanks or line ends; lines starting with '#' are comments). CVVU.Filter applies it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using GeoEngine.Core.GXNet;
using StandIn;

namespace Ixritra.Desktop.GXNet
{
    public partial class CFLT : IDisposable
    {
        internal double[] Coef = new double[0];

        public static CFLT Create(string weights) { return new CFLT { Coef = Parse(weights) }; }

        public static CFLT Load(string file)
        {
            if (!File.Exists(file)) Session.Error("Filter file \"" + file + "\" does not exist.");
            return Create(string.Join("\n", File.ReadAllLines(file).Where(l => !l.TrimStart().StartsWith("#"))));
        }

        static double[] Parse(string text)
        {
            var w = (text ?? "").Split(new[] { ',', ' ', '\t', '\r', '\n', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => double.Parse(t, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
            if (w.Length == 0) Session.Error("A filter needs at least one weight.");
            return w;
        }

        /// <summary>Convolves the input with the weights centred on the middle one; ends repeat the end
        /// values, and a dummy in the window gives a dummy.</summary>
        internal void Apply(CVV input, CVV output)
        {
            int n = input.iLength(), m = Coef.Length / 2;
            var r = new double[n];
            for (int i = 0; i < n; i++)
            {
                double s = 0;
                for (int k = 0; k < Coef.Length && !CVV.IsDummy(s); k++)
                {
                    double v = input.rGetReal(Math.Max(0, Math.Min(n - 1, i + k - m)));
                    s = CVV.IsDummy(v) ? CSYS.rDUMMY : s + Coef[k] * v;
                }
                r[i] = s;
            }
            output.SetAll(r);
            output.ReFidVV(input);
        }

        public void Dispose() { }
    }

    public static partial class CVVU
    {
        /// <summary>Applies a filter to a vector.</summary>
        public static void Filter(CVV input, CVV output, CFLT filter) { filter.Apply(input, output); }
    }
}
