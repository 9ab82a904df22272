using System.Collections.Generic;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.Common.Filtering.Model
{
    /// <summary>
    /// Three filter rows over the same available filters.
    /// </summary>
    public class FilteringBy3ViewModel<TItem, TParam, TValue> : BindableBase
    {
        public FilterWithBooleanOperationViewModel<TItem, TParam, TValue> Filter1 { get; private set; }

        public FilterWithBooleanOperationViewModel<TItem, TParam, TValue> Filter2 { get; private set; }

        public FilterWithBooleanOperationViewModel<TItem, TParam, TValue> Filter3 { get; private set; }

        /// <summary>
        /// Each row starts on the first available filter (the empty one, when it leads the list).
        /// </summary>
        public static FilteringBy3ViewModel<TItem, TParam, TValue> ConstructFilteringViewModel(List<IFilterBy<TItem, TParam, TValue>> availableFilters)
        {
            FilterWithBooleanOperationViewModel<TItem, TParam, TValue> Row()
            {
                var row = new FilterWithBooleanOperationViewModel<TItem, TParam, TValue>(availableFilters);
                row.SelectedFilter = row.AvailableFilters.Count > 0 ? row.AvailableFilters[0] : null;
                return row;
            }
            return new FilteringBy3ViewModel<TItem, TParam, TValue> { Filter1 = Row(), Filter2 = Row(), Filter3 = Row() };
        }
    }
}
