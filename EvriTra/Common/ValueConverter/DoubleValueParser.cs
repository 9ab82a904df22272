using System.Globalization;

namespace EvriTra.Common.ValueConverter
{
    /// <summary>
    /// Reads a value as a number: a double, int or long as it is, anything else by its text in the
    /// invariant culture; null is no number.
    /// </summary>
    public static class DoubleValueParser
    {
        public static bool TryGetDouble(object value, out double result)
        {
            switch (value)
            {
                case double d: result = d; return true;
                case int i: result = i; return true;
                case long l: result = l; return true;
                case null: result = 0; return false;
                default: return double.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out result);
            }
        }
    }
}
