/*
 * Checks that Ctrl+L on a connection-point form opens a prompt titled Change Language and applies
 * the typed code to the form and to the thread's UI culture. The key press is simulated by calling
 * the protected OnKeyDown through reflection, while a WinForms timer answers the prompt once it is
 * open.
 */
using LandaTo.Core.Models;
using LandaTo.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace LandaTo.Tests
{
    public class DraggableFormTests
    {
        [Fact]
        public void CtrlLAsksForALanguageCodeAndAppliesIt()
        {
            var culture = Thread.CurrentThread.CurrentUICulture;
            using (var form = new FrmSelectConnectionPoint(new List<SELNOZOSinglePointAndBox>()))
            {
                form.Show();
                PressCtrlL(form, "tr-TR");
                Assert.Equal("tr-TR", form.Language);
                Assert.Equal("tr-TR", Thread.CurrentThread.CurrentUICulture.Name);

                // an unknown code, or a prompt closed without an answer, keeps the language
                PressCtrlL(form, "xx-unknown");
                PressCtrlL(form, null);
                Assert.Equal("tr-TR", form.Language);
                Assert.Equal("tr-TR", Thread.CurrentThread.CurrentUICulture.Name);
            }
            // Put back by hand so later tests on this thread don't keep tr-TR; this line is not
            // reached if an assertion above fails.
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        // Answers the language prompt with the code, or closes it when the code is null.
        static void PressCtrlL(Form form, string code)
        {
            // Started before the key press, so its ticks can still reach the prompt while
            // OnKeyDown is showing it; it polls every 200 ms and stops at the first tick that
            // finds the prompt.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var prompt = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Change Language");
                if (prompt == null)
                    return;
                timer.Stop();
                // A null code empties the box (a TextBox gives an empty string for null) before
                // the prompt is closed without accepting.
                prompt.Controls.OfType<TextBox>().Single().Text = code;
                if (code == null)
                    prompt.Close();
                else
                    prompt.AcceptButton.PerformClick();
            };
            timer.Start();

            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new KeyEventArgs(Keys.Control | Keys.L) });
        }
    }
}
