// Stand-in for the host's plain GX form (not the real host API): a WinForms Form a GX derives
// from, whose controls the GX handles itself.
using System.Windows.Forms;

namespace Ixritra.DotNetTools.GXNETWindowsForm
{
    public class GXNETWindowsForm : Form
    {
        static GXNETWindowsForm() { Ixritra.GX.Controls.ControlsDefinition.Rules.ThrowFromDialogs(); }
    }
}
