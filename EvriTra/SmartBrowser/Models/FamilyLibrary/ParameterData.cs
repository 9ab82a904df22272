using System;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EvriTra.BimCore.Enums;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.ElementExtentions;

namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    /// <summary>
    /// One parameter of a family type as the library XML keeps it: its definition and the
    /// value the type gives it.
    /// </summary>
    public class ParameterData
    {
        public ParameterData()
        {
        }

        public ParameterData(string name, string value, bool isInstance, bool isBuiltIn)
        {
            ParameterName = name;
            ParameterValue = value;
            ParameterIsInstance = isInstance;
            IsBuiltIn = isBuiltIn;
        }

        public ParameterData(string name, StorageType storageType, ForgeTypeId parameterGroup, ForgeTypeId parameterType, ForgeTypeId unitType,
            BuiltInParameter builtInParam, string value, bool isReadOnly, bool isShared, string guid, bool isFamilyParameter)
        {
            ParameterName = name;
            BuiltInStorageType = storageType;
            BuiltInParamGroup = parameterGroup;
            BuiltInParameterType = parameterType;
            UnitTypeByDisplayUnitType = unitType;
            BuiltInParam = builtInParam;
            ParameterValue = value;
            this.isReadOnly = isReadOnly;
            this.isShared = isShared;
            Guid = guid;
            IsFamilyParameter = isFamilyParameter;
        }

        public string ParameterName { get; set; }
        public string ParameterValue { get; set; }
        public double ParameterApiValue { get; set; }
        public string ParameterGroup { get; set; }
        public string Guid { get; set; }
        public string Formula { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public StorageType BuiltInStorageType { get; set; }
        public BuiltInParameter BuiltInParam { get; set; } = BuiltInParameter.INVALID;
        public bool DisplayUnitTypeParameter { get; set; }
        public bool ParameterIsInstance { get; set; }
        public bool IsBuiltIn { get; set; }
        public bool isShared { get; set; }
        public bool isReadOnly { get; set; }
        public bool IsDeterminedByFormula { get; set; }
        public bool IsFamilyParameter { get; set; }
        public ParameterSource Source { get; set; }
        public MaterialInfo Material { get; set; }
        public ParamInfoForModifyState parameterState { get; set; }
        public FamilyComparisionResult comparisionResult { get; set; }

        [XmlIgnore]
        public ForgeTypeId BuiltInParamGroup { get; set; }
        [XmlIgnore]
        public ForgeTypeId BuiltInParameterType { get; set; }
        [XmlIgnore]
        public ForgeTypeId UnitTypeByDisplayUnitType { get; set; }

        // The ForgeTypeIds are kept in the XML by their type id text.
        [XmlElement(ElementName = "BuiltInParamGroup")]
        public string BuiltInParamGroupTypeId { get => BuiltInParamGroup?.TypeId; set => BuiltInParamGroup = new ForgeTypeId(value); }
        [XmlElement(ElementName = "BuiltInParameterType")]
        public string BuiltInParameterTypeTypeId { get => BuiltInParameterType?.TypeId; set => BuiltInParameterType = new ForgeTypeId(value); }
        [XmlElement(ElementName = "UnitTypeByDisplayUnitType")]
        public string UnitTypeByDisplayUnitTypeTypeId { get => UnitTypeByDisplayUnitType?.TypeId; set => UnitTypeByDisplayUnitType = new ForgeTypeId(value); }

        /// <summary>
        /// Only the calculated entries of AdditionalCalculatedParameterDataUtils are dummies.
        /// </summary>
        [XmlIgnore]
        public bool IsDummy { get; set; }

        /// <summary>
        /// Reads the value from a type; when null, the indexer reads the type's own copy of this
        /// parameter.
        /// </summary>
        [XmlIgnore]
        public IValueGeterAndSetter<oType, ParameterData, object> ValueGetterSetter { get; set; }

        /// <summary>
        /// The name shown for the parameter.
        /// </summary>
        [XmlIgnore]
        public string NameSource => ParameterName;

        /// <summary>
        /// Identifies the parameter: the shared GUID when it has one, else the built-in
        /// parameter, else the name.
        /// </summary>
        [XmlIgnore]
        public string ParameterGUID
        {
            get
            {
                if (!string.IsNullOrEmpty(Guid))
                    return Guid;
                if (BuiltInParam != BuiltInParameter.INVALID)
                    return ((long)BuiltInParam).ToString();
                return ParameterName;
            }
        }

        /// <summary>
        /// Key of the parameter's grid column: the name, followed by the GUID for a shared
        /// parameter, so two shared parameters of one name get two columns.
        /// </summary>
        [XmlIgnore]
        public string ParameterNameGuid => string.IsNullOrEmpty(Guid) ? ParameterName : ParameterName + " " + Guid;

        [XmlIgnore]
        public bool ParameterIsDouble => BuiltInStorageType == StorageType.Double;

        /// <summary>
        /// The value of this parameter on the given type, or null when the type lacks it.
        /// </summary>
        public object this[oType type]
        {
            get
            {
                if (type == null)
                    return null;
                if (ValueGetterSetter != null)
                    return ValueGetterSetter.Provide(type);
                ParameterData value = type[this];
                // A number is handed on as the host's value, as the numbering reads it.
                return value?.BuiltInStorageType == StorageType.Double ? value.ParameterApiValue : value?.ParameterValue;
            }
        }

        /// <summary>
        /// Whether the other entry is the same parameter: the same GUID, or, when neither is
        /// shared, the same name.
        /// </summary>
        public bool IsSameParameter(ParameterData other)
        {
            if (other == null)
                return false;
            if (!string.IsNullOrEmpty(Guid) || !string.IsNullOrEmpty(other.Guid))
                return string.Equals(Guid, other.Guid, StringComparison.OrdinalIgnoreCase);
            return ParameterName == other.ParameterName;
        }

        public FamilyComparisionResult GetComparisionResultInstance()
        {
            if (comparisionResult == null)
                comparisionResult = new FamilyComparisionResult();
            return comparisionResult;
        }

        public bool Equals(ParameterData other)
        {
            return other != null
                && ParameterName == other.ParameterName
                && BuiltInStorageType == other.BuiltInStorageType;
        }

        public override bool Equals(object obj) => Equals(obj as ParameterData);

        public override int GetHashCode() => (ParameterName ?? "").GetHashCode();

        public bool isEqual(ParameterInfo parameterInfo)
        {
            return parameterInfo != null
                && ParameterName == parameterInfo.Name
                && BuiltInStorageType == parameterInfo.StorageType;
        }
    }
}
