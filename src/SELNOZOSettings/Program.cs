using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("LandaTo.Tests")]

namespace LandaTo.SettingsProgram
{
    static class Program
    {
        /// <summary>
        /// The plug-in passes the argument "settings"; it is accepted and needs nothing.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Both calls must come before the first window is created, or
            // SetCompatibleTextRenderingDefault throws.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FrmSettings());
        }
    }
}
