// Stand-in for AutoCAD's .NET API (Autodesk.AutoCAD.EditorInput), written from the plug-in's calls: prompts read the host's next input line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.EditorInput
{
    /// <summary>
    /// Answers prompts from lines of text read by CommandLine.ReadLine instead of picks.
    /// PromptStatus offers only OK, Cancel and Error, without AutoCAD's None and Keyword.
    /// </summary>
    public enum PromptStatus
    {
        Error = -5001,
        Cancel = -5002,
        OK = 5100
    }

    public class PromptResult
    {
        internal PromptResult(PromptStatus status, string text = null)
        {
            Status = status;
            StringResult = text;
        }

        public PromptStatus Status { get; }
        public string StringResult { get; }
    }

    public class PromptPointResult : PromptResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value = default(Point3d)) : base(status)
        {
            Value = value;
        }

        public Point3d Value { get; }
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(SelectionSet value)
        {
            Value = value;
            Status = value == null ? PromptStatus.Error : PromptStatus.OK;
        }

        internal PromptSelectionResult(PromptStatus status)
        {
            Status = status;
        }

        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class PromptNestedEntityResult : PromptResult
    {
        private readonly ObjectId[] containers;

        internal PromptNestedEntityResult(PromptStatus status, ObjectId id = default(ObjectId), ObjectId[] containers = null) : base(status)
        {
            ObjectId = id;
            this.containers = containers ?? new ObjectId[0];
        }

        public ObjectId ObjectId { get; }

        public ObjectId[] GetContainers() => (ObjectId[])containers.Clone();
    }

    public class SelectedObject
    {
        internal SelectedObject(ObjectId id)
        {
            ObjectId = id;
        }

        public ObjectId ObjectId { get; }
    }

    public class SelectionSet : IEnumerable<SelectedObject>
    {
        private readonly List<SelectedObject> items;

        internal SelectionSet(IEnumerable<ObjectId> ids)
        {
            items = ids.Select(id => new SelectedObject(id)).ToList();
        }

        public int Count => items.Count;

        public SelectedObject this[int index] => items[index];

        public ObjectId[] GetObjectIds() => items.Select(i => i.ObjectId).ToArray();

        public IEnumerator<SelectedObject> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SelectionFilter
    {
        internal readonly TypedValue[] Values;

        public SelectionFilter(TypedValue[] value)
        {
            Values = value;
        }

        // DxfCode.Start matches the entity's DXF name, DxfCode.BlockName a block name, both with AutoCAD's wildcards.
        internal bool Matches(Entity e)
        {
            // Only DxfCode.Start and BlockName entries are tested; every other code, including
            // AutoCAD's -4 logical operators, passes as matching.
            foreach (var v in Values)
            {
                if (v.TypeCode == (int)DxfCode.Start && !Wildcard(e.DxfName, v.Value as string))
                    return false;
                if (v.TypeCode == (int)DxfCode.BlockName && !(e is BlockReference br && Wildcard(br.Name, v.Value as string)))
                    return false;
            }
            return true;
        }

        private static bool Wildcard(string text, string pattern)
        {
            return (pattern ?? "").Split(',').Any(p =>
                Regex.IsMatch(text ?? "", "^" + Regex.Escape(p.Trim()).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase));
        }
    }

    public class KeywordCollection
    {
        internal readonly List<string> Names = new List<string>();

        public string Default { get; set; }
    }

    public class PromptKeywordOptions
    {
        public PromptKeywordOptions(string messageAndKeywords, string globalKeywords)
        {
            Message = messageAndKeywords;
            // Keywords come from globalKeywords only; bracketed keywords in the message are not
            // parsed as AutoCAD parses them, and no local keywords are kept.
            Keywords.Names.AddRange((globalKeywords ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        internal string Message { get; }
        public KeywordCollection Keywords { get; } = new KeywordCollection();
    }

    public class PromptSelectionOptions
    {
        public string MessageForAdding { get; set; }
        public bool SingleOnly { get; set; }
    }

    public class PromptNestedEntityOptions
    {
        public PromptNestedEntityOptions(string message)
        {
            Message = message;
        }

        internal string Message { get; }
        public bool AllowNone { get; set; }
    }

    public class Editor
    {
        private readonly Document document;

        internal Editor(Document document)
        {
            this.document = document;
        }

        private Database Db => document.Database;

        /// <summary>
        /// Always null, so no viewport can be opened through it.
        /// </summary>
        public ObjectId CurrentViewportObjectId => ObjectId.Null;

        public Matrix3d CurrentUserCoordinateSystem
        {
            get
            {
                return Matrix3d.AlignCoordinateSystem(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis,
                    Db.Ucsorg, Db.Ucsxdir, Db.Ucsydir, Db.Ucsxdir.CrossProduct(Db.Ucsydir));
            }
            set
            {
                var cs = value.CoordinateSystem3d;
                Db.Ucsorg = cs.Origin;
                Db.Ucsxdir = cs.Xaxis;
                Db.Ucsydir = cs.Yaxis;
            }
        }

        public void WriteMessage(string message) => Console.Write(message);

        public void Regen()
        {
        }

        public void UpdateScreen()
        {
        }

        public void UpdateTiledViewportsFromDatabase()
        {
        }

        // Prints the prompt and reads answers until one is valid; an empty or missing answer cancels.
        private T Ask<T>(string prompt, Func<string, T> parse, T cancelled) where T : class
        {
            while (true)
            {
                Console.Write(prompt);
                var line = CommandLine.ReadLine();
                if (string.IsNullOrWhiteSpace(line))
                {
                    Console.WriteLine("*Cancel*");
                    return cancelled;
                }
                var result = parse(line.Trim());
                if (result != null)
                    return result;
            }
        }

        public PromptResult GetKeywords(PromptKeywordOptions options)
        {
            var names = options.Keywords.Names;
            var message = options.Message ?? "";
            if (!message.Contains("["))
            {
                message = message.TrimEnd(' ', ':') + " [" + string.Join("/", names) + "]";
                message += options.Keywords.Default != null ? " <" + options.Keywords.Default + ">: " : ": ";
            }
            while (true)
            {
                Console.Write(message);
                var line = CommandLine.ReadLine();
                if (line == null || (line.Trim().Length == 0 && options.Keywords.Default == null))
                {
                    Console.WriteLine("*Cancel*");
                    return new PromptResult(PromptStatus.Cancel);
                }
                var answer = line.Trim();
                if (answer.Length == 0)
                    return new PromptResult(PromptStatus.OK, options.Keywords.Default);
                // Any unique case-insensitive prefix is accepted; AutoCAD requires at least the
                // capital letters of a keyword.
                var match = names.FirstOrDefault(n => n.Equals(answer, StringComparison.OrdinalIgnoreCase))
                    ?? (names.Count(n => n.StartsWith(answer, StringComparison.OrdinalIgnoreCase)) == 1
                        ? names.First(n => n.StartsWith(answer, StringComparison.OrdinalIgnoreCase)) : null);
                if (match != null)
                    return new PromptResult(PromptStatus.OK, match);
                Console.WriteLine("Invalid option keyword.");
            }
        }

        public PromptPointResult GetPoint(string message)
        {
            return Ask(message, line =>
            {
                if (CommandLine.TryParsePoint(line, out var p))
                    return new PromptPointResult(PromptStatus.OK, p);
                Console.WriteLine("Point or option keyword required.");
                return null;
            }, new PromptPointResult(PromptStatus.Cancel));
        }

        public PromptResult GetString(string message)
        {
            // An empty answer gives Cancel here; AutoCAD's GetString returns OK with an empty
            // string.
            return Ask(message, line => new PromptResult(PromptStatus.OK, line), new PromptResult(PromptStatus.Cancel));
        }

        // Model-space entities, newest first, as AutoCAD's selection sets list them.
        private IEnumerable<Entity> ModelSpace()
        {
            var space = (BlockTableRecord)SymbolUtilityServices.GetBlockModelSpaceId(Db).Find();
            return space.Live.Select(id => (Entity)id.Find()).Reverse();
        }

        private static SelectionSet Set(IEnumerable<Entity> entities)
        {
            var ids = entities.Select(e => e.ObjectId).ToList();
            return ids.Count == 0 ? null : new SelectionSet(ids);
        }

        // The answer is the ids of the picked entities (as the host's LIST prints them), separated by spaces or commas.
        public PromptSelectionResult GetSelection(PromptSelectionOptions options, SelectionFilter filter)
        {
            return Ask(options.MessageForAdding ?? "\nSelect objects: ", line =>
            {
                var picked = new HashSet<long>();
                foreach (var word in line.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (long.TryParse(word.Trim('(', ')'), out var n) && ModelSpace().Any(e => e.ObjectId.Value == n && (filter == null || filter.Matches(e))))
                        picked.Add(n);
                    else
                        Console.WriteLine(word + " was not selected: no such entity here, or it does not pass the filter.");
                    if (options.SingleOnly && picked.Count > 0)
                        break;
                }
                Console.WriteLine(picked.Count + " found");
                return new PromptSelectionResult(Set(ModelSpace().Where(e => picked.Contains(e.ObjectId.Value))));
            }, new PromptSelectionResult(PromptStatus.Cancel));
        }

        public PromptSelectionResult SelectAll(SelectionFilter filter)
        {
            return new PromptSelectionResult(Set(ModelSpace().Where(e => filter == null || filter.Matches(e))));
        }

        public PromptSelectionResult SelectLast() => new PromptSelectionResult(Set(ModelSpace().Take(1)));

        // The answer is a block reference's id and, optionally, which 3D polyline of its block (1 = the first);
        // the result is that polyline's first vertex in the block definition, inside the reference.
        public PromptNestedEntityResult GetNestedEntity(PromptNestedEntityOptions options)
        {
            // AllowNone is ignored: an empty answer cancels, where AutoCAD would return
            // PromptStatus.None.
            return Ask(options.Message, line =>
            {
                var words = line.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
                int which = 1;
                if (words.Length > 0 && long.TryParse(words[0].Trim('(', ')'), out var n) && (words.Length < 2 || int.TryParse(words[1], out which)))
                {
                    var picked = ModelSpace().FirstOrDefault(e => e.ObjectId.Value == n);
                    if (picked is Polyline3d pl)
                        return new PromptNestedEntityResult(PromptStatus.OK, pl.Vertices[0].ObjectId);
                    var definition = (picked as BlockReference)?.BlockTableRecord.Find() as BlockTableRecord;
                    var poly = definition?.Live.Select(id => id.Find()).OfType<Polyline3d>().Skip(which - 1).FirstOrDefault();
                    if (poly != null)
                        return new PromptNestedEntityResult(PromptStatus.OK, poly.Vertices[0].ObjectId, new[] { picked.ObjectId });
                }
                Console.WriteLine("Nothing found: answer a block reference's id and which of its 3D polylines (1, 2, ...).");
                return null;
            }, new PromptNestedEntityResult(PromptStatus.Cancel));
        }
    }
}
