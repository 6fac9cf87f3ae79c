// Stand-in for the host's core GX.NET handle (not the real host API): the host hands a GX a
// handle through its (int) constructor; the GX wraps it in one of these.
using System;

namespace GeoEngine.Core.GXNet
{
    public partial class CGXNETCore : IDisposable
    {
        public CGXNETCore(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; private set; }
        public void Dispose() { }
    }
}
