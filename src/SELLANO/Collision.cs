/*
 * A fixed-size modal dialog, built entirely in its constructor, that lists the given Target IDs
 * and asks whether their records should be replaced. Each button carries a DialogResult, so
 * ShowDialog returns OK for Replace and Enter, and Cancel for the Cancel button, Escape or closing
 * the window.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Ixritra.GX.CS.SELLANO
{
    /// <summary>
    /// Lists the Target IDs that already have records in the Access database. OK goes on (the
    /// records are replaced), Cancel stops the export.
    /// </summary>
    public class Collision : Form
    {
        public Collision(List<string> targetIds)
        {
            Text = "Existing Target IDs";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(320, 300);

            Label label = new Label();
            label.Text = "These Target IDs already have records in the Access database. Replace them?";
            label.SetBounds(12, 12, 296, 34);
            Controls.Add(label);

            ListBox list = new ListBox();
            list.SetBounds(12, 50, 296, 200);
            // The IDs appear in the order given; an empty list shows an empty box, and the dialog
            // still asks.
            list.Items.AddRange(targetIds.ToArray());
            Controls.Add(list);

            Button ok = new Button();
            ok.Text = "Replace";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(128, 262, 86, 26);
            Controls.Add(ok);
            AcceptButton = ok;

            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            // Cancel's right edge at 222 + 86 = 308 lines up with the list's right edge at 12 +
            // 296.
            cancel.SetBounds(222, 262, 86, 26);
            Controls.Add(cancel);
            CancelButton = cancel;
        }
    }
}
