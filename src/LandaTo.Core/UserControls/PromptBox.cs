/*
 * Shows a small modal dialog with a caption, a prompt label and a text box, and returns the typed
 * text. Enter presses OK because it is the accept button. Closing the dialog any other way returns
 * an empty string, the same result as confirming an empty box.
 */
using System.Windows.Forms;

namespace LandaTo.Core.UserControls
{
    public static class PromptBox
    {
        public static string ShowDialog(string text, string caption)
        {
            using (var prompt = new Form { Width = 300, Height = 140, Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, MinimizeBox = false, MaximizeBox = false })
            {
                var label = new Label { Left = 10, Top = 10, Width = 270, Text = text };
                var textBox = new TextBox { Left = 10, Top = 35, Width = 270 };
                var ok = new Button { Text = "OK", Left = 200, Top = 65, Width = 80, DialogResult = DialogResult.OK };
                prompt.Controls.AddRange(new Control[] { label, textBox, ok });
                prompt.AcceptButton = ok;

                // The text is read inside the using block, before the form and its controls are
                // disposed.
                return prompt.ShowDialog() == DialogResult.OK ? textBox.Text : "";
            }
        }
    }
}
