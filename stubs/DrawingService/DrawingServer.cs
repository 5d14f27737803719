// Stand-in for the drawing service (/api), the catalog image server (/Image) and the update server (/updates),
// answering on 127.0.0.1 only. Tests start it in-process with Start(port) and Stop().
using Newtonsoft.Json;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace DrawingService
{
    public class DrawingServer
    {
        public const int DefaultPort = 8765;
        public const string PackageFileName = "landato-update-2.zip";

        // A blank 64x64 white PNG.
        static readonly byte[] Picture = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAIAAAAlC+aJAAAAS0lEQVR42u3PMQ0AAAwDoPo33UrYvQQckD4XAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAYHLAMpT0sIcNbcEAAAAAElFTkSuQmCC");

        // Newer than a fresh install (the Updater's LastUpdateCheckDate defaults to 2016-01-01).
        static readonly object UpdaterConfig = new
        {
            CurrentVersion = 2,
            MinSupportedVersion = 0,
            ReleaseDate = new DateTime(2024, 1, 1),
            ChangeLog = "Stand-in release",
            FileName = PackageFileName
        };

        HttpListener listener;

        public TextWriter Log { get; set; }

        // The folder whose content (a data/ folder) the update package is made from: beside the exe, or in the
        // test's bin folder (the AppDomain's base, as xunit runs a shadow copy of the assembly).
        public string PackageFolder { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdatePackage");

        public void Start(int port = DefaultPort)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            var current = listener;
            new Thread(() => Listen(current)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener?.Close();
            listener = null;
        }

        void Listen(HttpListener current)
        {
            while (current.IsListening)
            {
                try
                {
                    var context = current.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
                catch (Exception)
                {
                    return;
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = request.Url.AbsolutePath.TrimEnd('/');
            var post = request.HttpMethod == "POST";
            try
            {
                if (post && Is(path, "/api/product/allproducts"))
                    Json(response, new { result = "success", resultobject = Catalog.Products });
                else if (post && Is(path, "/api/product/priceList"))
                    Json(response, new { result = "success", resultobject = Catalog.Prices });
                else if (post && Is(path, "/api/customers/checklicence"))
                    Json(response, new { result = "logicerror", errormessage = "Licence code is not valid (drawing-service stand-in refuses every code)" });
                else if (path.StartsWith("/Image/RealImage/", StringComparison.OrdinalIgnoreCase) || path.StartsWith("/Image/TechnicalImage/", StringComparison.OrdinalIgnoreCase))
                    Send(response, "image/png", Picture);
                else if (Is(path, "/updates/update.txt"))
                    Json(response, UpdaterConfig);
                else if (Is(path, "/updates/" + PackageFileName))
                    Send(response, "application/zip", MakePackage());
                else
                    response.StatusCode = 404;
                Log?.WriteLine("{0} {1} -> {2}", request.HttpMethod, path, response.StatusCode);
                response.Close();
            }
            catch (Exception ex)
            {
                Log?.WriteLine("{0} {1} -> {2}", request.HttpMethod, path, ex.Message);
                try
                {
                    response.StatusCode = 500;
                    response.Close();
                }
                catch (Exception)
                {
                    response.Abort();
                }
            }
        }

        static bool Is(string path, string route)
        {
            return string.Equals(path, route, StringComparison.OrdinalIgnoreCase);
        }

        static void Json(HttpListenerResponse response, object value)
        {
            Send(response, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));
        }

        static void Send(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        // A zip of PackageFolder, with an entry for each folder before its files (the Updater creates folders from them).
        byte[] MakePackage()
        {
            using (var memory = new MemoryStream())
            {
                using (var zip = new ZipArchive(memory, ZipArchiveMode.Create))
                {
                    foreach (var entry in Directory.GetFileSystemEntries(PackageFolder, "*", SearchOption.AllDirectories).OrderBy(e => e, StringComparer.Ordinal))
                    {
                        var name = entry.Substring(PackageFolder.Length + 1).Replace('\\', '/');
                        if (Directory.Exists(entry))
                        {
                            zip.CreateEntry(name + "/");
                            continue;
                        }
                        using (var target = zip.CreateEntry(name).Open())
                        {
                            var bytes = File.ReadAllBytes(entry);
                            target.Write(bytes, 0, bytes.Length);
                        }
                    }
                }
                return memory.ToArray();
            }
        }
    }
}
