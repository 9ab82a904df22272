/*
 * ReadXml prefers the bucket's XML, fetched by BucketId, and falls back to the local file at
 * OriginalXMLPath. The text is parsed as one named element, passed to DeserializeFunc through a
 * temporary file, or read whole by XmlSerializer. Writing applies SaveProcessingFunc, makes sure a
 * bucket id exists, merges the item into the current XML when ElementName is set, and then uploads
 * the result. BucketId is filled by SetProperties or by CreateBucket, and both reading and writing
 * depend on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using EvriTra.Repository.Data.Xml.Interfaces;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Models;

namespace EvriTra.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// Reads and writes an item as the XML of a cloud library (bucket) through the cloud client:
    /// the whole XML, or only the element named ElementName. Writing into a library that has no id
    /// yet creates the bucket first (from the name, description, company, notes, workspace and
    /// visibility set here) and reports its id through OnIdChanged. The files of the library are
    /// gathered with AddFilePath.
    /// </summary>
    public class XmlCloudReader<T> : IXmlReader<T> where T : class
    {
        /// <summary>
        /// Paths are kept in insertion order with no duplicates. The comparison is case-sensitive,
        /// so two paths that differ only in case are both kept.
        /// </summary>
        private readonly List<string> _filePaths = new List<string>();

        public string Url { get; set; }
        public string BucketName { get; set; }
        public bool PublicBucket { get; set; }
        public string BucketId { get; set; }
        public string OriginalXMLPath { get; set; }
        public string Image { get; set; }
        public string Description { get; set; }
        public string CompanyName { get; set; }
        public string Notes { get; set; }
        public string Workspace { get; set; }

        /// <summary>The element read and written; empty for the whole XML.</summary>
        public string ElementName { get; set; }

        /// <summary>
        /// LoadProcessingFunc runs only after a read succeeds, while SaveProcessingFunc runs on
        /// every write before any bucket is created. Either function may return a different object
        /// from the one it is given.
        /// </summary>
        public Func<T, T> LoadProcessingFunc { get; set; }
        public Func<T, T> SaveProcessingFunc { get; set; }

        /// <summary>Reads the item from the path of an XML file; when not set, XmlSerializer reads it.</summary>
        public Func<string, T> DeserializeFunc { get; set; }

        public ApiClient Api { get; set; }

        public Action<string> OnIdChanged { get; set; }

        public IReadOnlyList<string> FilePaths => _filePaths;

        /// <summary>
        /// Takes the library id from the properties ("ID") when one is given.
        /// </summary>
        public void SetProperties(Dictionary<string, object> properties)
        {
            // For example, {"ID": 42} sets BucketId to "42". An ID that is missing, null or has
            // empty text leaves the current id unchanged.
            if (properties != null && properties.TryGetValue("ID", out var id) && !string.IsNullOrEmpty(id?.ToString()))
            {
                BucketId = id.ToString();
            }
        }

        public void SetOriginalXMLPath(string path)
        {
            OriginalXMLPath = path;
        }

        public void AddFilePath(string path)
        {
            if (!string.IsNullOrEmpty(path) && !_filePaths.Contains(path))
            {
                _filePaths.Add(path);
            }
        }

        /// <summary>
        /// Every failure ends in the catch and reads as null, the same as having no XML at all.
        /// This covers network errors, malformed XML and exceptions thrown by LoadProcessingFunc.
        /// </summary>
        public T DeserializeItem()
        {
            try
            {
                var xml = ReadXml();
                if (string.IsNullOrEmpty(xml))
                {
                    return null;
                }

                T item;
                if (!string.IsNullOrEmpty(ElementName))
                {
                    // Descendants searches at any depth in document order and takes the first
                    // match. A plain string name matches only elements that are in no namespace.
                    var element = XDocument.Parse(xml).Descendants(ElementName).FirstOrDefault();
                    if (element == null)
                    {
                        return null;
                    }
                    using (var reader = element.CreateReader())
                    {
                        item = (T)new XmlSerializer(typeof(T), new XmlRootAttribute(ElementName)).Deserialize(reader);
                    }
                }
                else if (DeserializeFunc != null)
                {
                    // DeserializeFunc needs a file path, so the XML is written to a temporary file
                    // with a unique name. The finally block deletes that file even when the
                    // function throws.
                    var temporaryPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
                    try
                    {
                        File.WriteAllText(temporaryPath, xml);
                        item = DeserializeFunc(temporaryPath);
                    }
                    finally
                    {
                        File.Delete(temporaryPath);
                    }
                }
                else
                {
                    using (var reader = new StringReader(xml))
                    {
                        item = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                    }
                }

                return LoadProcessingFunc != null ? LoadProcessingFunc(item) : item;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike DeserializeItem, this method catches nothing. Parse, create and upload errors
        /// reach the caller as exceptions, while a refused creation or upload returns false.
        /// </summary>
        public bool SerializeItem(T item)
        {
            if (item == null || Api == null)
            {
                return false;
            }

            if (SaveProcessingFunc != null)
            {
                item = SaveProcessingFunc(item);
            }

            // When there is no id yet, a bucket is created first. If that fails, nothing is
            // uploaded and BucketId stays empty.
            if (string.IsNullOrEmpty(BucketId) && !CreateBucket())
            {
                return false;
            }

            string xml;
            if (!string.IsNullOrEmpty(ElementName))
            {
                // The item is merged into the current XML, read again from the bucket or the local
                // file, so the other elements survive the upload.
                var document = XDocument.Parse(ReadXml());
                var element = ToElement(item, new XmlRootAttribute(ElementName));
                var existing = document.Descendants(ElementName).FirstOrDefault();
                if (existing != null)
                {
                    existing.ReplaceWith(element);
                }
                else
                {
                    document.Root.AddFirst(element);
                }
                xml = document.ToString();
            }
            else
            {
                xml = ToElement(item, null).ToString();
            }

            // XDocument and XElement ToString omit the XML declaration, so the uploaded UTF-8
            // bytes carry none.
            var response = Api.Buckets().Upload(BucketId, new StreamContent(new MemoryStream(Encoding.UTF8.GetBytes(xml))));
            return response != null && response.success;
        }

        /// <summary>
        /// A bucket reply with empty text counts as no reply, and the local file is tried instead.
        /// A null result means neither source had anything.
        /// </summary>
        private string ReadXml()
        {
            if (!string.IsNullOrEmpty(BucketId) && Api != null)
            {
                var xml = Api.Buckets().GetXmlAsString(BucketId);
                if (!string.IsNullOrEmpty(xml))
                {
                    return xml;
                }
            }

            return !string.IsNullOrEmpty(OriginalXMLPath) && File.Exists(OriginalXMLPath) ? File.ReadAllText(OriginalXMLPath) : null;
        }

        private bool CreateBucket()
        {
            var response = Api.Buckets().Create(new Bucket
            {
                name = BucketName,
                description = Description,
                company = CompanyName,
                notes = Notes,
                workspace = Workspace,
                image = Image,
                isPublic = PublicBucket,
            });
            // A reply without success or without an id leaves BucketId unchanged, so the next
            // write tries to create the bucket again.
            if (response == null || !response.success || string.IsNullOrEmpty(response.data?._id))
            {
                return false;
            }

            BucketId = response.data._id;
            OnIdChanged?.Invoke(BucketId);
            return true;
        }

        private static XElement ToElement(T item, XmlRootAttribute root)
        {
            var document = new XDocument();
            using (var writer = document.CreateWriter())
            {
                var namespaces = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding
                // its xsi and xsd namespace declarations to the root.
                namespaces.Add("", "");
                (root == null ? new XmlSerializer(typeof(T)) : new XmlSerializer(typeof(T), root)).Serialize(writer, item, namespaces);
            }
            return document.Root;
        }
    }
}
