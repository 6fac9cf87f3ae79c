// Stand-in for the host's map, view and text constants (not the real host API): only the names
// the jobs use. View modes: 1 starts a view anew, others keep it; text references run 0..8 from
// bottom-left to top-right (0 bottom-left, 3 middle-left, 6 top-left).
namespace GeoEngine.Core.GXNet
{
    public enum MAP_TYPE { P2D = 1 }
    public enum MVIEW_SIZE { SMALL = 0 }
    public enum SET_WINDOW_OPTION { MAP = 2 }
    public enum TEXT_REF_POSITION { BOTTOM_LEFT = 0, TOP_LEFT = 6 }
    public enum TFONT_STYLE { NONE = 0 }
    public enum TFONT_WEIGHT { NORMAL = 0, BOLD = 4 }
    public enum TFONT_PITCH { DEFAULT = 0 }
    public enum Line_Style { SOLID = 0, LONG_DASH = 2 }
}
