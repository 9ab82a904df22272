// Stand-in for the host's RevitAPI: a parameter of an element (not of a family type), with its
// value; a file gives it as <Param BuiltIn="..." Ref="key"/> (an element reference) or
// <Param BuiltIn="..." Value="..."/> inside the element.
namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        private readonly object _value;

        internal Parameter(BuiltInParameter builtInParameter, StorageType storageType, object value)
        {
            Definition = new InternalDefinition(builtInParameter.ToString()) { BuiltInParameter = builtInParameter };
            StorageType = storageType;
            _value = value;
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool HasValue => _value != null;
        public bool IsShared => false;

        public ElementId AsElementId() => _value as ElementId ?? ElementId.InvalidElementId;
        public string AsString() => _value as string;
        public double AsDouble() => _value is double d ? d : 0;
        public int AsInteger() => _value is int i ? i : 0;
    }
}
