/*
 * Stores a SELNOZOItem on a drawing entity as JSON in extended data under the SELNOZOApplication
 * name, and reads it back. Writing goes through SetEntityXDataString, which first ensures the name
 * is registered in the entity's database and then attaches a buffer of the name plus one ASCII
 * string. Reading scans the entity's buffer for that name and either deserializes the string or
 * returns it raw.
 */
using Autodesk.AutoCAD.DatabaseServices;
using LandaTo.Core.Models;
using Newtonsoft.Json;

namespace LandaTo.Core.Extensions
{
    public static class XDataExtension
    {

        public static void SetEntityXData(this ObjectId entId, SELNOZOItem item)
        {
            SetEntityXDataString(entId, JsonConvert.SerializeObject(item));
        }

        /// <summary>
        /// The entity is opened through the working database rather than entId's own database, and
        /// is read by the Entity overload.
        /// </summary>
        public static SELNOZOItem GetEntityXData(this ObjectId entId)
        {
            SELNOZOItem item = new SELNOZOItem();

            using (Transaction trans = HostApplicationServices.WorkingDatabase.TransactionManager.StartOpenCloseTransaction())
            {
                item = ((Entity)trans.GetObject(entId, OpenMode.ForRead)).GetEntityXData();
                trans.Commit();
            }

            return item;
        }

        public static SELNOZOItem GetEntityXData(this Entity entity)
        {
            SELNOZOItem item = new SELNOZOItem();

            // With no data for the application a fresh default item is returned; if several ASCII
            // strings are present, the last one read wins.
            var dataBuffer = entity.GetXDataForApplication("SELNOZOApplication");
            if (dataBuffer != null)
            {
                var bufferValues = dataBuffer.GetEnumerator();

                while (bufferValues.MoveNext())
                {
                    var currentItem = bufferValues.Current;

                    if (currentItem.TypeCode == (int)DxfCode.ExtendedDataAsciiString)
                    {
                        item = JsonConvert.DeserializeObject<SELNOZOItem>(currentItem.Value.ToString());
                    }
                }
            }

            return item;
        }

        /// <summary>
        /// Registration runs first in its own committed transaction, because AutoCAD rejects
        /// extended data whose application name is not in the RegApp table.
        /// </summary>
        public static void SetEntityXDataString(this ObjectId entId, string value)
        {
            RegisterXDataApp(entId.Database);

            using (Transaction trans = entId.Database.TransactionManager.StartTransaction())
            {
                Entity entity = (Entity)trans.GetObject(entId, OpenMode.ForWrite);

                ResultBuffer newBuffer = new ResultBuffer(
                    new TypedValue((int)DxfCode.ExtendedDataRegAppName, "SELNOZOApplication"),
                    new TypedValue((int)DxfCode.ExtendedDataAsciiString, value));

                entity.XData = newBuffer;

                trans.Commit();
            }
        }

        /// <summary>
        /// Returns the JSON without parsing it, or an empty string when the entity has no data for
        /// the application.
        /// </summary>
        public static string ToXDataString(this Entity entity)
        {
            string item = string.Empty;

            var dataBuffer = entity.GetXDataForApplication("SELNOZOApplication");
            if (dataBuffer != null)
            {
                var bufferValues = dataBuffer.GetEnumerator();

                while (bufferValues.MoveNext())
                {
                    var currentItem = bufferValues.Current;

                    if (currentItem.TypeCode == (int)DxfCode.ExtendedDataAsciiString)
                    {
                        item = currentItem.Value.ToString();
                    }
                }
            }
            return item;
        }

        private static void RegisterXDataApp(Database db)
        {
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                RegAppTable regAppTable = (RegAppTable)trans.GetObject(db.RegAppTableId, OpenMode.ForRead);
                // The table is upgraded for write only when the name is missing, so repeated calls
                // add no duplicate record.
                if (!regAppTable.Has("SELNOZOApplication"))
                {
                    regAppTable.UpgradeOpen();
                    RegAppTableRecord regAppTableRecord = new RegAppTableRecord();
                    regAppTableRecord.Name = "SELNOZOApplication";
                    regAppTable.Add(regAppTableRecord);
                    trans.AddNewlyCreatedDBObject(regAppTableRecord, true);
                }

                trans.Commit();
            }
        }


    }
}
