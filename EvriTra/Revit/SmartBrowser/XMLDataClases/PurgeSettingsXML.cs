/*
 * Holds the boolean purge options as public get/set properties that XmlSerializer can read and
 * write: which item kinds to purge, whether to delete unused items and whether to purge inside
 * nested families.
 */
using System.Xml.Serialization;

namespace EvriTra.Revit.SmartBrowser.XMLDataClases
{
    public class PurgeSettingsXML
    {
        public bool AnnotationSymbols { get; set; }
        public bool NestedFamilies { get; set; }
        public bool FillPatterns { get; set; }
        public bool LinePatterns { get; set; }
        public bool Materials { get; set; }
        public bool SubCategories { get; set; }
        public bool DeleteUnusedItems { get; set; }
        public bool PurgeInsideNestedFamilies { get; set; }
    }
}
