using System;
using System.IO;
using System.Xml.Serialization;

namespace EvriTra.Utilities
{
    /// <summary>
    /// XML serialization of objects held in strings or copied in memory.
    /// </summary>
    public static class SerializationUtils
    {
        public static class Serializer
        {
            /// <summary>
            /// Reads an object of the type from XML text (or, with isXmlText false, from a file);
            /// null when it cannot be read.
            /// </summary>
            public static object DeserializeXml(string xml, Type type, bool isXmlText)
            {
                try
                {
                    using (TextReader reader = isXmlText ? (TextReader)new StringReader(xml) : new StreamReader(xml))
                    {
                        return new XmlSerializer(type).Deserialize(reader);
                    }
                }
                catch
                {
                    return null;
                }
            }

            /// <summary>
            /// The object written as XML text.
            /// </summary>
            public static string SerializeXml(object item)
            {
                using (StringWriter writer = new StringWriter())
                {
                    new XmlSerializer(item.GetType()).Serialize(writer, item);
                    return writer.ToString();
                }
            }

            /// <summary>
            /// A deep copy made by writing the object as XML and reading it back.
            /// </summary>
            public static T CloneObjectByXmlSerialization<T>(T item)
            {
                if (item == null)
                {
                    return default(T);
                }

                var serializer = new XmlSerializer(typeof(T));
                using (var stream = new MemoryStream())
                {
                    serializer.Serialize(stream, item);
                    stream.Position = 0;
                    return (T)serializer.Deserialize(stream);
                }
            }

            /// <summary>
            /// Writes the object as XML to the named file in the application data folder of the
            /// product and sub-product, creating the folder.
            /// </summary>
            public static void SerilizeIntoToolAppFolder(object item, string fileName, string product, string subProduct)
            {
                AppDomainUtils.ApplicationData.SerializeXmlWithPath(item,
                    Path.Combine(AppDomainUtils.ApplicationData.GetFolderPath(product, subProduct), fileName));
            }
        }
    }
}
