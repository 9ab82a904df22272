using System.Collections.Generic;
using System.Xml.Serialization;

namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    /// <summary>
    ///     Tree View Configuration
    /// </summary>
    public class TreeConfigurationSettings
    {
        /// <summary>
        /// Serialized as repeated ConfigurationFields elements with no wrapper element. It stays
        /// null until assigned, so callers must check for null as well as empty.
        /// </summary>
        private List<TreeViewConfigurationData> treeConfigurationFields;

        /// <summary>
        ///     Configuration of tree view get and set of tree view configuration
        /// </summary>
        [XmlElement(ElementName = "ConfigurationFields")]
        public List<TreeViewConfigurationData> TreeConfigurationFields
        {
            get { return treeConfigurationFields; }
            set { treeConfigurationFields = value; }
        }
    }
}
