using Autodesk.Revit.DB;
using EvriTra.Common.ValueConverter;

namespace EvriTra.BimCore.Services.Parameters.ValueConverter
{
    /// <summary>
    /// Converts a number in the given unit to the host's internal units. A value that is not a
    /// number is given unchanged.
    /// </summary>
    public class ToApiValueConverter : IValueConverter<object, object>
    {
        private readonly ForgeTypeId _unitType;

        public ToApiValueConverter(Document doc, ForgeTypeId unitType)
        {
            _unitType = unitType;
        }

        public object Convert(object value)
        {
            return DoubleValueParser.TryGetDouble(value, out double number)
                ? UnitUtils.ConvertToInternalUnits(number, _unitType)
                : value;
        }
    }

    /// <summary>
    /// Converts a number in the host's internal units to the given unit. A value that is not a
    /// number is given unchanged.
    /// </summary>
    public class FromApiValueConverter : IValueConverter<object, object>
    {
        private readonly ForgeTypeId _unitType;

        public FromApiValueConverter(Document doc, ForgeTypeId unitType)
        {
            _unitType = unitType;
        }

        public object Convert(object value)
        {
            return DoubleValueParser.TryGetDouble(value, out double number)
                ? UnitUtils.ConvertFromInternalUnits(number, _unitType)
                : value;
        }
    }

    /// <summary>
    /// Shows a yes/no parameter's stored integer as a bool: 0 is false, any other number true.
    /// </summary>
    public class IntAsBoolValueConverter : IValueConverter<object, object>
    {
        public object Convert(object value)
        {
            return DoubleValueParser.TryGetDouble(value, out double number) ? number != 0 : value;
        }
    }
}
