// Stand-in for AutoCAD's .NET API (Autodesk.AutoCAD.ApplicationServices), written from the plug-in's calls: one document and its command line.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// Imitates AutoCAD's application layer with a single in-memory drawing, whose command line is
    /// the console loop of CommandLine rather than AutoCAD's editor.
    /// </summary>
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);

    public class CommandEventArgs : EventArgs
    {
        internal CommandEventArgs(string globalCommandName)
        {
            GlobalCommandName = globalCommandName;
        }

        public string GlobalCommandName { get; }
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
    }

    public sealed class DocumentLock : IDisposable
    {
        /// <summary>
        /// Releases nothing, since LockDocument here takes no lock; AutoCAD's lock keeps other
        /// callers out of the document until this Dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class Document
    {
        internal Document()
        {
            Database = new Database(true, false);
            Editor = new Editor(this);
        }

        public Database Database { get; }
        public Editor Editor { get; }
        public DatabaseServices.TransactionManager TransactionManager => Database.TransactionManager;

        public event CommandEventHandler CommandEnded;

        public DocumentLock LockDocument() => new DocumentLock();

        // The text goes to the host's command line; a space or a new line ends each input, as in AutoCAD.
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand) => CommandLine.Send(command);

        /// <summary>
        /// Raised only when Execute sees a command finish; a cancelled command raises nothing here,
        /// where AutoCAD raises CommandCancelled.
        /// </summary>
        internal void OnCommandEnded(string name) => CommandEnded?.Invoke(this, new CommandEventArgs(name));
    }

    public sealed class DocumentCollection
    {
        internal static DocumentCollection Current { get; private set; }

        internal static DocumentCollection Instance => Current ?? (Current = new DocumentCollection { MdiActiveDocument = new Document() });

        public Document MdiActiveDocument { get; private set; }

        public event DocumentCollectionEventHandler DocumentActivated;

        internal void Activate(Document document)
        {
            MdiActiveDocument = document;
            DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs());
        }
    }

    public static class Application
    {
        public static DocumentCollection DocumentManager => DocumentCollection.Instance;

        /// <summary>
        /// persistSizeAndPosition is ignored, so the form opens where Windows Forms puts it;
        /// AutoCAD stores and restores the dialog's size and position.
        /// </summary>
        public static DialogResult ShowModalDialog(IWin32Window owner, Form formToShow, bool persistSizeAndPosition) => formToShow.ShowDialog(owner);

        /// <summary>
        /// The owner handle is ignored, so the dialog is shown with no owner window.
        /// </summary>
        public static DialogResult ShowModalDialog(IntPtr owner, Form formToShow, bool persistSizeAndPosition) => formToShow.ShowDialog();

        /// <summary>
        /// Only the file name is recorded and a message printed; no customization file is read, so
        /// its menus and ribbon items never appear, unlike in AutoCAD.
        /// </summary>
        public static void LoadPartialMenu(string fileName)
        {
            CommandLine.LoadedMenus.Add(fileName);
            Console.WriteLine("\nCustomization file loaded successfully: " + fileName);
        }

        public static void UnloadPartialMenu(string fileName)
        {
            CommandLine.LoadedMenus.Remove(fileName);
            Console.WriteLine("\nCustomization file unloaded successfully: " + fileName);
        }
    }

    // The stand-in's host side: where prompts read their answers, and the command loop of the host example (AcadHost.exe).
    public static class CommandLine
    {
        private static readonly string EndOfInput = new string('\0', 1);
        private static readonly Queue<string> sent = new Queue<string>();
        private static readonly Dictionary<string, MethodInfo> commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();
        private static BlockingCollection<string> lines;

        // Where answers and commands come from; tests may set a StringReader.
        public static TextReader In { get; set; } = Console.In;

        // CVPORT 1 is not the model-space viewport, so the plug-in's ChangeViewPort sends its view commands when it loads.
        public static Dictionary<string, object> SystemVariables { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["CVPORT"] = 1 };

        public static List<string> LoadedMenus { get; } = new List<string>();

        internal static void Send(string text)
        {
            var parts = text.Replace("\r\n", "\n").Split(' ', '\n', '\r');
            for (int i = 0; i < parts.Length - 1 || (i == parts.Length - 1 && parts[i].Length > 0); i++)
                sent.Enqueue(parts[i]);
        }

        // The next input: text sent by SendStringToExecute first, then a line of In (null when it ends).
        // While Run keeps Windows Forms responsive, In is read on a background thread and forms keep working meanwhile.
        public static string ReadLine()
        {
            string line;
            bool echo = !ReferenceEquals(In, Console.In) || Console.IsInputRedirected;
            if (sent.Count > 0)
            {
                line = sent.Dequeue();
                echo = true;
            }
            else if (lines == null)
                line = In.ReadLine();
            else
            {
                while (!lines.TryTake(out line, 10))
                    System.Windows.Forms.Application.DoEvents();
                if (ReferenceEquals(line, EndOfInput))
                {
                    lines.Add(EndOfInput);
                    line = null;
                }
            }
            if (line != null && echo)
                Console.WriteLine(line);
            return line;
        }

        internal static bool TryParsePoint(string text, out Point3d point)
        {
            var v = text.Split(',').Select(s => double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : double.NaN).ToArray();
            var ok = v.Length >= 2 && v.Length <= 3 && !v.Any(double.IsNaN);
            point = ok ? new Point3d(v[0], v[1], v.Length == 3 ? v[2] : 0) : Point3d.Origin;
            return ok;
        }

        // A fresh empty drawing becomes the active document.
        public static void NewDocument() => DocumentCollection.Instance.Activate(new Document());

        // Loads a plug-in: its [CommandMethod]s become commands and its IExtensionApplication is initialised.
        public static void Load(string path)
        {
            var assembly = Assembly.LoadFrom(path);
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            foreach (var method in types.SelectMany(t => t.GetMethods()))
                foreach (CommandMethodAttribute a in method.GetCustomAttributes(typeof(CommandMethodAttribute), false))
                    commands[a.GlobalName] = method;
            var document = DocumentCollection.Instance.MdiActiveDocument;
            foreach (var type in types.Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
                ((IExtensionApplication)Instance(type)).Initialize();
            Console.WriteLine("\nLoaded " + Path.GetFileName(path) + ": " + string.Join(", ", commands.Keys.OrderBy(k => k)));
            DocumentCollection.Instance.Activate(document);
            RunSent();
        }

        // Text sent by SendStringToExecute runs as soon as the command line is free, before any other input.
        private static void RunSent()
        {
            while (sent.Count > 0)
            {
                Console.Write("\nCommand: ");
                Execute(ReadLine());
            }
        }

        private static object Instance(Type type)
        {
            if (!instances.TryGetValue(type, out var o))
                instances[type] = o = Activator.CreateInstance(type);
            return o;
        }

        // Reads and runs commands until QUIT or the end of the input.
        public static void Run(bool keepWindowsResponsive)
        {
            if (keepWindowsResponsive && lines == null)
            {
                var queue = new BlockingCollection<string>();
                var reader = In;
                new Thread(() =>
                {
                    string l;
                    while ((l = reader.ReadLine()) != null)
                        queue.Add(l);
                    queue.Add(EndOfInput);
                }) { IsBackground = true }.Start();
                lines = queue;
            }
            while (true)
            {
                Console.Write("\nCommand: ");
                var line = ReadLine();
                if (line == null || !Execute(line))
                    break;
            }
            Console.WriteLine();
        }

        // Runs one command (a plug-in's [CommandMethod], or the host's own 3DPOLY, LIST, QUIT), then the text it sent. False after QUIT.
        public static bool Execute(string commandLine)
        {
            var name = commandLine.Trim().TrimStart('_', '.').ToUpperInvariant();
            if (name == "QUIT" || name == "EXIT")
                return false;
            var document = DocumentCollection.Instance.MdiActiveDocument;
            try
            {
                bool ended = true;
                if (name == "3DPOLY")
                    ended = Polyline3d(document);
                else if (name == "LIST")
                    List(document);
                else if (name == "-VIEW" || name == "ZOOM")
                {
                    Console.Write("Enter an option: ");
                    ReadLine();
                }
                else if (commands.TryGetValue(name, out var method))
                    method.Invoke(method.IsStatic ? null : Instance(method.DeclaringType), null);
                else
                    ended = Unknown(name);
                if (ended)
                    document.OnCommandEnded(name);
            }
            catch (System.Exception e)
            {
                Console.WriteLine("\n" + ((e as TargetInvocationException)?.InnerException ?? e));
            }
            RunSent();
            return true;
        }

        private static bool Unknown(string name)
        {
            if (name.Length > 0)
                Console.WriteLine("Unknown command \"" + name + "\".");
            return false;
        }

        private static bool Polyline3d(Document document)
        {
            var points = new Point3dCollection();
            var ucs = document.Editor.CurrentUserCoordinateSystem;
            Console.Write("Specify start point of polyline: ");
            string line;
            while (!string.IsNullOrWhiteSpace(line = ReadLine()))
            {
                if (TryParsePoint(line, out var p))
                    points.Add(p.TransformBy(ucs));
                else
                    Console.WriteLine("Invalid point.");
                Console.Write("Specify endpoint of line or [Undo]: ");
            }
            if (points.Count < 2)
            {
                Console.WriteLine("*Cancel*");
                return false;
            }
            var db = document.Database;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var space = (BlockTableRecord)tr.GetObject(db.CurrentSpaceId, OpenMode.ForWrite);
                var polyline = new DatabaseServices.Polyline3d(Poly3dType.SimplePoly, points, false);
                space.AppendEntity(polyline);
                tr.AddNewlyCreatedDBObject(polyline, true);
                tr.Commit();
            }
            return true;
        }

        private static double Round(double v) => Math.Round(v, 6) + 0.0;

        // Each model-space entity: id, kind, block name, layer, colour unless ByLayer, position or points, and the text of its Xrecords.
        private static void List(Document document)
        {
            var space = (BlockTableRecord)SymbolUtilityServices.GetBlockModelSpaceId(document.Database).Find();
            var entities = space.Live.Select(id => (Entity)id.Find()).ToList();
            Console.WriteLine(entities.Count + " entities in model space");
            foreach (var e in entities)
            {
                var text = e.ObjectId.Value + "  " + e.GetType().Name + (e is BlockReference br ? "  block " + br.Name : "") + "  layer " + e.Layer
                    + (e.ColorIndex != 256 ? "  color " + e.ColorIndex : "");
                var points = e.Points.ToList();
                if (points.Count > 0)
                    text += (points.Count == 1 ? "  at " : "  points ") + string.Join(" ", points.Select(p => new Point3d(Round(p.X), Round(p.Y), Round(p.Z))));
                Console.WriteLine(text);
                if (e.ExtensionDictionary.Find() is DBDictionary dictionary)
                    foreach (var entry in dictionary.Entries)
                        if (entry.Value.Find() is Xrecord x && !x.IsErased && x.Data != null)
                            foreach (var v in x.Data.Values.Where(v => v.Value is string))
                                Console.WriteLine("    Xrecord " + entry.Key + ": " + v.Value);
            }
        }
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager => DocumentCollection.Instance;

        public static Windows.Window MainWindow { get; } = new Windows.Window();

        public static object GetSystemVariable(string name)
        {
            if (CommandLine.SystemVariables.TryGetValue(name, out var value))
                return value;
            // Only names in CommandLine.SystemVariables exist; AutoCAD reports an unknown name
            // with its own runtime exception carrying eInvalidInput, so a catch for
            // Autodesk.AutoCAD.Runtime.Exception will not see this ArgumentException.
            throw new ArgumentException("eInvalidInput: unknown system variable " + name);
        }
    }
}
