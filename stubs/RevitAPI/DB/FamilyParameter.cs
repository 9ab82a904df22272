// Stand-in for the host's RevitAPI: a parameter of a family document (FamilyParameter) and its
// definition. Values live per FamilyType.
namespace Autodesk.Revit.DB
{
    public class FamilyParameter
    {
        internal FamilyParameter(string name, StorageType storageType, bool isInstance)
        {
            Definition = new InternalDefinition(name);
            StorageType = storageType;
            IsInstance = isInstance;
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; internal set; }
        public bool IsInstance { get; internal set; }
        public bool IsShared { get; internal set; }
        public Guid GUID { get; internal set; } = Guid.Empty;
        public string Formula { get; internal set; } = "";
        public bool IsDeterminedByFormula => !string.IsNullOrEmpty(Formula);
        public bool IsReadOnly { get; internal set; }
        public string Description { get; internal set; } = "";
        public bool Locked { get; internal set; }
        public BuiltInParameter BuiltInParameter { get; internal set; } = BuiltInParameter.INVALID;

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>What a parameter of the spec stores: yes/no and integers as Integer, references as ElementId, text as String, other specs as Double.</summary>
        internal static StorageType StorageTypeOfSpec(ForgeTypeId specTypeId)
        {
            if (specTypeId == SpecTypeId.String.Text) return StorageType.String;
            if (specTypeId == SpecTypeId.Boolean.YesNo || specTypeId == SpecTypeId.Int) return StorageType.Integer;
            if (specTypeId == SpecTypeId.Reference.Material || (specTypeId?.TypeId ?? "").StartsWith("autodesk.revit.category.family")) return StorageType.ElementId;
            return StorageType.Double;
        }
    }

    public abstract class Definition
    {
        protected Definition(string name) { Name = name; }

        public string Name { get; internal set; }

        /// <summary>The parameter's spec; when none was given, the spec of what it stores.</summary>
        internal ForgeTypeId DataType { get; set; }

        public ForgeTypeId GetDataType() => DataType ?? new ForgeTypeId();

        /// <summary>The group the parameter is shown in.</summary>
        public ForgeTypeId ParameterGroup { get; set; }
    }

    public class InternalDefinition : Definition
    {
        internal InternalDefinition(string name) : base(name) { }

        public ElementId Id => new ElementId((long)BuiltInParameter);

        public BuiltInParameter BuiltInParameter { get; internal set; } = BuiltInParameter.INVALID;

        public void SetGroupTypeId(ForgeTypeId groupTypeId) => ParameterGroup = groupTypeId;
    }
}
