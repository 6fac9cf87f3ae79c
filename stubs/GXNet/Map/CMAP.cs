// Stand-in for the host's map class (not the real host API): a map document of StandIn.MapDoc
// (the plain text map file, described at the top of MapDoc.cs). It is written when committed or
// disposed; nothing is rendered, and an exported image is a blank file.
using System;
using System.IO;
using StandIn;

namespace GeoEngine.Core.GXNet
{
    public partial class CMAP : IDisposable
    {
        internal readonly MapDoc Doc;

        internal CMAP(MapDoc doc) { Doc = doc; }

        /// <summary>Opens a map: mode 2 keeps what an existing file holds; any other mode starts a new, empty map.</summary>
        public static CMAP Create(string file, int mode)
        {
            if (mode == 2) return new CMAP(Maps.Open(file));
            return new CMAP(Maps.Create(file));
        }

        /// <summary>Writes the map if it has drawing not yet on disk.</summary>
        public void Dispose() { if (Doc.Dirty) Doc.Write(); }

        public void Commit() { Doc.Write(); }

        public int iExistView(string name) { return Doc.FindView(name) != null ? 1 : 0; }

        /// <summary>Exports the map as an image: a blank file here.</summary>
        public void ExportAllRaster(string file, string view, double sizeX, double sizeY, double dpi, int bits, int dither, string format, string options)
        {
            File.WriteAllBytes(file, new byte[0]);
        }
    }
}
