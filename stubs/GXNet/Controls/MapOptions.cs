// Stand-in for the host's map option enums kept in the controls library (not the real host API):
// the modes some GXs pass (as ints) to map views, groups and colour bars.
namespace Ixritra.GX.Controls
{
    /// <summary>How a view is opened: REPLACE makes it anew.</summary>
    public enum VGETOPT { REPLACE = 2 }

    /// <summary>How a group is started.</summary>
    public enum SGROPT { ERROR = 0 }

    /// <summary>Where a colour bar's labels go.</summary>
    public enum CB { RIGHT = 0 }

    /// <summary>Which extent of a group is measured.</summary>
    public enum MVEXTENT { INTERIOR = 2 }
}
