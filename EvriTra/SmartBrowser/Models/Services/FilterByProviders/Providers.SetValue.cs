using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System;
using System.Globalization;

namespace EvriTra.SmartBrowser.Models.Services.FilterByProviders
{
    // The SetValue halves of the value providers in Providers.cs: each writes the value into the
    // type's own ParameterData and returns false when the type lacks the parameter.

    public partial class StringValueProvider
    {
        public bool SetValue(oType item, object value)
        {
            var parameterData = ParameterProvider.Provide(item);
            if (parameterData == null)
                return false;
            parameterData.ParameterValue = value?.ToString() ?? "";
            return true;
        }
    }

    public partial class DoubleValueProvider
    {
        /// <summary>
        /// Sets the API value; a value that is not a number is not set.
        /// </summary>
        public bool SetValue(oType item, object value)
        {
            var parameterData = ParameterProvider.Provide(item);
            if (parameterData == null || value == null)
                return false;
            double number;
            if (value is double d)
                number = d;
            else if (!double.TryParse(value.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                return false;
            parameterData.ParameterApiValue = number;
            return true;
        }
    }

    public partial class IntValueProvider
    {
        public bool SetValue(oType item, object value)
        {
            var parameterData = ParameterProvider.Provide(item);
            if (parameterData == null || value == null || !int.TryParse(value.ToString(), out int number))
                return false;
            parameterData.ParameterValue = number.ToString();
            return true;
        }
    }

    public partial class BooleanValueProvider
    {
        public bool SetValue(oType item, object value)
        {
            var parameterData = ParameterProvider.Provide(item);
            if (parameterData == null || value == null || !bool.TryParse(value.ToString(), out bool boolean))
                return false;
            parameterData.ParameterValue = boolean.ToString();
            return true;
        }
    }

    public partial class FunctionParameterValueProvider
    {
        /// <summary>
        /// The value is calculated, so it cannot be set.
        /// </summary>
        public bool SetValue(oType item, object value) => false;
    }

    public partial class FamilyNameForTypeValueProvider
    {
        /// <summary>
        /// The family name is not a parameter value, so it cannot be set.
        /// </summary>
        public bool SetValue(oType item, object value) => false;
    }

    public partial class TypeNameForTypeValueProvider
    {
        /// <summary>
        /// The type name is not a parameter value, so it cannot be set.
        /// </summary>
        public bool SetValue(oType item, object value) => false;
    }
}
