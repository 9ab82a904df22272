using System.Collections.Generic;
using System.Xml.Serialization;

namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// A tag of the library and the families that carry it (a FamilyTags element).
    /// </summary>
    public class oTag
    {
        public string Name { get; set; }

        [XmlElement(ElementName = "FamilyName", Type = typeof(oTagFamily))]
        public List<oTagFamily> FamilyNames { get; set; } = new List<oTagFamily>();
    }

    public class oTagFamily
    {
        [XmlText]
        public string FamilyName { get; set; }
    }
}
