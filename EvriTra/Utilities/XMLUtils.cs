using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using EvriTra.Utilities.WebUtils;

namespace EvriTra.Utilities
{
    /// <summary>
    /// Reading and updating values in library XML. An element path (xPath) is the list of element
    /// names below the root, e.g. { "Family" }; item is the name of the child element whose value
    /// is read or set in every element on that path.
    /// </summary>
    public static class XMLUtils
    {
        private static IEnumerable<XElement> Items(List<string> xPath, string item, XDocument document)
        {
            IEnumerable<XElement> elements = new[] { document.Root };
            foreach (var name in xPath)
            {
                elements = elements.Elements(name);
            }
            return elements.Elements(item);
        }

        public static class XMLReader
        {
            /// <summary>
            /// Moves the reader forward to the next element of that name and gives its text, or null
            /// when there is none.
            /// </summary>
            public static string ReadToFollowingAndGetValue(XmlReader reader, string elementName)
            {
                return reader.ReadToFollowing(elementName) ? reader.ReadElementContentAsString() : null;
            }

            /// <summary>
            /// The value of the first such item, or null.
            /// </summary>
            public static string GetValue(List<string> xPath, string item, XDocument document)
            {
                return Items(xPath, item, document).FirstOrDefault()?.Value;
            }

            /// <summary>
            /// Downloads the file each item's address names into the folder, under its last part.
            /// </summary>
            public static void DownloadFiles(List<string> xPath, string item, string targetFolder, XDocument document)
            {
                foreach (var element in Items(xPath, item, document).ToList())
                {
                    if (URLUtils.IsValidURL(element.Value))
                    {
                        URLUtils.DownloadFile(element.Value, Path.Combine(targetFolder, URLUtils.LastPart(element.Value)));
                    }
                }
            }
        }

        public static class XMLUpdater
        {
            public static void SetValue(List<string> xPath, string item, string value, ref XDocument document)
            {
                foreach (var element in Items(xPath, item, document).ToList())
                {
                    element.Value = value ?? string.Empty;
                }
            }

            /// <summary>
            /// Replaces oldText by newText in every such item's value.
            /// </summary>
            public static void Replace(List<string> xPath, string item, string oldText, string newText, ref XDocument document)
            {
                if (string.IsNullOrEmpty(oldText))
                {
                    return;
                }

                foreach (var element in Items(xPath, item, document).ToList())
                {
                    element.Value = element.Value.Replace(oldText, newText ?? string.Empty);
                }
            }
        }
    }
}
