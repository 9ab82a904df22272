/*
 * Narrows a list of deserialized sort-mark configurations to those whose mark parameter equals the
 * parameter supplied at construction, always returning a new list and leaving the caller's list
 * untouched.
 */
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.Repository.Common;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration
{
    public class EqualToSelectedParameterConfigsChecker : IValueProvider<List<DeserializedObjectFromFile<SBSortMarkConfiguration>>, List<DeserializedObjectFromFile<SBSortMarkConfiguration>>>
    {
        /// <summary>
        /// Reference value that each configuration's MarkParameter is compared against, set once in
        /// the constructor.
        /// </summary>
        private ParameterData _param;
        public EqualToSelectedParameterConfigsChecker(ParameterData param)
        {
            _param = param;
        }
        public List<DeserializedObjectFromFile<SBSortMarkConfiguration>> Provide(List<DeserializedObjectFromFile<SBSortMarkConfiguration>> items)
        {
            if (!items.IsNullOrEmptyIList())
            {
                // Removes entries whose MarkParameter is null, so the Equals call below is never
                // made on a null reference.
                items = items.FindAll(x => x.Item.MarkParameter is object);
                if (!items.IsNullOrEmptyIList())
                {
                    return items.FindAll(x => x.Item.MarkParameter.Equals(_param));
                }
            }
            // Input that fails either check gets a fresh empty list, so callers never receive
            // null.
            return new List<DeserializedObjectFromFile<SBSortMarkConfiguration>>();
        }
    }
}
