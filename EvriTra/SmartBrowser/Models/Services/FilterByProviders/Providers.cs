/*
 * Holds the value providers that the filters use to read a comparable value from an oType. Most of
 * them wrap an IValueProvider that returns the oType's ParameterData, and then each one reads and
 * types that data. When the ParameterData is missing or cannot be parsed, each falls back to a
 * fixed default instead of null: "" for strings, 0.0 for doubles, 0 for integers and false for
 * booleans. The family and type name providers skip the ParameterData step and read the oType
 * directly.
 */
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Linq;

namespace EvriTra.SmartBrowser.Models.Services.FilterByProviders
{
    #region StringValueProvider
    public partial class StringValueProvider : IValueGeterAndSetter<oType, ParameterData, object>
    {
        public IValueProvider<oType, ParameterData> ParameterProvider { get; set; }
        public StringValueProvider(IValueProvider<oType, ParameterData> parameterProvider) => ParameterProvider = parameterProvider;
        /// <summary>
        /// If the oType has no matching ParameterData, or its value is null, the result is "" and
        /// not null.
        /// </summary>
        public object Provide(oType item) => ParameterProvider.Provide(item)?.ParameterValue ?? "";
    }
    #endregion
    #region DoubleValueProvider
    public partial class DoubleValueProvider : IValueGeterAndSetter<oType, ParameterData, object>
    {
        public IValueProvider<oType, ParameterData> ParameterProvider { get; set; }
        public DoubleValueProvider(IValueProvider<oType, ParameterData> parameterProvider) => ParameterProvider = parameterProvider;
        /// <summary>
        /// Reads ParameterApiValue, the value in API units, not the display text. A missing
        /// parameter yields 0.0.
        /// </summary>
        public object Provide(oType item) => ParameterProvider.Provide(item)?.ParameterApiValue ?? 0.0;
    }
    #endregion
    #region IntValueProvider
    public partial class IntValueProvider : IValueGeterAndSetter<oType, ParameterData, object>
    {
        public IValueProvider<oType, ParameterData> ParameterProvider { get; set; }
        public IntValueProvider(IValueProvider<oType, ParameterData> parameterProvider) => ParameterProvider = parameterProvider;
        public object Provide(oType item)
        {
            // TryParse leaves val at 0 on null or unparsable text: "12" gives 12, while "abc" or a
            // missing parameter gives 0.
            int.TryParse(ParameterProvider.Provide(item)?.ParameterValue, out int val);
            return val;
        }
    }
    #endregion
    #region BooleanValueProvider
    public partial class BooleanValueProvider : IValueGeterAndSetter<oType, ParameterData, object>
    {
        public IValueProvider<oType, ParameterData> ParameterProvider { get; set; }
        public BooleanValueProvider(IValueProvider<oType, ParameterData> parameterProvider) => ParameterProvider = parameterProvider;
        public object Provide(oType item)
        {
            // Only text that bool.TryParse accepts, such as "True" or "false", gives a parsed
            // value; any other text, or null, gives false.
            bool.TryParse(ParameterProvider.Provide(item)?.ParameterValue, out bool val);
            return val;
        }
    }
    #endregion
    #region FunctionParameterValueProvider
    public partial class FunctionParameterValueProvider : IValueGeterAndSetter<oType, ParameterData, object>
    {
        public IValueProvider<oType, ParameterData> ParameterProvider { get; set; }
        public FunctionParameterValueProvider(IValueProvider<oType, ParameterData> parameterProvider) => ParameterProvider = parameterProvider;
        /// <summary>
        /// Passes the item back into the ParameterData indexer and returns the result as a string.
        /// If either step yields null, the result is "".
        /// </summary>
        public object Provide(oType item) => ParameterProvider.Provide(item)?[item]?.ToString() ?? "";
    }
    #endregion
    #region Calculated ValueProviders
    public partial class FamilyNameForTypeValueProvider : IValueGeterAndSetter<oType, ParameterData, object>
    {
        public IValueProvider<oType, ParameterData> ParameterProvider { get; set; }
        /// <summary>
        /// Reads the owning family's name straight from the oType; ParameterProvider is not
        /// consulted.
        /// </summary>
        public object Provide(oType item) => item.Family.FamilyName;
    }
    public partial class TypeNameForTypeValueProvider : IValueGeterAndSetter<oType, ParameterData, object>
    {
        public IValueProvider<oType, ParameterData> ParameterProvider { get; set; }
        public object Provide(oType item) => item.Name;
    }
    #endregion
    #region ParameterData Providers
    /// <summary>
    /// Gets the copy of parameterData from current oType.
    /// Current oType is link between parameterDataProvider and itemProvider
    /// </summary>
    public class oTypeParameterDataProvider : IValueProvider<oType, ParameterData>
    {
        ParameterData _pd;
        public oTypeParameterDataProvider(ParameterData pd) => _pd = pd;
        /// <summary>
        /// Looks up, through the oType indexer, the item's ParameterData that corresponds to the
        /// configured one.
        /// </summary>
        public ParameterData Provide(oType item) => item[_pd];
    }
    /// <summary>
    /// ParameterDataProvider which return parameterData without any change - as it is.
    /// </summary>
    public class ParameterDataAsItSelfProvider : IValueProvider<oType, ParameterData>
    {
        ParameterData _pd;
        public ParameterDataAsItSelfProvider(ParameterData pd) => _pd = pd;
        /// <summary>
        /// Ignores the item and returns the same ParameterData every time.
        /// </summary>
        public ParameterData Provide(oType item) => _pd;
    }
    #endregion
}
