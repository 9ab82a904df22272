/*
 * Holds the family library as read or written by XmlSerializer: one XmlInformation element plus
 * repeated Family and FamilyTags elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    public class Families
    {
        #region XmlElement

        [XmlElement(ElementName = "XmlInformation", Type = typeof(XmlInformation))]
        public XmlInformation XmlInformation { get; set; }

        /// <summary>
        /// With XmlElement on a list, each oFamily is a direct Family child and there is no
        /// wrapping element.
        /// </summary>
        [XmlElement(ElementName = "Family", Type = typeof(oFamily))]
        public List<oFamily> Family { get; set; }

        [XmlElement(ElementName = "FamilyTags", Type = typeof(oTag))]
        public List<oTag> Tags { get; set; }
        #endregion
    }
}
