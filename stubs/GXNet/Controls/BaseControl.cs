// Stand-in for the host's dialog controls library (not the real host API): what every control of
// the library shares. A control is a real WinForms control that also is a BaseControl: it can be
// the buddy of an INI parameter, it reads and writes settings (GetParam/SetParam), and BaseForm
// checks its rules (required, ranges, file must exist, ...) when the dialog is validated.
using System.Linq;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;
using Ixritra.GX.Controls.ControlsDefinition;

namespace Ixritra.GX.Controls
{
    public interface BaseControl
    {
        string Name { get; set; }
        /// <summary>A setting (group, name) as a string; "" when it is not set.</summary>
        string GetParam(string group, string name);
        void SetParam(string group, string name, string value);
        /// <summary>An error line for the INI error text: the control's label (or name), then the message.</summary>
        string FormatINIErrorString(string message);
    }

    /// <summary>How a combo box shows and stores its items: by name, or by alias (the item's value).</summary>
    public enum ListItemEnum { Name = 0, NAME = 0, NameOnly = 0, None = 0, Alias = 1, ValuePlusAlias = 2 }

    public enum FileMustExistEnum { No = 0, NO = 0, None = 0, MustExist = 1, True = 1, File = 1, JustOne = 1, Optional = 2, MustNotExist = 3 }

    public enum FileMustBeWriteableEnum { YES = 1 }

    public enum FileOpenSaveEnum { Open = 0, Save = 1, OpenForSave = 2, OpenMust = 3 }

    public enum DisplayOverwritePromptDuringValidationEnum { None = 0, No = 1 }
}

namespace Ixritra.GX.Controls.ControlsDefinition
{
    /// <summary>A control's value as a setting string, and its rules.</summary>
    internal interface IParam
    {
        /// <summary>The value as stored in the settings; setting null puts the control's default.</summary>
        string Value { get; set; }
        /// <summary>What is wrong with the value, or null.</summary>
        string Error();
        Control ErrorProviderBuddy { get; }
    }

    internal static class Rules
    {
        public const string Required = "A value is required.";

        public static string GetParam(string group, string name)
        {
            string v = "";
            CSYS.GtString(group, name, ref v);
            return v;
        }

        public static string FormatINIErrorString(Control c, string message)
        {
            Control top = c.TopLevelControl ?? c.Parent ?? c;
            LabelControl label = All(top).OfType<LabelControl>().FirstOrDefault(l => l.BuddyControl == c);
            return (label != null ? label.Text.Replace("&", "").Trim().TrimEnd(':') : c.Name) + ": " + message;
        }

        public static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control d in All(child)) yield return d;
            }
        }

        /// <summary>Lets an exception thrown in a dialog's event handler end ShowDialog and reach the GX.</summary>
        public static void ThrowFromDialogs()
        {
            try { Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException); }
            catch (System.InvalidOperationException) { }
        }
    }
}
