/*
 * Console entry point: with -d it only moves bundled data files; otherwise it fetches the update
 * manifest, applies it and shows the outcome in colour. Failures pause three extra seconds so the
 * message stays readable. With -r, a companion executable in the program folder is started
 * afterwards, whatever the outcome.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;

namespace LandaTo.Updater
{
    class Program
    {
        static void Main(string[] args)
        {
            Updater updater = new Updater();
            if(args.Length>0 && args[0] == "-d")
            {
                updater.MoveDataFiles();
                return;
            }

            Console.WriteLine("Please wait software updater running");
            var checkResult = updater.Check();
            if (checkResult.IsSuccess)
            {
                WriteMessageToConsole("Your software updating...", ConsoleColor.Blue, true);

                // Check returned Success, so ReturnObject holds the deserialized UpdaterConfig.
                var result = updater.Update((UpdaterConfig)checkResult.ReturnObject);
                if (result.IsSuccess)
                {
                    // Update returns a string ReturnObject only when the software is already
                    // current; a real update has none, so the default text is shown.
                    WriteMessageToConsole(result.ReturnObject as string ?? "Your software updated successfully..", ConsoleColor.Green, true);
                }
                else
                {
                    WriteMessageToConsole(result.ErrorMessage, ConsoleColor.Red, true);
                    Thread.Sleep(3000);
                }
            }
            else
            {
                WriteMessageToConsole(checkResult.ErrorMessage, ConsoleColor.Red, true);
                Thread.Sleep(3000);
            }

            if (args.Length>0 && args[0] == "-r")
            {
                Process.Start(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "SELNOZOSettings.exe"));
            }

        }

        /// <summary>
        /// Every caller here clears the screen first, so only the latest message remains; the
        /// one-second pause gives the user time to read it.
        /// </summary>
        static void WriteMessageToConsole(string message, ConsoleColor color = ConsoleColor.White, bool clearConsole = true)
        {
            if (clearConsole)
                Console.Clear();

            Console.ForegroundColor = color;
            Console.WriteLine(message);
            Thread.Sleep(1000);
        }
    }
}
