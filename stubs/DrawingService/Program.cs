// Stand-in for the drawing service, the catalog image server and the update server:
// mono out/DrawingService.exe [port]   (default 8765, 127.0.0.1 only)
using System;
using System.Threading;

namespace DrawingService
{
    class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : DrawingServer.DefaultPort;
            var server = new DrawingServer { Log = Console.Out };
            server.Start(port);
            Console.WriteLine("Drawing-service stand-in listening on http://127.0.0.1:{0}/ (Ctrl+C stops it)", port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
