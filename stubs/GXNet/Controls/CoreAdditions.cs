// Stand-in additions to the host's core classes (not the real host API) that the dialogs call:
// the handle of a list or a database, which the dialogs test (non-zero) before they release it.
namespace GeoEngine.Core.GXNet
{
    public partial class CLST
    {
        public int Handle { get { return 1; } }
    }

    public partial class CDB
    {
        public int Handle { get { return Data != null ? 1 : 0; } }
    }
}
