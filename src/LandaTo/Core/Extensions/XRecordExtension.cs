/*
 * Keeps a JSON copy of an object in an Xrecord stored under the SELNOZOApplication key of an
 * entity's extension dictionary, and reads it back as a requested type. Both methods work in the
 * working database and report failure through their return value rather than by throwing.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Newtonsoft.Json;

namespace LandaTo.Core.Extensions
{
    public static class XRecordExtension
    {

        /// <summary>
        /// Returns the first Text entry deserialized as T. It returns default(T) when the id is not
        /// an entity, there is no extension dictionary or key, no Text entry exists, or any step
        /// throws.
        /// </summary>
        public static T GetXRecord<T>(this ObjectId entId)
        {
            Database db = HostApplicationServices.WorkingDatabase;

            try
            {
                using (Transaction docTrans = db.TransactionManager.StartTransaction())
                {
                    Entity ent = docTrans.GetObject(entId, OpenMode.ForRead, false) as Entity;
                    if (ent != null)
                    {
                        try
                        {
                            DBDictionary dictionary = (DBDictionary)docTrans.GetObject(ent.ExtensionDictionary, OpenMode.ForRead, false);
                            Xrecord xRecord = (Xrecord)docTrans.GetObject(dictionary.GetAt("SELNOZOApplication"), OpenMode.ForRead, false);

                            ResultBufferEnumerator bufferValues = xRecord.Data.GetEnumerator();
                            while (bufferValues.MoveNext())
                            {
                                TypedValue currentItem = bufferValues.Current;

                                if (currentItem.TypeCode == (int)DxfCode.Text)
                                {
                                    return JsonConvert.DeserializeObject<T>(currentItem.Value.ToString());
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }

            return default(T);
        }

        public static bool AddXRecord(this ObjectId entId, object item)
        {
            try
            {
                using (Transaction docTrans = HostApplicationServices.WorkingDatabase.TransactionManager.StartTransaction())
                {
                    Entity ent = docTrans.GetObject(entId, OpenMode.ForRead) as Entity;
                    if (ent != null)
                    {
                        ent.UpgradeOpen();
                        // The dictionary is created before being opened for write; SetAt files the
                        // record under the same key that GetXRecord reads.
                        ent.CreateExtensionDictionary();
                        DBDictionary dictionary = (DBDictionary)docTrans.GetObject(ent.ExtensionDictionary, OpenMode.ForWrite);
                        using (Xrecord xRec = new Xrecord())
                        {
                            xRec.Data = new ResultBuffer(new TypedValue((int)DxfCode.Text, JsonConvert.SerializeObject(item)));
                            dictionary.SetAt("SELNOZOApplication", xRec);
                            docTrans.AddNewlyCreatedDBObject(xRec, true);
                        }
                    }
                    docTrans.Commit();
                }

            }
            catch
            {
                // Any exception yields false; an id that is not an entity still commits and
                // returns true.
                return false;
            }
            return true;
        }
    }
}
