using DrawingService;
using System;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LandaTo.Tests
{
    /// <summary>
    /// What every test stands on: call TestEnvironment.Use() first. Once per test run it points
    /// LocalApplicationData at a fresh temporary folder and starts the drawing-service stand-in on
    /// 127.0.0.1:8765 (the address in the tests' App.config).
    /// </summary>
    public static class TestEnvironment
    {
        static readonly object gate = new object();
        static DrawingServer server;
        static Exception failure;

        /// <summary>This run's temporary folder (deleted when the run ends).</summary>
        public static string Root { get; private set; }

        /// <summary>The plug-in's data folder, where FileHelper keeps its &lt;name&gt;.json files.</summary>
        public static string DataFolder => Path.Combine($"{Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)}\\LandaTo\\", "data");

        /// <summary>The out/ folder the programs and the plug-in are built into.</summary>
        public static string OutFolder { get; private set; }

        public static void Use()
        {
            lock (gate)
            {
                // A failed start is kept, so every later test fails at once with the same cause
                // instead of waiting another minute for the port.
                if (failure != null)
                    throw new InvalidOperationException(failure.Message, failure);
                // server is set before the port is taken, so after a failed start the failure
                // check above runs first.
                if (server != null)
                    return;

                Root = Path.Combine(Path.GetTempPath(), "landato-tests-" + Guid.NewGuid().ToString("N"));
                // mono reads XDG_DATA_HOME (LocalApplicationData, also where it keeps user settings) and
                // XDG_CONFIG_HOME (ApplicationData) anew on every call, and child processes inherit them.
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Root, "share"));
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
                Directory.CreateDirectory(Path.Combine(Root, "share"));
                Directory.CreateDirectory(Path.Combine(Root, "config"));
                // Every later path derives from LocalApplicationData, so this stops the run before
                // any test can write to the real user's data.
                if (!DataFolder.StartsWith(Root))
                    throw new InvalidOperationException("LocalApplicationData does not follow XDG_DATA_HOME: " + DataFolder);

                var folder = AppDomain.CurrentDomain.BaseDirectory;
                // Climbs from the test binaries to the folder holding LandaTo.sln. The trailing
                // separator is trimmed because GetDirectoryName of a path ending in one returns
                // that same folder, and the loop would never climb.
                while (!File.Exists(Path.Combine(folder, "LandaTo.sln")))
                    folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
                OutFolder = Path.Combine(folder, "out");

                server = new DrawingServer();
                // xunit runs the tests in their own AppDomain, which is unloaded at the end of the run.
                AppDomain.CurrentDomain.DomainUnload += (s, e) => End();
                AppDomain.CurrentDomain.ProcessExit += (s, e) => End();
                try
                {
                    StartService();
                }
                catch (Exception ex)
                {
                    failure = ex;
                    throw;
                }
            }
        }

        static void End()
        {
            server.Stop();
            // Leftover files are not worth failing the unload for.
            try { Directory.Delete(Root, true); } catch { }
        }

        /// <summary>A new empty folder inside Root.</summary>
        public static string NewFolder(string name)
        {
            // The eight hex characters keep repeated calls with the same name apart.
            return Directory.CreateDirectory(Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8))).FullName;
        }

        /// <summary>Stops the stand-in until the result is disposed: using (TestEnvironment.ServiceDown()) { ... }</summary>
        public static IDisposable ServiceDown()
        {
            server.Stop();
            return new Restart();
        }

        // Waits a minute for the port when another test run holds it.
        static void StartService()
        {
            // 120 retries at 500 ms each is about a minute. The failure on attempt 120 falls
            // through to the wrapping catch.
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    server.Start(DrawingServer.DefaultPort);
                    return;
                }
                catch (Exception) when (attempt < 120)
                {
                    Thread.Sleep(500);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("127.0.0.1:8765 stays in use (another test run, or mono out/DrawingService.exe?)", ex);
                }
            }
        }

        class Restart : IDisposable
        {
            public void Dispose()
            {
                // Restarting uses the same wait, so a port taken in the meantime throws out of the
                // using block.
                StartService();
            }
        }
    }
}
