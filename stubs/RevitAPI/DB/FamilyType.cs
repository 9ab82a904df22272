// Stand-in for the host's RevitAPI: a type of a family document and the values its parameters
// take in it.
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public class FamilyType
    {
        private readonly Dictionary<FamilyParameter, object> _values = new Dictionary<FamilyParameter, object>();

        internal FamilyType(string name) { Name = name; }

        public string Name { get; internal set; }

        public bool HasValue(FamilyParameter parameter) => parameter != null && _values.ContainsKey(parameter);

        public string AsString(FamilyParameter parameter) => HasValue(parameter) ? _values[parameter] as string : null;
        public double? AsDouble(FamilyParameter parameter) => HasValue(parameter) && _values[parameter] is double d ? d : (double?)null;
        public int? AsInteger(FamilyParameter parameter) => HasValue(parameter) && _values[parameter] is int i ? i : (int?)null;
        public ElementId AsElementId(FamilyParameter parameter) => HasValue(parameter) ? _values[parameter] as ElementId : null;

        /// <summary>The value as the host shows it (numbers in the invariant form).</summary>
        public string AsValueString(FamilyParameter parameter)
        {
            if (!HasValue(parameter)) return null;
            return _values[parameter] is IFormattable formattable
                ? formattable.ToString(null, CultureInfo.InvariantCulture)
                : _values[parameter]?.ToString();
        }

        internal object GetValue(FamilyParameter parameter) => HasValue(parameter) ? _values[parameter] : null;
        internal void SetValue(FamilyParameter parameter, object value) => _values[parameter] = value;
        internal void RemoveValue(FamilyParameter parameter) => _values.Remove(parameter);
    }
}
