/*
 * Builds placeholder ParameterData for values that are not ordinary Revit parameters: a
 * configuration selector, a sort mark number, and the family and type names of an oType. Each
 * factory call returns a new instance flagged IsDummy, with empty ForgeTypeIds,
 * BuiltInParameter.INVALID and one of the fixed GUID strings below.
 * AvailableTypeFiltersByParameterDataProvider.Provide compares parameters against the family and
 * type name GUIDs, and for those it uses the ValueGetterSetter attached here instead of a
 * parameter lookup.
 */
using EvriTra.BimCore.Enums;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using Autodesk.Revit.DB;
using EvriTra.SmartBrowser.Mui;

namespace EvriTra.SmartBrowser.Models.Services.FilterByProviders
{
    public static class AdditionalCalculatedParameterDataUtils
    {
        /// <summary>
        /// These identifiers are compared with ==, as exact strings, where placeholders are
        /// recognised, so editing a value here breaks that matching.
        /// </summary>
        public static string ByConfigParamGuid = "6D0E0173-3C21-4896-B996-9FB0F8EF743B";
        public static string CalculatedSortMarkParamGuid = "B273BE14-07CA-4EB1-8B5C-2281BA8C9150";
        public static string CalculatedFamilyNameParamGuid = "5D839C1B-4682-4833-BC84-5FB8650EE950";
        public static string CalculatedTypeNameParamGuid = "A2897083-9126-45F5-8167-B0153473FB8B";

        /// <summary>
        /// Source is left at its default here, unlike the other three factories, and no
        /// ValueGetterSetter is attached.
        /// </summary>
        public static ParameterData ConstructByConfigurationParameterData()
        {
            return new ParameterData(SmartBrowserMui.GetString("globalCaptionParameterByConfiguration", "<Select Predefined Configuration with Parameter>"), StorageType.None, new ForgeTypeId(), new ForgeTypeId(), new ForgeTypeId(), BuiltInParameter.INVALID, string.Empty, true, false, ByConfigParamGuid, true)
            {
                IsDummy = true
            };
        }
        /// <summary>
        /// Uses integer storage, but its GUID is not one that Provide treats specially, so its
        /// filter is built through ConstructValueProvider like a real parameter.
        /// </summary>
        public static ParameterData ConstructSortMarkNumberParameterData()
        {
            return new ParameterData(SmartBrowserMui.GetString("globalCaptionParameterSortMarkNumber", "Sort Mark Number"), StorageType.Integer, new ForgeTypeId(), new ForgeTypeId(), new ForgeTypeId(), BuiltInParameter.INVALID, string.Empty, true, false, CalculatedSortMarkParamGuid, true)
            {
                Source = ParameterSource.AdditionalCalculatedParameters,
                IsDummy = true
            };
        }
        /// <summary>
        /// The attached FamilyNameForTypeValueProvider reads item.Family.FamilyName directly, so
        /// filtering on this placeholder needs no matching parameter stored on the oType.
        /// </summary>
        public static ParameterData ConstructCalculatedFamilyNameParameterData()
        {
            return new ParameterData(SmartBrowserMui.GetString("comboBoxItemSearchFamilyName", "Family Name"), StorageType.String, new ForgeTypeId(), new ForgeTypeId(), new ForgeTypeId(), BuiltInParameter.INVALID, string.Empty, true, false, CalculatedFamilyNameParamGuid, true)
            {
                Source = ParameterSource.RevitShared,
                IsDummy = true,
                ValueGetterSetter = new FamilyNameForTypeValueProvider()
            };
        }
        /// <summary>
        /// TypeNameForTypeValueProvider returns item.Name, so the type name is read from the oType
        /// itself rather than from its parameters.
        /// </summary>
        public static ParameterData ConstructCalculatedTypeNameParameterData()
        {
            return new ParameterData(SmartBrowserMui.GetString("globalCaptionTypeName", "TypeName"), StorageType.String, new ForgeTypeId(), new ForgeTypeId(), new ForgeTypeId(), BuiltInParameter.INVALID, string.Empty, true, false, CalculatedTypeNameParamGuid, true)
            {
                Source = ParameterSource.RevitShared,
                IsDummy = true,
                ValueGetterSetter = new TypeNameForTypeValueProvider()
            };
        }
    }
}
