/*
 * Converts objects to and from XML strings with XmlSerializer. A null object serializes to null,
 * and a null or empty string deserializes to default(T).
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace LandaTo.Core.Helpers
{
    public static class SerializationHelper
    {
        public static string Serialize<T>(T value)
        {
            if (value == null)
            {
                return null;
            }

            var serializer = new XmlSerializer(typeof(T));
            var settings = new XmlWriterSettings();
            settings.Encoding = new UnicodeEncoding(false, false);
            settings.Indent = false;
            settings.OmitXmlDeclaration = false;

            using (StringWriter textWriter = new StringWriter())
            {
                // The XmlWriter must be disposed before the StringWriter is read, since disposing
                // flushes the buffered output; calling ToString inside the inner block could
                // return incomplete XML.
                using (XmlWriter xmlWriter = XmlWriter.Create(textWriter, settings))
                {
                    serializer.Serialize(xmlWriter, value);
                }
                return textWriter.ToString();
            }
        }

        public static T Deserialize<T>(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                // default(T) is null for reference types and zero-valued for value types, so for
                // those types callers cannot tell empty input from a serialized default value.
                return default(T);
            }

            var serializer = new XmlSerializer(typeof(T));
            var settings = new XmlReaderSettings();
            using (var textReader = new StringReader(xml))
            {
                using (var xmlReader = XmlReader.Create(textReader, settings))
                {
                    return (T)serializer.Deserialize(xmlReader);
                }
            }
        }
    }
}
