using System.Collections.Generic;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Revit.Extentions.Common.Controls.DataSerializations
{
    /// <summary>
    /// The fields the tree is grouped by, in order, and the groups checked in the grouping dialog,
    /// as saved in the grouping file.
    /// </summary>
    public class ElementFilterSelected
    {
        public List<string> Fields = new List<string>();

        public List<string> Groups = new List<string>();

        public string ConfigurationName;

        /// <summary>
        /// Writes the configuration name into the grouping file, keeping its fields and groups.
        /// </summary>
        public static void SetConfigurationName(string file, string name)
        {
            ElementFilterSelected filterSelected = ApplicationData.DeserializeXml(typeof(ElementFilterSelected), file) as ElementFilterSelected
                                                   ?? new ElementFilterSelected();
            filterSelected.ConfigurationName = name;
            ApplicationData.SerializeXml(filterSelected, file);
        }
    }
}
