// Carries a projection between a CIPJ and the description, units and unit factor that grid,
// polygon and shape files keep (see CIMG.cs and CPLY.cs).
namespace GeoEngine.Core.GXNet
{
    internal static class GridIpj
    {
        /// <summary>Gives the projection the description and units kept in a file.</summary>
        internal static void Put(CIPJ ipj, string name, string units, string factor)
        {
            ipj.Text = (units == "" ? "m" : units) + "," + (factor == "" ? "1" : factor) + "," + name;
        }

        /// <summary>Takes the description and units of the projection (no units kept for plain metres).</summary>
        internal static void Take(CIPJ ipj, ref string name, ref string units, ref string factor)
        {
            string[] p = ipj.Text.Split(new[] { ',' }, 3);
            units = p[0]; factor = p.Length > 1 ? p[1] : "1"; name = p.Length > 2 ? p[2] : "";
            if (units == "m" && factor == "1") units = factor = "";
        }
    }
}
