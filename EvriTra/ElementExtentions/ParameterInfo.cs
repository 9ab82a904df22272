using Autodesk.Revit.DB;

namespace EvriTra.ElementExtentions
{
    /// <summary>
    /// A family parameter by name and storage type; a virtual one stands for a choice, not a real parameter.
    /// </summary>
    public class ParameterInfo
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor; the XmlIgnore attributes below
        /// show the class is serialized that way.
        /// </summary>
        public ParameterInfo()
        {
        }

        public ParameterInfo(string name, StorageType storageType)
        {
            Name = name;
            StorageType = storageType;
        }

        public string Name { get; set; }
        public StorageType StorageType { get; set; }
        public string Uid { get; set; }
        public bool Virtual { get; set; }
        public bool IsReadOnly { get; set; }
        public string Group { get; set; }
        public string SharedGUID { get; set; }
        public string Formula { get; set; }
        public string Value { get; set; }
        public string mlCode { get; set; }
        /// <summary>
        /// ForgeTypeId is not written to XML; the string TypeId properties below carry it instead.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ForgeTypeId ParameterType { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public ForgeTypeId ParameterGroup { get; set; }
        /// <summary>
        /// Round-trips through XML: a null TypeId reads back as a null ForgeTypeId, and any other
        /// string becomes a new ForgeTypeId.
        /// </summary>
        public string ParameterTypeTypeId { get => ParameterType?.TypeId; set => ParameterType = value == null ? null : new ForgeTypeId(value); }
        public string ParameterGroupTypeId { get => ParameterGroup?.TypeId; set => ParameterGroup = value == null ? null : new ForgeTypeId(value); }
        /// <summary>
        /// Stays INVALID unless a built-in parameter is set.
        /// </summary>
        public BuiltInParameter BuiltinParam { get; set; } = BuiltInParameter.INVALID;
        public bool Instance { get; set; }
        public bool FamilyParam { get; set; }
        public bool IsShared { get; set; }
        public bool DisplayUnitType { get; set; }
        public bool IsDeterminedByFormula { get; set; }
        public double ApiValueDouble { get; set; }
    }
}
