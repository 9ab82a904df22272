/*
 * Holds the state of one filter row for binding. Choosing a filter also refreshes the row's
 * criterion list and picks that filter's first criterion, so the filter and the criterion always
 * change together. The criterion value is kept as the text the user typed.
 */
using System.Collections.Generic;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.CommonControls.Filtering.Implementations.Persistance;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.Common.Filtering.Model
{
    /// <summary>
    /// One filter row as the user edits it: the filter (a parameter), its criterion, the criterion
    /// value and how the row joins the rows before it.
    /// </summary>
    public class FilterWithBooleanOperationViewModel<TItem, TParam, TValue> : BindableBase
    {
        private IFilterBy<TItem, TParam, TValue> _selectedFilter;
        private ICriteriaComparer<TItem, TParam, TValue> _selectedCriteria;
        private string _criteriaValue;
        private FilterBooleanOperation _booleanOperation;

        public FilterWithBooleanOperationViewModel(List<IFilterBy<TItem, TParam, TValue>> availableFilters)
        {
            // A null list becomes an empty one, so callers can check AvailableFilters.Count
            // without a null check.
            AvailableFilters = availableFilters ?? new List<IFilterBy<TItem, TParam, TValue>>();
        }

        public List<IFilterBy<TItem, TParam, TValue>> AvailableFilters { get; }

        /// <summary>
        /// Choosing a filter offers its criteria and picks the first.
        /// </summary>
        public IFilterBy<TItem, TParam, TValue> SelectedFilter
        {
            get => _selectedFilter;
            set
            {
                if (SetProperty(ref _selectedFilter, value))
                {
                    // Criterias is worked out from SelectedFilter and has no setter of its own, so
                    // bindings only reread it when it is named here.
                    OnPropertyChanged(nameof(Criterias));
                    // If the filter is null or has no criteria, the selection becomes null. For
                    // example, null?.Count gives null, and null > 0 is false.
                    SelectedCriteria = value?.Criterias?.Count > 0 ? value.Criterias[0] : null;
                }
            }
        }

        public List<ICriteriaComparer<TItem, TParam, TValue>> Criterias => SelectedFilter?.Criterias;

        public ICriteriaComparer<TItem, TParam, TValue> SelectedCriteria
        {
            get => _selectedCriteria;
            set => SetProperty(ref _selectedCriteria, value);
        }

        public string CriteriaValue
        {
            get => _criteriaValue;
            set => SetProperty(ref _criteriaValue, value);
        }

        public FilterBooleanOperation BooleanOperation
        {
            get => _booleanOperation;
            set => SetProperty(ref _booleanOperation, value);
        }
    }
}
