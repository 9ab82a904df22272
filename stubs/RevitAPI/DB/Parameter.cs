// Stand-in for the host's RevitAPI: a parameter of an element with its value: in a project, e.g. a type
// parameter of a loaded family's symbol; or a built-in one that a file gives as <Param BuiltIn="..." Ref="key"/>
// (an element reference) or <Param BuiltIn="..." Value="..."/> inside the element.
namespace Autodesk.Revit.DB
{
    public class Parameter
    {
        private object _value;

        public Parameter(string name, StorageType storageType, object value)
        {
            Definition = new InternalDefinition(name);
            StorageType = storageType;
            _value = value;
        }

        internal Parameter(BuiltInParameter builtInParameter, StorageType storageType, object value)
        {
            Definition = new InternalDefinition(builtInParameter.ToString()) { BuiltInParameter = builtInParameter };
            StorageType = storageType;
            _value = value;
        }

        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool IsShared { get; set; }
        public bool IsReadOnly { get; set; }
        public Guid GUID { get; set; } = Guid.Empty;
        public ElementId Id { get; set; } = ElementId.InvalidElementId;
        public bool HasValue => _value != null;

        public string AsString() => _value as string;
        public double AsDouble() => _value is double d ? d : 0;
        public int AsInteger() => _value is int i ? i : 0;
        public ElementId AsElementId() => _value as ElementId ?? ElementId.InvalidElementId;

        public string AsValueString()
        {
            return _value is double d ? d.ToString(System.Globalization.CultureInfo.InvariantCulture) : _value?.ToString();
        }

        public bool Set(string value) { _value = value; return true; }
        public bool Set(double value) { _value = value; return true; }
        public bool Set(int value) { _value = value; return true; }
        public bool Set(ElementId value) { _value = value; return true; }
    }
}
