/*
 * Computes a sequence number and a text mark for each family type from a sort-and-mark
 * configuration. Families are first flattened into their types. The types are then filtered by the
 * configuration's filter rules and sorted by its sort parameters. Within each group (keyed by the
 * ParamsGroupBy values), every distinct ParamsNumberBy key gets the next number in sorted order,
 * so types sharing that key share a number. Each type's mark is then assembled from the configured
 * mark parts, and an exception in either public method yields a null result.
 */
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering
{
    public class LibraryFamiliesRenumberer
    {
        /// <summary>
        /// Used only in GenerateMark, whose Doc supplies the document for converting double
        /// parameter values to display strings.
        /// </summary>
        ElementExtentions.DocumentContainer _docH;

        CommonControls.UI.DialogService.IMessageDialogService _messageDialogService;
        CommonControls.UI.Progress.IProgressReportService _progressDialogService;

        public LibraryFamiliesRenumberer(ElementExtentions.DocumentContainer docH, CommonControls.UI.DialogService.IMessageDialogService messageDialogService,
            CommonControls.UI.Progress.IProgressReportService progressDialogService)
        {
            _docH = docH;
            _messageDialogService = messageDialogService;
            _progressDialogService = progressDialogService;
        }

        /// <summary>
        /// Returns null without doing anything when config or its MarkParameter is null or the
        /// family list is null or empty; otherwise it defers to the per-type overload.
        /// </summary>
        public ElementRenumbererResult<ElementAndCalculatedNumber<oType>> RenumberElements(SBSortMarkConfiguration config, List<oFamily> families, List<EvriTra.Common.Filtering.Interfaces.IFilterBy<oType, ParameterData, object>> availableFilters)
        {
            ElementRenumbererResult<ElementAndCalculatedNumber<oType>> result = null;
            try
            {
                if (config != null && config.MarkParameter != null && !Utilities.CollectionUtils.IsNullOrEmptyIList(families))
                {
                    // The new list holds the same family objects, so AssignFamilyForTypes acts on
                    // the caller's families, not on copies.
                    List<oFamily> familiesCopy = families.Select(x => x).ToList();
                    familiesCopy.ForEach(x => Models.ExtensionMethods.oFamilyExtensions.AssignFamilyForTypes(x));

                    // Families whose Types list is null or empty contribute nothing.
                    List<oType> allTypes = familiesCopy.Where(x => !Utilities.CollectionUtils.IsNullOrEmptyIList(x.Types)).SelectMany(x => x.Types).ToList();

                    result = RenumberElements(config, allTypes, availableFilters);
                }
            }
            catch
            {
                
            }

            return result;
        }

        /// <summary>
        /// Returns null and shows a message when no types survive filtering; otherwise every
        /// surviving type gets exactly one entry, in sorted order.
        /// </summary>
        public ElementRenumbererResult<ElementAndCalculatedNumber<oType>> RenumberElements(SBSortMarkConfiguration config, List<oType> oTypes, List<EvriTra.Common.Filtering.Interfaces.IFilterBy<oType, ParameterData, object>> availableFilters)
        {
            ElementRenumbererResult<ElementAndCalculatedNumber<oType>> result = null;

            try
            {
                List<oType> items = FilterElements(config, oTypes, availableFilters);

                if (!Utilities.CollectionUtils.IsNullOrEmptyIList(items))
                {
                    // Sorting must happen before numbering, because numbers are handed out in the
                    // order each number key first appears.
                    items = SortElements(config, items);

                    // The outer dictionary maps a group key to its number-key map, which in turn
                    // maps to the assigned number; nrForFamily holds the last number used in each
                    // group.
                    Dictionary<string, Dictionary<string, int>> nrForFamilyAndItsParameters = new Dictionary<string, Dictionary<string, int>>();
                    Dictionary<string, int> nrForFamily = new Dictionary<string, int>();

                    foreach (oType item in items)
                    {
                        var groupKey = GenerateKey(config.ParamsGroupBy, item);
                        var keyForStucture = GenerateKey(config.ParamsNumberBy, item);

                        if (!nrForFamily.ContainsKey(groupKey))
                            nrForFamily[groupKey] = 0;
                        

                        if (!nrForFamilyAndItsParameters.ContainsKey(groupKey))
                            nrForFamilyAndItsParameters[groupKey] = new System.Collections.Generic.Dictionary<string, int>();

                        // Example within one group: number keys in sorted order x, y, x, z give
                        // x=1, y=2, z=3, and the second x reuses 1 without advancing the counter.
                        if (!nrForFamilyAndItsParameters[groupKey].ContainsKey(keyForStucture))
                        {
                            nrForFamily[groupKey] += 1;
                            nrForFamilyAndItsParameters[groupKey][keyForStucture] = nrForFamily[groupKey];
                        }
                    }

                    List<ElementAndCalculatedNumber<oType>> elements = new List<ElementAndCalculatedNumber<oType>>();

                    // A second pass is needed because every number must be fixed before marks are
                    // built; it recomputes the same keys from the same items.
                    foreach (oType item in items)
                    {
                        var groupKey = GenerateKey(config.ParamsGroupBy, item);
                        var keyForStucture = GenerateKey(config.ParamsNumberBy, item);

                        // This lookup cannot miss, because the first pass inserted every group and
                        // number-key pair produced by these items.
                        var nr = nrForFamilyAndItsParameters[groupKey][keyForStucture];

                        string mark = GenerateMark(config, nr, item);

                        ElementAndCalculatedNumber<oType> element = new ElementAndCalculatedNumber<oType>(nr, mark, item);
                        elements.Add(element);
                    }

                    if (!Utilities.CollectionUtils.IsNullOrEmptyIList(elements))
                    {
                        result = new ElementRenumbererResult<ElementAndCalculatedNumber<oType>>(elements);
                    }
                }
                else
                {
                    _messageDialogService.ShowOkDialog(Mui.SmartBrowserMui.GetString("labelNumberingElements", "Numbering Elements"), Mui.SmartBrowserMui.GetString("messageAllElementsWereFilteredOut", "All elements were filtered out"));
                }
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Returns the input list unchanged when there are no filter rules, when the built filter
        /// is null, or when building or applying it throws; otherwise it returns a new list of
        /// matching types.
        /// </summary>
        private List<oType> FilterElements(SBSortMarkConfiguration config, List<oType> elements, List<EvriTra.Common.Filtering.Interfaces.IFilterBy<oType, ParameterData, object>> availableFilters)
        {
            try
            {
                if (config.FilterRules?.HasFilters() ?? false)
                {
                    var filter = CommonControls.Filtering.Implementations.Persistance.FilteringRulesConverterToFilter<oType, ParameterData>.ConstructFilter(config.FilterRules, availableFilters);
                    if (filter != null)
                        return elements.FindAll(x => filter.Belongs(x));
                }
            }
            catch (Exception)
            {

            }

            return elements;
        }

        /// <summary>
        /// The first sort parameter uses OrderBy and each later one uses ThenBy, all in the single
        /// configured direction. Each parameter value is compared through its ToString with
        /// AlphanumComparatorFast. An empty ParamsSortBy keeps the incoming order.
        /// </summary>
        private List<oType> SortElements(SBSortMarkConfiguration config, List<oType> elements)
        {
            if (!Utilities.CollectionUtils.IsNullOrEmptyIList(config.ParamsSortBy))
            {
                IOrderedEnumerable<oType> familySymbolsOrdered = null;
                if (config.SortDirection == System.ComponentModel.ListSortDirection.Ascending)
                {
                    familySymbolsOrdered = elements.OrderBy(x => config.ParamsSortBy[0][x].ToString(),
                      new Utilities.Comparers.AlphanumComparatorFast<string>(false));
                }
                else
                {
                    familySymbolsOrdered = elements.OrderByDescending(x => config.ParamsSortBy[0][x].ToString(),
                     new Utilities.Comparers.AlphanumComparatorFast<string>(false));
                }

                for (int s = 1; s < config.ParamsSortBy.Count; s++)
                {
                    // The lambdas run only when the sort is materialised, after the loop ends;
                    // capturing s directly would make every lambda read s == Count and index past
                    // the list.
                    int capturedIndex = s;

                    if (config.SortDirection == System.ComponentModel.ListSortDirection.Ascending)
                    {
                        familySymbolsOrdered = familySymbolsOrdered.ThenBy(x => config.ParamsSortBy[capturedIndex][x].ToString(),
                            new Utilities.Comparers.AlphanumComparatorFast<string>(false));
                    }
                    else
                    {
                        familySymbolsOrdered = familySymbolsOrdered.ThenByDescending(x => config.ParamsSortBy[capturedIndex][x].ToString(),
                            new Utilities.Comparers.AlphanumComparatorFast<string>(false));
                    }
                }

                // The ordering is executed only here.
                elements = familySymbolsOrdered.ToList();
            }

            return elements;
        }

        /// <summary>
        /// The key is the plain concatenation of the parameter values, e.g. "A" and "10" give
        /// "A10"; a null or empty parameter list gives "", which puts every item under one key.
        /// </summary>
        private string GenerateKey(List<ParameterData> groupParams, oType item)
        {
            if (!Utilities.CollectionUtils.IsNullOrEmptyIList(groupParams))
            {
                System.Text.StringBuilder key = new System.Text.StringBuilder();

                foreach (ParameterData param in groupParams)
                {
                    key.Append(param[item].ToString());
                }

                return key.ToString();
            }

            return "";
        }

        /// <summary>
        /// Builds the mark from each part as Prefix + value + Suffix. The value is the sort number
        /// for the calculated sort-mark parameter, and the unit-formatted display string for a
        /// double with a valid unit type. For any other parameter it is the value's ToString. Parts
        /// whose value is empty are dropped together with their prefix and suffix.
        /// </summary>
        private string GenerateMark(SBSortMarkConfiguration config, int sortNumber, oType item)
        {
            string calculatedMark = "";

            try
            {
                if (!Utilities.CollectionUtils.IsNullOrEmptyIList(config.SortMarkParts))
                {
                    foreach (EvriTra.Common.DTO.NumberingPart<ParameterData> numberingPart in config.SortMarkParts)
                    {
                        string value = "";
                        if (numberingPart.Parameter.Source == BimCore.Enums.ParameterSource.AdditionalCalculatedParameters &&
                             numberingPart.Parameter.Guid == Models.Services.FilterByProviders.AdditionalCalculatedParameterDataUtils.CalculatedSortMarkParamGuid)
                        {
                            value = sortNumber.ToString();
                        }
                        else if (numberingPart.Parameter.BuiltInStorageType == Autodesk.Revit.DB.StorageType.Double && Revit.UnitUtilities.MyUnit.IsValidUnitType(numberingPart.Parameter.UnitTypeByDisplayUnitType))
                        {
                            bool result = false;
                            // The success flag filled by the conversion is not checked; the
                            // returned string is used as is.
                            value = Revit.UnitUtilities.MyUnit.ConvertFromApiToVisibleStringValue((double)numberingPart.Parameter[item], _docH.Doc, numberingPart.Parameter.UnitTypeByDisplayUnitType, ref result, numberingPart.AppendUnits);
                        }
                        else
                        {
                            value = numberingPart.Parameter[item].ToString();
                        }

                        if (!string.IsNullOrEmpty(value))
                        {
                            // Keeps the raw digits, because the letters step below may overwrite
                            // value before the numeric steps read it.
                            string valueClone = value;
                            if (numberingPart.Parameter.BuiltInStorageType == Autodesk.Revit.DB.StorageType.Integer && numberingPart.Letters)
                            {
                                value = NumberToLetter(Convert.ToInt32(value));
                            }

                            // A positive Spaces count takes precedence over Letters: the number is
                            // shifted so 1 maps to StartNr and is zero-padded. For example, value
                            // 3, StartNr 10 and Spaces 4 give 12 and then "0012".
                            if (numberingPart.Parameter.BuiltInStorageType == Autodesk.Revit.DB.StorageType.Integer && numberingPart.Spaces > 0)
                            {
                                value = Convert.ToString((DBValueToInteger(valueClone) - 1) + numberingPart.StartNr);
                                value = value.PadLeft(numberingPart.Spaces, '0');
                            }
                            else if (numberingPart.Parameter.BuiltInStorageType == Autodesk.Revit.DB.StorageType.Integer && !numberingPart.Letters)
                            {
                                value = Convert.ToString((DBValueToInteger(valueClone) - 1) + numberingPart.StartNr);
                            }

                            calculatedMark += numberingPart.Prefix + value + numberingPart.Suffix;
                        }
                    }
                }
            }
            catch
            {

            }

            // If a part throws, the parts appended before it are still returned.
            return calculatedMark;
        }

        /// <summary>
        /// Converts to spreadsheet-style letters: 1→A, 26→Z, 27→AA. For 28, (27)/26=1 gives "A" and
        /// 27%26=1 gives "B", so the result is "AB"; 0 gives "".
        /// </summary>
        static string NumberToLetter(int number)
        {
            if (number == 0) return "";

            return NumberToLetter((number - 1) / 26) + Microsoft.VisualBasic.Strings.Chr((65 + ((number - 1) % 26))).ToString();
        }

        /// <summary>
        /// A DBNull value gives 0; anything else goes through Convert.ToInt32 and throws if it
        /// cannot be converted.
        /// </summary>
        public static int DBValueToInteger(object value)
        {
            if (Microsoft.VisualBasic.Information.IsDBNull(value)) return 0;
            return Convert.ToInt32(value);
        }

        private static IQueryable<T> OrderBy<T>(IQueryable<T> source, string columnName, bool isAscending = true)
        {
            if (string.IsNullOrEmpty(columnName))
            {
                return source;
            }

            var parameter = Expression.Parameter(source.ElementType, "");
            var property = Expression.Property(parameter, columnName);
            var lambda = Expression.Lambda(property, parameter);

            string methodName = (isAscending) ? "OrderBy" : "OrderByDescending";

            Expression methodCallExpression = Expression.Call(typeof(Queryable), methodName,
                                  new Type[] { source.ElementType, property.Type },
                                  source.Expression, Expression.Quote(lambda));

            return source.Provider.CreateQuery<T>(methodCallExpression);
        }
    }
}
