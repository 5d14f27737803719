// Host example of the stand-in for AutoCAD's .NET API, written from the plug-in's calls: loads the plug-in and runs commands read from standard input.
using System;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;

namespace AcadHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Console.WriteLine("AutoCAD stand-in host. Commands: the plug-in's, 3DPOLY, LIST, QUIT.");
            _ = Application.DocumentManager.MdiActiveDocument;
            var plugin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LandaTo.dll");
            if (File.Exists(plugin))
                CommandLine.Load(plugin);
            else
                Console.WriteLine("LandaTo.dll was not found in " + AppDomain.CurrentDomain.BaseDirectory + "; only 3DPOLY, LIST and QUIT are available.");
            CommandLine.Run(true);
            return 0;
        }
    }
}
