// Stand-in for the host's edit controls (not the real host API): a text box with an optional
// button (BitmapButton/ButtonImage, BtnClick), in a UserControl whose Text is the box's text.
// An edit is required unless told otherwise. EditIntControl and EditRealControl hold a number
// ("" is the dummy) within MinimumValue/MaximumValue (a dummy bound is no bound); EditStringControl
// may have a Mask (a regular expression the whole text must match).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GeoEngine.Core.GXNet;
using Ixritra.GX.Controls.ControlsDefinition;
using Ixritra.GX.Controls.Helpers;

namespace Ixritra.GX.Controls
{
    public class BaseEditControl : UserControl, BaseControl, IParam
    {
        internal readonly TextBox Box = new TextBox();
        internal readonly Button Button = new Button();
        internal bool Validates = true;

        public BaseEditControl()
        {
            Box.Dock = DockStyle.Fill;
            Button.Dock = DockStyle.Right;
            Button.Width = 24;
            Button.Visible = false;
            Controls.Add(Box);
            Controls.Add(Button);
            Height = Box.PreferredHeight;
            Box.TextChanged += (s, e) => OnTextChanged(e);
            Button.Click += (s, e) => OnButton();
            Required = true;
        }

        [Browsable(true)]
        public override string Text { get { return Box.Text; } set { Box.Text = value ?? ""; } }

        public bool Required { get; set; }
        public Control ErrorProviderBuddy { get; set; }
        public Control SnapControl { get { return Box; } }
        public int MaximumLength { get { return Box.MaxLength; } set { Box.MaxLength = value; } }
        public bool ReadOnly { get { return Box.ReadOnly; } set { Box.ReadOnly = value; } }
        public bool BitmapButton { get { return Button.Visible; } set { Button.Visible = value; } }
        public Image ButtonImage { get { return Button.Image; } set { Button.Image = value; } }
        public event EventHandler BtnClick;
        public string GetParam(string group, string name) { return Rules.GetParam(group, name); }
        public void SetParam(string group, string name, string value) { CSYS.SetString(group, name, value); }
        public string FormatINIErrorString(string message) { return Rules.FormatINIErrorString(this, message); }

        internal virtual void OnButton() { if (BtnClick != null) BtnClick(this, EventArgs.Empty); }

        internal virtual string Value { get { return Text.Trim(); } set { Text = value ?? ""; } }

        /// <summary>What is wrong with a value that is not empty, or null.</summary>
        internal virtual string Check(string text) { return null; }

        string IParam.Value { get { return Value; } set { Value = value; } }

        string IParam.Error()
        {
            string text = Text.Trim();
            if (!Validates) return null;
            if (text.Length == 0) return Required ? Rules.Required : null;
            return Check(text);
        }

        internal static string Range(double v, double min, double max, bool minInclusive)
        {
            if (!CVV.IsDummy(min) && (minInclusive ? v < min : v <= min))
                return "The value must be " + (minInclusive ? "at least " : "greater than ") + min.ToString(CultureInfo.InvariantCulture) + ".";
            if (!CVV.IsDummy(max) && v > max) return "The value must be at most " + max.ToString(CultureInfo.InvariantCulture) + ".";
            return null;
        }
    }

    public class EditStringControl : BaseEditControl
    {
        public string DefaultValue { get; set; }
        public bool UsePasswordChars { get { return Box.UseSystemPasswordChar; } set { Box.UseSystemPasswordChar = value; } }
        public string Mask { get; set; }
        public string MaskValidationError { get; set; }
        public GrowParentAnchorFamilyBehaviour GrowthAnchorFamilyBehaviour { get; set; }

        public string strGetValue() { return Text.Trim(); }
        public string strCurrentValue() { return Text.Trim(); }
        public string CurrentValue() { return Text.Trim(); }
        public void SetValue(string value) { Text = value; }
        public bool bIsValid() { return ((IParam)this).Error() == null; }

        internal override string Value { set { Text = value ?? DefaultValue; } }

        internal override string Check(string text)
        {
            if (string.IsNullOrEmpty(Mask) || Regex.IsMatch(text, "^(?:" + Mask + ")$")) return null;
            return string.IsNullOrEmpty(MaskValidationError) ? "The value does not have the expected form." : MaskValidationError;
        }
    }

    public class EditIntControl : BaseEditControl
    {
        public EditIntControl() { DefaultValue = MinimumValue = MaximumValue = CSYS.iDUMMY; MinimumValueInclusive = true; }

        public int DefaultValue { get; set; }
        public int MinimumValue { get; set; }
        public int MaximumValue { get; set; }
        public bool MinimumValueInclusive { get; set; }

        public int iGetValue()
        {
            double d = CVV.ParseReal(Text);
            return CVV.IsDummy(d) || d > int.MaxValue || d < int.MinValue ? CSYS.iDUMMY : (int)Math.Round(d);
        }

        public void SetValue(int value) { Text = value == CSYS.iDUMMY ? "" : value.ToString(CultureInfo.InvariantCulture); }

        internal override string Value
        {
            get { return Text.Trim(); }
            set { double d = CVV.ParseReal(value); SetValue(value == null ? DefaultValue : CVV.IsDummy(d) ? CSYS.iDUMMY : (int)Math.Round(d)); }
        }

        internal override string Check(string text)
        {
            int i;
            if (!int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return "The value must be an integer.";
            return Range(i, MinimumValue, MaximumValue, MinimumValueInclusive);
        }
    }

    public class EditRealControl : BaseEditControl
    {
        public EditRealControl() { DefaultValue = MinimumValue = MaximumValue = CSYS.rDUMMY; MinimumValueInclusive = true; DecimalPlaces = -1; }

        public double DefaultValue { get; set; }
        public double MinimumValue { get; set; }
        public double MaximumValue { get; set; }
        public bool MinimumValueInclusive { get; set; }
        /// <summary>Decimals SetValue shows; -1 for all that are needed.</summary>
        public int DecimalPlaces { get; set; }
        public string Units { get; set; }

        public double dGetValue() { return CVV.ParseReal(Text); }

        public void SetValue(double value)
        {
            Text = CVV.IsDummy(value) ? "" : value.ToString(DecimalPlaces >= 0 ? "F" + DecimalPlaces : "G15", CultureInfo.InvariantCulture);
        }

        /// <summary>A setting (group, name) as a number; the dummy when it is not a number.</summary>
        public double dGetParam(string group, string name) { return CSYS.rGetReal(group, name); }

        internal override string Value
        {
            get { return Text.Trim(); }
            set { SetValue(value == null ? DefaultValue : CVV.ParseReal(value)); }
        }

        internal override string Check(string text)
        {
            double d;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return "The value must be a number.";
            return Range(d, MinimumValue, MaximumValue, MinimumValueInclusive);
        }
    }
}
