/*
 * A modal question box whose four buttons each close it with their own DialogResult: Yes, No,
 * Retry (standing for Yes to all) and Cancel, which Escape also gives. The caller sets Title and
 * Message before ShowDialog; both go straight to the form's caption and the label.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// A question box with four answers: Yes, No, Yes to all (returned as DialogResult.Retry) and
    /// Cancel.
    /// </summary>
    public class MessageBoxEx : Form
    {
        private readonly Label lblMessage;

        public MessageBoxEx()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 110);

            lblMessage = new Label();
            lblMessage.SetBounds(12, 12, 396, 50);
            Controls.Add(lblMessage);

            // The ampersands give the Alt+Y, Alt+N and Alt+A keyboard mnemonics.
            AddButton("&Yes", DialogResult.Yes, 0);
            AddButton("&No", DialogResult.No, 1);
            AddButton("Yes to &all", DialogResult.Retry, 2);
            CancelButton = AddButton("Cancel", DialogResult.Cancel, 3);
        }

        private Button AddButton(string text, DialogResult result, int index)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            // Buttons sit 100 pixels apart from x = 12, so index 3 starts at 312 and ends at 404,
            // inside the 420-pixel client width.
            button.SetBounds(12 + index * 100, 72, 92, 26);
            Controls.Add(button);
            return button;
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }
    }
}
