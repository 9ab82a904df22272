/*
 * Reading and writing both find the element with Descendants, taking the first match in document
 * order. They use a serializer whose root is renamed to the element name. Reading catches every
 * exception and returns default, while writing catches none, so load, serialize and save errors
 * reach the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using EvriTra.Repository.Data.Xml.Interfaces;

namespace EvriTra.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// Reads and writes one element (the first one named elementName, at any depth) of a larger
    /// XML file, leaving the rest of the file as it is. A missing file or element reads as null;
    /// writing into a missing file is refused.
    /// </summary>
    public class XmlPartialReader<T> : IXmlReader<T>
    {
        private readonly string _filePath;
        private readonly string _elementName;

        public XmlPartialReader(string filePath, string elementName)
        {
            _filePath = filePath;
            _elementName = elementName;
        }

        public T DeserializeItem()
        {
            try
            {
                if (string.IsNullOrEmpty(_filePath) || !File.Exists(_filePath))
                {
                    return default(T);
                }

                var element = XDocument.Load(_filePath).Descendants(_elementName).FirstOrDefault();
                if (element == null)
                {
                    return default(T);
                }

                using (var reader = element.CreateReader())
                {
                    return (T)CreateSerializer().Deserialize(reader);
                }
            }
            catch
            {
                return default(T);
            }
        }

        public bool SerializeItem(T item)
        {
            // Only an existing file is updated, because without one there is no root to add the
            // element to.
            if (item == null || string.IsNullOrEmpty(_filePath) || !File.Exists(_filePath))
            {
                return false;
            }

            var document = XDocument.Load(_filePath);
            var newElement = new XDocument();
            using (var writer = newElement.CreateWriter())
            {
                var namespaces = new XmlSerializerNamespaces();
                // The empty prefix mapping stops XmlSerializer from writing xsi and xsd namespace
                // declarations onto the new element.
                namespaces.Add("", "");
                CreateSerializer().Serialize(writer, item, namespaces);
            }

            var existing = document.Descendants(_elementName).FirstOrDefault();
            if (existing != null)
            {
                existing.ReplaceWith(newElement.Root);
            }
            else
            {
                // When no element matches, the new one becomes the first child of the root
                // element.
                document.Root.AddFirst(newElement.Root);
            }

            // The whole document is written back over the file in place, with no temporary copy.
            document.Save(_filePath);
            return true;
        }

        private XmlSerializer CreateSerializer() =>
            new XmlSerializer(typeof(T), new XmlRootAttribute(_elementName));
    }
}
