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
                var timer = new System.Windows.Forms.Timer { Interval = 200 };
                timer.Tick += (s, e) =>
                {
                    var prompt = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Change Language");
                    if (prompt == null)
                        return;
                    timer.Stop();
                    prompt.Controls.OfType<TextBox>().Single().Text = "tr-TR";
                    prompt.AcceptButton.PerformClick();
                };
                timer.Start();

                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { new KeyEventArgs(Keys.Control | Keys.L) });

                Assert.Equal("tr-TR", form.Language);
                Assert.Equal("tr-TR", Thread.CurrentThread.CurrentUICulture.Name);
            }
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
