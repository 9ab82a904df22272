/*
 * Builds placeholder parameter entries, such as "select by configuration", "create new shared
 * parameter" and a calculated sort mark number, and recognises them again by uid. Each entry
 * carries one of three fixed GUID strings and a translated caption, with English fallback text.
 * The string extension methods below match a uid against those same strings.
 */
using EvriTra.BimCore.Models.Parameters;
using EvriTra.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;

namespace EvriTra.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    public static class AdditionalCalculatedParamInfoUtils
    {
        /// <summary>
        /// The factories stamp these three uids onto their entries and the Is... checks compare
        /// against them, so each value must stay distinct.
        /// </summary>
        public static string ByConfigParamGuid = "6D0E0173-3C21-4896-B996-9FB0F8EF743B";
        public static string CreateSharedParamGuid = "9F2B2CB6-2F4E-4915-B0DB-F47B31083911";
        public static string CalculatedSortMarkParamGuid = "954C61B0-1066-4FE2-89EE-4832D32C8857";

        public static ParamInfo ConstructByConfigurationParamInfo()
        {
            return new ParamInfo(ByConfigParamGuid, TranslationUtilities.GetText("globalCaptionParameterByConfiguration", "<Select Predefined Configuration with Parameter>"));
        }

        public static ParamInfo ConstructCreateSharedParamParamInfo()
        {
            return new ParamInfo(CreateSharedParamGuid, TranslationUtilities.GetText("globalCaptionCreateNewSharedParameterItem", "<Create New Shared Parameter>"));
        }

        /// <summary>
        /// Builds the ElementExtentions.ParameterInfo type rather than ParamInfo. It is flagged
        /// Virtual with StorageType.None and shares the caption and uid of
        /// ConstructCreateSharedParamParamInfo.
        /// </summary>
        public static ElementExtentions.ParameterInfo ConstructCreateSharedParamParameterInfo()
        {
            return new ElementExtentions.ParameterInfo(TranslationUtilities.GetText("globalCaptionCreateNewSharedParameterItem", "<Create New Shared Parameter>"), StorageType.None) 
                { Virtual = true, Uid = CreateSharedParamGuid };
        }

        /// <summary>
        /// The sort mark number is exposed as a read-only integer from the AdditionalCalculated
        /// source.
        /// </summary>
        public static ParamInfo ConstructSortMarkNumberParameterData()
        {
            return new ParamInfo
            {
                Uid = AdditionalCalculatedParamInfoUtils.CalculatedSortMarkParamGuid,
                Name = TranslationUtilities.GetText("globalCaptionSortMarkNumber", "Sort Mark Number"),
                Source = BimCore.Enums.ParameterSource.AdditionalCalculated,
                ParamStorageType = StorageType.Integer,
                IsReadOnly = true
            };
        }

        /// <summary>
        /// The string comparison is exact and case-sensitive. A lowercase form of the same GUID, or
        /// a null uid, returns false.
        /// </summary>
        public static bool IsByConfigParam(this string uid)
        {
            return uid == ByConfigParamGuid;
        }
        public static bool IsCreateSharedParamGuid(this string uid)
        {
            return uid == CreateSharedParamGuid;
        }
        public static bool IsCalculatedSortMarkParamGuid(this string uid)
        {
            return uid == CalculatedSortMarkParamGuid;
        }
    }
}
