// Stand-in for the host's GX.NET handle (not the real host API): the host hands a GX a handle
// through its (int) constructor; the GX wraps it in one of these and disposes it at the end.
using System;

namespace Ixritra.Desktop.GXNet
{
    public partial class CGX_NET : IDisposable
    {
        public CGX_NET(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; private set; }
        public void Dispose() { }
    }
}
