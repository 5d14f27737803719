// Stand-in for AutoCAD's .NET API (Autodesk.AutoCAD.DatabaseServices), written from the plug-in's calls: an in-memory drawing database.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.DatabaseServices
{
    /// <summary>
    /// Keeps the drawing as a handle-keyed table of live .NET objects; transactions hand back those
    /// same objects, and an abort undoes only creations.
    /// </summary>
    public enum OpenMode
    {
        ForRead = 0,
        ForWrite = 1
    }

    public enum DxfCode
    {
        Start = 0,
        Text = 1,
        BlockName = 2,
        ExtendedDataAsciiString = 1000,
        ExtendedDataRegAppName = 1001
    }

    public struct ObjectId
    {
        internal ObjectId(Database database, long handle)
        {
            Database = database;
            Value = handle;
        }

        public static ObjectId Null => default(ObjectId);

        public Database Database { get; }

        // The number that the host's LIST prints and its prompts read.
        internal long Value { get; }

        internal DBObject Find() => Database?.Find(Value);

        public RXClass ObjectClass => new RXClass((Find() ?? throw new InvalidOperationException("eNullObjectId")).RxName);

        public static bool operator ==(ObjectId a, ObjectId b) => a.Database == b.Database && a.Value == b.Value;

        public static bool operator !=(ObjectId a, ObjectId b) => !(a == b);

        public override bool Equals(object obj) => obj is ObjectId id && id == this;

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => "(" + Value + ")";
    }

    public sealed class Database : IDisposable
    {
        private readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        private long next = 1;

        /// <summary>
        /// Builds only model space, layer 0, the ACAD application, the named-objects dictionary and
        /// a Standard text style held outside any table; AutoCAD's default drawing also has paper
        /// space layouts and linetype, dimension style and other tables. noDocument is ignored.
        /// </summary>
        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            TransactionManager = new TransactionManager(this);
            if (!buildDefaultDrawing)
                return;
            BlockTableId = Add(new BlockTable(), null);
            var blocks = (BlockTable)BlockTableId.Find();
            CurrentSpaceId = blocks.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
            LayerTableId = Add(new LayerTable(), null);
            Clayer = ((LayerTable)LayerTableId.Find()).Add(new LayerTableRecord { Name = "0" });
            RegAppTableId = Add(new RegAppTable(), null);
            ((RegAppTable)RegAppTableId.Find()).Add(new RegAppTableRecord { Name = "ACAD" });
            NamedObjectsDictionaryId = Add(new DBDictionary(), null);
            Textstyle = Add(new TextStyleRecord { Name = "Standard" }, null);
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId BlockTableId { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId RegAppTableId { get; }
        public ObjectId NamedObjectsDictionaryId { get; }
        /// <summary>
        /// Always model space, and TileMode is fixed at true, so paper space never becomes current
        /// as it can in AutoCAD.
        /// </summary>
        public ObjectId CurrentSpaceId { get; }
        public ObjectId Textstyle { get; }
        public ObjectId Clayer { get; set; }
        public bool TileMode => true;
        public ObjectId PaperSpaceVportId => ObjectId.Null;
        public Point3d Ucsorg { get; internal set; }
        public Vector3d Ucsxdir { get; internal set; } = Vector3d.XAxis;
        public Vector3d Ucsydir { get; internal set; } = Vector3d.YAxis;
        public Point3d Pucsorg => Point3d.Origin;
        public Vector3d Pucsxdir => Vector3d.XAxis;
        public Vector3d Pucsydir => Vector3d.YAxis;

        internal string CurrentLayerName => (Clayer.Find() as LayerTableRecord)?.Name ?? "0";

        internal DBObject Find(long handle) => objects.TryGetValue(handle, out var o) ? o : null;

        // Makes obj database-resident; a transaction that is not committed drops it again.
        internal ObjectId Add(DBObject obj, DBObject owner)
        {
            if (obj.Database != null)
                throw new InvalidOperationException("eAlreadyInDb");
            obj.Database = this;
            obj.ObjectId = new ObjectId(this, next++);
            obj.OwnerId = owner?.ObjectId ?? ObjectId.Null;
            objects.Add(obj.ObjectId.Value, obj);
            TransactionManager.Top?.Created.Add(obj);
            obj.OnAdded();
            return obj.ObjectId;
        }

        internal void Drop(DBObject obj)
        {
            objects.Remove(obj.ObjectId.Value);
            obj.OwnerId.Find()?.Unlink(obj.ObjectId);
            obj.Database = null;
            obj.ObjectId = ObjectId.Null;
        }

        /// <summary>
        /// Leaves ids unchanged, so every id passed in stays as if purgeable; AutoCAD removes the
        /// ids that are still referenced from the collection.
        /// </summary>
        public void Purge(ObjectIdCollection ids)
        {
        }

        public void DxfIn(string fileName, string logFilename)
        {
            throw new NotSupportedException("The AutoCAD stand-in does not read DXF files: " + fileName);
        }

        public ObjectId Insert(string blockName, Database dataBase, bool preserveSourceDatabase)
        {
            throw new NotSupportedException("The AutoCAD stand-in does not insert other databases.");
        }

        public void Dispose()
        {
        }
    }

    public class TransactionManager
    {
        private readonly List<Transaction> open = new List<Transaction>();

        internal TransactionManager(Database database)
        {
            Database = database;
        }

        internal Database Database { get; }

        internal Transaction Top => open.Count > 0 ? open[open.Count - 1] : null;

        public Transaction StartTransaction()
        {
            var t = new Transaction(this);
            open.Add(t);
            return t;
        }

        public Transaction StartOpenCloseTransaction() => StartTransaction();

        /// <summary>
        /// Rolls back only objects created inside t, including those from committed nested
        /// transactions, whose lists pass to their parent; erasures, xdata and property changes
        /// made under an aborted transaction stay, whereas AutoCAD undoes them all. Ending an
        /// already ended transaction does nothing.
        /// </summary>
        internal void End(Transaction t, bool commit)
        {
            int i = open.IndexOf(t);
            if (i < 0)
                return;
            open.RemoveAt(i);
            if (commit && i > 0)
                open[i - 1].Created.AddRange(t.Created);
            else if (!commit)
                for (int k = t.Created.Count - 1; k >= 0; k--)
                    if (t.Created[k].Database == Database)
                        Database.Drop(t.Created[k]);
        }
    }

    public class Transaction : IDisposable
    {
        private readonly TransactionManager manager;
        internal readonly List<DBObject> Created = new List<DBObject>();

        internal Transaction(TransactionManager manager)
        {
            this.manager = manager;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode) => GetObject(id, mode, false);

        /// <summary>
        /// The open mode is not checked, so writing to an object opened ForRead works here, where
        /// AutoCAD throws eNotOpenForWrite.
        /// </summary>
        public DBObject GetObject(ObjectId id, OpenMode mode, bool openErased)
        {
            var obj = id.Find();
            if (obj == null)
                throw new InvalidOperationException(id.Database == null ? "eNullObjectId" : "eUnknownHandle");
            if (obj.IsErased && !openErased)
                throw new InvalidOperationException("eWasErased");
            return obj;
        }

        /// <summary>
        /// Does nothing: Database.Add already enlists every new object with the top transaction,
        /// and add false is ignored.
        /// </summary>
        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
        }

        public void Commit() => manager.End(this, true);

        public void Abort() => manager.End(this, false);

        public void Dispose() => manager.End(this, false);
    }

    public abstract class DBObject : IDisposable
    {
        internal Dictionary<string, List<TypedValue>> xdata = new Dictionary<string, List<TypedValue>>(StringComparer.OrdinalIgnoreCase);

        public ObjectId ObjectId { get; internal set; }
        public ObjectId Id => ObjectId;
        public ObjectId OwnerId { get; internal set; }
        public Database Database { get; internal set; }
        public ObjectId ExtensionDictionary { get; private set; }
        internal bool IsErased { get; private set; }

        public event EventHandler Modified;

        internal virtual string RxName => "AcDb" + GetType().Name;

        internal virtual void OnAdded()
        {
        }

        internal virtual void Unlink(ObjectId child)
        {
            if (ExtensionDictionary == child)
                ExtensionDictionary = ObjectId.Null;
        }

        internal void OnModified() => Modified?.Invoke(this, EventArgs.Empty);

        public void UpgradeOpen()
        {
        }

        public void CreateExtensionDictionary()
        {
            if (Database == null)
                throw new InvalidOperationException("eNoDatabase");
            if (ExtensionDictionary == ObjectId.Null)
                ExtensionDictionary = Database.Add(new DBDictionary(), this);
        }

        public void Erase() => Erase(true);

        public void Erase(bool erasing)
        {
            IsErased = erasing;
            OnModified();
        }

        public ResultBuffer XData
        {
            get
            {
                var all = xdata.SelectMany(p => new[] { new TypedValue((int)DxfCode.ExtendedDataRegAppName, p.Key) }.Concat(p.Value)).ToArray();
                return all.Length == 0 ? null : new ResultBuffer(all);
            }
            // Applications named in the buffer get their values replaced and others keep theirs,
            // but no registered application is required, whereas AutoCAD throws eRegAppIdNotFound;
            // an application given no values keeps an empty entry, where AutoCAD removes its
            // xdata.
            set
            {
                List<TypedValue> current = null;
                foreach (var v in value?.Values ?? new List<TypedValue>())
                {
                    if (v.TypeCode == (int)DxfCode.ExtendedDataRegAppName)
                        xdata[(string)v.Value] = current = new List<TypedValue>();
                    else
                        current?.Add(v);
                }
            }
        }

        public ResultBuffer GetXDataForApplication(string applicationName)
        {
            if (!xdata.TryGetValue(applicationName, out var values))
                return null;
            return new ResultBuffer(new[] { new TypedValue((int)DxfCode.ExtendedDataRegAppName, applicationName) }.Concat(values).ToArray());
        }

        // A copy that belongs to no database, as AutoCAD's Clone gives.
        public virtual object Clone()
        {
            var c = (DBObject)MemberwiseClone();
            c.Database = null;
            c.ObjectId = c.OwnerId = c.ExtensionDictionary = ObjectId.Null;
            c.IsErased = false;
            c.Modified = null;
            c.xdata = xdata.ToDictionary(p => p.Key, p => p.Value.ToList(), StringComparer.OrdinalIgnoreCase);
            c.CopyDeep();
            return c;
        }

        internal virtual void CopyDeep()
        {
        }

        public void Dispose()
        {
        }
    }

    public class DBObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<DBObject> items = new List<DBObject>();

        public int Count => items.Count;

        public DBObject this[int index] => items[index];

        public int Add(DBObject value)
        {
            items.Add(value);
            return items.Count - 1;
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public void Dispose()
        {
        }
    }

    public class ObjectIdCollection : IEnumerable
    {
        private readonly List<ObjectId> ids = new List<ObjectId>();

        public ObjectIdCollection()
        {
        }

        public ObjectIdCollection(ObjectId[] ids)
        {
            this.ids.AddRange(ids);
        }

        public int Count => ids.Count;

        public ObjectId this[int index] => ids[index];

        public int Add(ObjectId id)
        {
            ids.Add(id);
            return ids.Count - 1;
        }

        public IEnumerator GetEnumerator() => ids.GetEnumerator();
    }

    public struct TypedValue
    {
        public TypedValue(int typeCode, object value)
        {
            TypeCode = (short)typeCode;
            Value = value;
        }

        public short TypeCode { get; }
        public object Value { get; }
    }

    public sealed class ResultBuffer
    {
        internal readonly List<TypedValue> Values;

        public ResultBuffer(params TypedValue[] values)
        {
            Values = values.ToList();
        }

        public ResultBufferEnumerator GetEnumerator() => new ResultBufferEnumerator(Values);
    }

    public class ResultBufferEnumerator : IEnumerator
    {
        private readonly List<TypedValue> values;
        private int index = -1;

        internal ResultBufferEnumerator(List<TypedValue> values)
        {
            this.values = values;
        }

        public TypedValue Current => values[index];

        object IEnumerator.Current => Current;

        public bool MoveNext() => ++index < values.Count;

        public void Reset() => index = -1;
    }

    public class Xrecord : DBObject
    {
        public ResultBuffer Data { get; set; }
    }

    public class DBDictionary : DBObject
    {
        internal readonly Dictionary<string, ObjectId> Entries = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public ObjectId GetAt(string entryName)
        {
            if (Entries.TryGetValue(entryName, out var id) && !id.Find().IsErased)
                return id;
            throw new InvalidOperationException("eKeyNotFound: " + entryName);
        }

        public ObjectId SetAt(string searchKey, DBObject newValue)
        {
            if (Database == null)
                throw new InvalidOperationException("eNoDatabase");
            if (Entries.TryGetValue(searchKey, out var old))
                old.Find()?.Erase();
            return Entries[searchKey] = Database.Add(newValue, this);
        }

        internal override void Unlink(ObjectId child)
        {
            base.Unlink(child);
            foreach (var key in Entries.Where(p => p.Value == child).Select(p => p.Key).ToList())
                Entries.Remove(key);
        }
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    internal class TextStyleRecord : SymbolTableRecord
    {
    }

    public abstract class SymbolTable : DBObject
    {
        private readonly Dictionary<string, ObjectId> records = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public bool Has(string key) => records.TryGetValue(key ?? "", out var id) && !id.Find().IsErased;

        public ObjectId this[string key] => Has(key) ? records[key ?? ""] : throw new InvalidOperationException("eKeyNotFound: " + key);

        public ObjectId Add(SymbolTableRecord value)
        {
            if (Database == null)
                throw new InvalidOperationException("eNoDatabase");
            if (Has(value.Name))
                throw new InvalidOperationException("eDuplicateRecordName: " + value.Name);
            return records[value.Name ?? ""] = Database.Add(value, this);
        }

        internal IEnumerable<ObjectId> Ids => records.Values;

        internal override void Unlink(ObjectId child)
        {
            base.Unlink(child);
            foreach (var key in records.Where(p => p.Value == child).Select(p => p.Key).ToList())
                records.Remove(key);
        }
    }

    public class BlockTable : SymbolTable
    {
    }

    public class LayerTable : SymbolTable
    {
    }

    public class RegAppTable : SymbolTable
    {
    }

    public class LayerTableRecord : SymbolTableRecord
    {
        public Colors.Color Color { get; set; }
    }

    public class RegAppTableRecord : SymbolTableRecord
    {
    }

    public class BlockTableRecord : SymbolTableRecord, IEnumerable
    {
        public const string ModelSpace = "*Model_Space";

        internal List<ObjectId> Entities = new List<ObjectId>();

        public ObjectId AppendEntity(Entity entity)
        {
            if (Database == null)
                throw new InvalidOperationException("eNoDatabase");
            var id = Database.Add(entity, this);
            Entities.Add(id);
            return id;
        }

        internal IEnumerable<ObjectId> Live => Entities.Where(id => id.Find()?.IsErased == false);

        public bool HasAttributeDefinitions => Live.Any(id => id.Find() is AttributeDefinition);

        public IEnumerator GetEnumerator() => Live.ToList().GetEnumerator();

        internal override void Unlink(ObjectId child)
        {
            base.Unlink(child);
            Entities.Remove(child);
        }

        internal override void CopyDeep() => Entities = new List<ObjectId>();
    }

    public static class HostApplicationServices
    {
        /// <summary>
        /// Read-only and always the active document's database; AutoCAD lets WorkingDatabase be set
        /// to another database.
        /// </summary>
        public static Database WorkingDatabase => ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;

        // The active document's database, without creating a document.
        internal static Database Active => ApplicationServices.DocumentCollection.Current?.MdiActiveDocument.Database;
    }

    public static class SymbolUtilityServices
    {
        public static ObjectId GetBlockModelSpaceId(Database db) => ((BlockTable)db.BlockTableId.Find())[BlockTableRecord.ModelSpace];
    }
}
