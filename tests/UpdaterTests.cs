/*
 * Runs the built LandaTo.Updater.exe under mono as a child process, inside throwaway copies of the
 * out folder, and checks what it prints and what it leaves on disk. The first test walks through
 * an update, a repeated run that downloads nothing, a data folder blocked by a file, and a stopped
 * service. The second test checks the -d switch. Every run goes through Run, which passes the XDG
 * variables on so that the child uses the same temporary folders as the tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace LandaTo.Tests
{
    public class UpdaterTests
    {
        [Fact]
        public void UpdateUnpacksThePackageOnceAndMovesItsData()
        {
            TestEnvironment.Use();
            var app = CopyOfOut();
            var packageFile = Path.Combine(TestEnvironment.DataFolder, "update-readme.txt");
            File.Delete(packageFile);
            // These are the user.config files present before the first run; the one the Updater
            // adds is found by difference below, because its folder name depends on the exe path.
            var configsBefore = UserConfigs();

            var first = Run(app);
            Assert.True(first.Contains("updated successfully"), first);
            Assert.True(File.Exists(packageFile));
            Assert.False(Directory.Exists(Path.Combine(app, "data")));
            Assert.Empty(Directory.GetFiles(app, "*.zip"));
            var userConfig = UserConfigs().Except(configsBefore).Single();
            // The CurrentVersion setting in that XML user.config must now hold the value 2.
            Assert.Matches("CurrentVersion\"[^<]*>\\s*<value>2</value>", File.ReadAllText(userConfig));

            // run again: the release is not newer than the last update, nothing is downloaded
            File.Delete(packageFile);
            var second = Run(app);
            Assert.False(File.Exists(packageFile));
            Assert.DoesNotContain("updated successfully", second);
            Assert.Contains("already updated", second);

            // the data cannot be moved (a file stands where the data folder goes): the update says so
            var dataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // Pointing XDG_DATA_HOME at a new folder gives a clean LocalApplicationData in which
            // DataFolder's path can be taken by an empty file; the finally block restores the
            // variable for the later steps and tests.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", TestEnvironment.NewFolder("blocked"));
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(TestEnvironment.DataFolder));
                File.WriteAllText(TestEnvironment.DataFolder, "");
                // A fresh copy has a new exe path and so a new user.config, which means the
                // earlier update is not remembered for this run.
                var blocked = Run(CopyOfOut());
                Assert.DoesNotContain("updated successfully", blocked);
                Assert.Contains("General error", blocked);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            }

            using (TestEnvironment.ServiceDown())
            {
                // With the service stopped, the Updater must still exit with code 0, which Run
                // asserts, and must report the missing connection.
                Assert.Contains("No internet connection available", Run(CopyOfOut()));
            }
        }

        [Fact]
        public void MoveDataFilesMovesTheExeFoldersDataToTheUserDataFolder()
        {
            TestEnvironment.Use();
            var app = CopyOfOut();
            Directory.CreateDirectory(Path.Combine(app, "data", "Images"));
            File.WriteAllText(Path.Combine(app, "data", "Images", "moved.txt"), "moved");

            Run(app, "-d");

            Assert.False(Directory.Exists(Path.Combine(app, "data")));
            Assert.Equal("moved", File.ReadAllText(Path.Combine(TestEnvironment.DataFolder, "Images", "moved.txt")));
        }

        static string CopyOfOut()
        {
            var app = TestEnvironment.NewFolder("updater");
            foreach (var file in Directory.GetFiles(TestEnvironment.OutFolder))
                File.Copy(file, Path.Combine(app, Path.GetFileName(file)));
            return app;
        }

        // The Updater keeps its settings (user.config) under LocalApplicationData, one folder per exe path.
        static string[] UserConfigs()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return Directory.GetFiles(folder, "user.config", SearchOption.AllDirectories);
        }

        static string Run(string app, string arguments = "")
        {
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(app, "LandaTo.Updater.exe")}\" {arguments}")
            {
                WorkingDirectory = app,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["XDG_DATA_HOME"] = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            using (var process = Process.Start(start))
            {
                // Standard error is read asynchronously while standard output is read to the end,
                // so neither pipe can fill up and block the child.
                var error = process.StandardError.ReadToEndAsync();
                var output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000), "the Updater did not end");
                Assert.True(process.ExitCode == 0, output + error.Result);
                return output;
            }
        }
    }
}
