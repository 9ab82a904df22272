using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.Repositiries
{
    /// <summary>
    /// Reads a library catalogue (a Families XML file, local or at a web address).
    /// </summary>
    public static class FamiliesRepositoryBySerializationAndParsing
    {
        /// <summary>
        /// Loads the document and reads its Families; throws when the file cannot be read or is
        /// not a catalogue. The family and tag lists are never null.
        /// </summary>
        public static Families ParseXMLByXDocumentAndLinque(string path)
        {
            var document = XDocument.Load(path);

            Families families;
            using (var reader = document.CreateReader())
            {
                families = (Families)new XmlSerializer(typeof(Families)).Deserialize(reader);
            }

            families.Family ??= new List<oFamily>();
            families.Tags ??= new List<oTag>();
            return families;
        }
    }
}
