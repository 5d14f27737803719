/*
 * Stores and loads objects as indented JSON files, one per name, in a LandaTo data folder under
 * the user's local application data. ReadObject and WriteObject turn any exception into a failed
 * OperationResult instead of throwing, and ReadObject reports a missing file as a logic error.
 * GetLastUpdateDate reads only the file's write time, not its contents.
 */
using LandaTo.Core.Extensions;
using Newtonsoft.Json;
using System;
using System.IO;

namespace LandaTo.Core.Helpers
{
    public static class FileHelper
    {
        public static string GetFilePath(string name)
        {
            // The folder part is joined with a literal backslash, so the name "products" maps to
            // ...\LandaTo\data\products.json.
            var dataFolder = Path.Combine($"{Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)}\\LandaTo\\", "data");
            return Path.Combine(dataFolder, name + ".json");
        }

        public static OperationResult ReadObject<T>(string name)
        {
            try
            {
                var path = GetFilePath(name);
                if (!File.Exists(path))
                    return OperationResult.LogicError("File not found: " + path);

                return OperationResult.Success(JsonConvert.DeserializeObject<T>(File.ReadAllText(path)));
            }
            catch (Exception ex)
            {
                return ex.ToOperationResult();
            }
        }

        public static OperationResult WriteObject(string name, object obj)
        {
            try
            {
                var path = GetFilePath(name);
                // The data folder may not exist before the first write; CreateDirectory makes it
                // and does nothing if it already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(obj, Formatting.Indented));
                return OperationResult.Success();
            }
            catch (Exception ex)
            {
                return ex.ToOperationResult();
            }
        }

        public static DateTime GetLastUpdateDate(string name)
        {
            var path = GetFilePath(name);
            // A missing file yields DateTime.MinValue, so it compares as older than any real write
            // time.
            return File.Exists(path) ? File.GetLastWriteTime(path) : DateTime.MinValue;
        }
    }
}
