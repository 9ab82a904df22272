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
        public BuiltInParameter BuiltInParameter { get; internal set; } = BuiltInParameter.INVALID;
        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
    }

    public abstract class Definition
    {
        protected Definition(string name) { Name = name; }

        public string Name { get; internal set; }
    }

    public class InternalDefinition : Definition
    {
        internal InternalDefinition(string name) : base(name) { }

        public BuiltInParameter BuiltInParameter { get; internal set; } = BuiltInParameter.INVALID;
    }
}
