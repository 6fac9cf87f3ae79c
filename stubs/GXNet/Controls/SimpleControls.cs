// Stand-in for the host's dialog controls library (not the real host API): the plain controls,
// WinForms controls with the library's extra properties. A label names its buddy control in error
// texts; a check box's value is 1 or 0 when it is the buddy of an INI parameter.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;
using Ixritra.GX.Controls.ControlsDefinition;

namespace Ixritra.GX.Controls
{
    public class LabelControl : Label
    {
        // Sized to its text unless the designer turns it off.
        public LabelControl() { AutoSize = true; }

        /// <summary>The control this label names.</summary>
        public Control BuddyControl { get; set; }
        public bool ForceRequired { get; set; }
    }

    public class ButtonControl : Button
    {
        public Size RealMaximumSize { get; set; }
        public Size RealMinimumSize { get; set; }
    }

    public class CheckBoxControl : CheckBox, BaseControl, IParam
    {
        public AutoSizeMode AutoSizeMode { get { return GetAutoSizeMode(); } set { SetAutoSizeMode(value); } }
        public Control ErrorProviderBuddy { get; set; }
        public Size RealMaximumSize { get; set; }
        public Size RealMinimumSize { get; set; }
        public Control SnapControl { get { return this; } }
        public string GetParam(string group, string name) { return Rules.GetParam(group, name); }
        public void SetParam(string group, string name, string value) { CSYS.SetString(group, name, value); }
        public string FormatINIErrorString(string message) { return Rules.FormatINIErrorString(this, message); }

        string IParam.Value
        {
            get { return Checked ? "1" : "0"; }
            set
            {
                if (value == null) return;
                double d = CVV.ParseReal(value);
                Checked = !CVV.IsDummy(d) && d != 0;
            }
        }

        string IParam.Error() { return null; }
    }

    public class RadioButtonControl : RadioButton, BaseControl
    {
        public AutoSizeMode AutoSizeMode { get { return GetAutoSizeMode(); } set { SetAutoSizeMode(value); } }
        /// <summary>The value this choice stands for.</summary>
        public int EnumValue { get; set; }
        public Control ErrorProviderBuddy { get; set; }
        public Size RealMaximumSize { get; set; }
        public Size RealMinimumSize { get; set; }
        public string GetParam(string group, string name) { return Rules.GetParam(group, name); }
        public void SetParam(string group, string name, string value) { CSYS.SetString(group, name, value); }
        public string FormatINIErrorString(string message) { return Rules.FormatINIErrorString(this, message); }
    }

    public class GroupBoxControl : GroupBox
    {
        /// <summary>Drawn as a separator line with a title (drawn as a plain group box here).</summary>
        public bool SeparatorLook { get; set; }
    }

    public class PanelControl : Panel { }

    public class NumericUpDownControl : NumericUpDown { }

    public class GeoErrorProvider : ErrorProvider
    {
        public GeoErrorProvider(IContainer container) : base(container) { }
        internal GeoErrorProvider() { }
    }
}
