// Stand-in for the host's dialog base class (not the real host API). A GX dialog derives from it;
// its Run calls InitializeForm (which loads every INI component's settings into the buddy
// controls), then ShowDialog when interactive. The dialog's OK handler calls bValidateDialog
// (each enabled control's rules; errors marked with ControlErrorProvider and gathered in the INI
// error text) and writes the controls back with the INI; the buttons' DialogResult closes it.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixritra.GX.Controls.ControlsDefinition;

namespace Ixritra.GX.Controls
{
    public class BaseForm : Form
    {
        internal readonly List<INI> Inis = new List<INI>();
        readonly HashSet<Button> closers = new HashSet<Button>();
        DialogResult held;
        bool direct;

        static BaseForm() { Rules.ThrowFromDialogs(); }

        public BaseForm() { }

        /// <summary>The host creates a GX with a handle of its own; nothing is kept of it here.</summary>
        public BaseForm(int handle) { }

        /// <summary>Marks the controls that failed validation; made by InitializeForm.</summary>
        public GeoErrorProvider ControlErrorProvider { get; private set; }

        public string HelpTopicID { get; set; }

        /// <summary>Prepares the dialog: the error provider, and the settings loaded into the controls.</summary>
        protected virtual void InitializeForm()
        {
            if (ControlErrorProvider == null) ControlErrorProvider = new GeoErrorProvider { ContainerControl = this };
            // An INI component whose ContainerControl the dialog does not set is the dialog's own too.
            foreach (var f in GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
                if (typeof(INI).IsAssignableFrom(f.FieldType) && f.GetValue(this) is INI && !Inis.Contains((INI)f.GetValue(this))) Inis.Add((INI)f.GetValue(this));
            foreach (INI ini in Inis) ini.RefreshControls();
            Initialized = true;
        }

        internal bool Initialized { get; private set; }

        /// <summary>Validates with the error provider.</summary>
        public bool bValidateDialog()
        {
            string error = "";
            return bValidateDialog(ref error, true);
        }

        /// <summary>Checks each enabled control's rules; each error adds a line to the INI error text.</summary>
        public virtual bool bValidateDialog(ref string strINIError, bool bUseErrorProvider)
        {
            if (bUseErrorProvider && ControlErrorProvider == null) ControlErrorProvider = new GeoErrorProvider { ContainerControl = this };
            if (bUseErrorProvider) ControlErrorProvider.Clear();
            bool valid = true;
            foreach (Control c in Rules.All(this).Where(c => c is IParam && c.Enabled).ToList())
            {
                var p = (IParam)c;
                string error = p.Error();
                if (error == null) continue;
                valid = false;
                strINIError += ((BaseControl)c).FormatINIErrorString(error) + "\n";
                if (bUseErrorProvider) ControlErrorProvider.SetError(p.ErrorProviderBuddy ?? c, error);
            }
            return valid;
        }

        // Mono closes a modal form as soon as its DialogResult is set, that is before the Click
        // handlers of the button that set it ran; WinForms lets them set it back to None to keep the
        // dialog open. So a closing by such a button is held until its Click handlers ran.
        public new DialogResult DialogResult
        {
            get { return held != DialogResult.None ? held : base.DialogResult; }
            set { if (held != DialogResult.None) held = value; else SetResult(value); }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            foreach (Button b in Rules.All(this).OfType<Button>().Where(b => b.DialogResult != DialogResult.None && !closers.Contains(b)).ToList())
            {
                closers.Add(b);
                b.Click += (s, a) => { DialogResult result = held; held = DialogResult.None; if (result != DialogResult.None) SetResult(result); };
            }
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!direct && Modal && base.DialogResult != DialogResult.None && closers.Any(b => b.DialogResult == base.DialogResult))
            {
                held = base.DialogResult;
                e.Cancel = true;
                return;
            }
            base.OnFormClosing(e);
        }

        void SetResult(DialogResult result)
        {
            direct = true;
            try { base.DialogResult = result; }
            finally { direct = false; }
        }

        public string CreateGXFailureMessage(string message) { return "\"" + Text + "\" failed: " + message; }

        /// <summary>Translates the controls' texts to the user's language: they stay as they are here.</summary>
        public void TranslateControls() { }

        /// <summary>Translates a text to the user's language: it stays as it is here.</summary>
        public string _(string text) { return text; }
    }
}
