using System.Collections.Generic;
using System.Xml.Serialization;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;

namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// One family of the library (a Family element of the library XML): its file, its
    /// describing values, its family parameters and its types.
    /// </summary>
    public class oFamily
    {
        // XmlSerializer writes the elements in this order, and the library readers of part 004
        // read RootFolder, FamilyName, DateModified, Path, PNGPath, DWFXPath and SystemFamily
        // forward only, in this order. Those start empty rather than null, so each family writes
        // each of them and a reader never runs on into the next family.
        public string RootFolder { get; set; } = "";
        public string FolderName { get; set; }
        public string ParentFolderName { get; set; }
        public string FamilyName { get; set; } = "";
        public string Category { get; set; }
        public long CategoryID { get; set; } = -1;
        public string DateCreated { get; set; }
        public string DateModified { get; set; } = "";
        public string Path { get; set; } = "";
        public string PNGPath { get; set; } = "";
        public string DWFXPath { get; set; } = "";
        [XmlElement(ElementName = "DWFXFile")]
        public List<string> DWFXFiles { get; set; }
        public bool SystemFamily { get; set; }
        /// <summary>
        /// The project file a system family was read from.
        /// </summary>
        public string FilePath { get; set; }
        public string HostType { get; set; }
        public string OmniclassTitle { get; set; }
        public string UnitType { get; set; }
        public string Version { get; set; }
        public string XMLVersion { get; set; }
        public long FileSizeBytes { get; set; }
        public bool ParametersOrderEnabled { get; set; }
        /// <summary>
        /// Whether the modification job rearranges this family's parameters.
        /// </summary>
        public bool ParametersOrdered { get; set; }
        public ParametersOrderedStatusEnum ParametersOrderedStatus { get; set; }

        [XmlElement(ElementName = "FamilyParameter", Type = typeof(ParameterData))]
        public List<ParameterData> FamilyParameters { get; set; } = new List<ParameterData>();

        [XmlElement(ElementName = "Type", Type = typeof(oType))]
        public List<oType> Types { get; set; } = new List<oType>();

        public FamilyAndTypeInfo FamilyStatus { get; set; }
        public SubcategoryCollection SubCategoriesForCreation { get; set; }
        public FamilyComparisionResult comparisionResult { get; set; }

        /// <summary>
        /// Recomputed from the library's tags after reading.
        /// </summary>
        [XmlIgnore]
        public bool IsTagged { get; set; }

        /// <summary>
        /// The names of the family's tags, one a line; recomputed like IsTagged.
        /// </summary>
        [XmlIgnore]
        public string FamilyTags { get; set; }

        /// <summary>
        /// New or Updated for a family added or changed lately.
        /// </summary>
        [XmlIgnore]
        public Models.LibraryStatus FamilyUpdateStatus { get; set; }

        /// <summary>
        /// Picks the types to show when the family was reached through a search on its types.
        /// </summary>
        [XmlIgnore]
        public ISearcher<oType> TypeSearcher { get; set; }

        [XmlIgnore]
        public string DisplayName => FamilyName;

        /// <summary>
        /// A copy of this object with the same values; lists and other objects are shared.
        /// </summary>
        public object CloneByObject()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// Subcategories a modification job creates in a family.
    /// </summary>
    public class SubcategoryCollection
    {
        [XmlElement(ElementName = "Subcategory")]
        public List<string> Subcategories { get; set; } = new List<string>();
    }
}
