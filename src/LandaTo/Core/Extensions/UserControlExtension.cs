/*
 * Switches the calling thread's UI culture and re-applies the localized resources of a
 * UserControl's direct child controls, plus the columns of any DataGridView and the pages of any
 * TabControl among them. Controls nested deeper, including those inside tab pages, are not
 * visited.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace LandaTo.Core.Extensions
{
    public static class UserControlExtension
    {
        public static void ChangeLanguage(this UserControl form, string lang)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lang);

            foreach (Control ctrl in form.Controls)
            {
                var resources = new System.ComponentModel.ComponentResourceManager(form.GetType());
                resources.ApplyResources(ctrl, ctrl.Name, new CultureInfo(lang));

                // These are exact type checks, so subclasses of DataGridView or TabControl are
                // skipped. Columns and pages take the thread UI culture set above.
                if (ctrl.GetType() == typeof(DataGridView))
                {
                    var dgw = (DataGridView)ctrl;
                    foreach (DataGridViewColumn col in dgw.Columns)
                    {
                        resources.ApplyResources(col, col.Name);
                    }
                }

                if (ctrl.GetType() == typeof(TabControl))
                {
                    var tab = (TabControl)ctrl;
                    foreach (TabPage tp in tab.TabPages)
                    {
                        resources.ApplyResources(tp, tp.Name);
                    }
                }
            }
        }
    }
}
