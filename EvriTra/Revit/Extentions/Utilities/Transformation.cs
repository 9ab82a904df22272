using System.Collections.Generic;

namespace EvriTra.Revit.Extentions.Utilities
{
    /// <summary>
    /// Maps values to others by a table; a value not in the table stays as it is.
    /// </summary>
    public class Transformation<T>
    {
        public Dictionary<T, T> TransformationItems { get; set; } = new Dictionary<T, T>();

        public T Transform(T value)
        {
            return TransformationItems.TryGetValue(value, out T transformed) ? transformed : value;
        }
    }
}
