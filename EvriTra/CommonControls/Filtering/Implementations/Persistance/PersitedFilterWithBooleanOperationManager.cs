using EvriTra.Common.Filtering.Model;

namespace EvriTra.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// Moves a filter row between its persisted form and the row the user edits.
    /// </summary>
    public static class PersitedFilterWithBooleanOperationManager<TItem, TParam>
    {
        private static readonly string EmptyFilterGuid = System.Guid.Empty.ToString();

        /// <summary>
        /// Shows the persisted row in the edited one; a row naming no available filter leaves it as it is.
        /// </summary>
        public static void SetValuesByConfig(FilterWithBooleanOperationViewModel<TItem, TParam, object> filter, PersistedFilterWithBooleanOperation persisted)
        {
            var filterBy = persisted == null ? null : filter?.AvailableFilters.Find(x => x.Guid == persisted.FilterGuid);
            if (filterBy == null)
            {
                return;
            }
            filter.SelectedFilter = filterBy;
            filter.SelectedCriteria = filterBy.Criterias?.Find(x => x.Guid == persisted.CriteriaGuid) ?? filter.SelectedCriteria;
            filter.CriteriaValue = persisted.CriteriaValue;
            filter.BooleanOperation = persisted.BooleanOperation;
        }

        /// <summary>
        /// The persisted form of the edited row; a row on the empty filter names no filter.
        /// </summary>
        public static PersistedFilterWithBooleanOperation Convert(FilterWithBooleanOperationViewModel<TItem, TParam, object> filter)
        {
            bool isSet = filter?.SelectedFilter != null && filter.SelectedCriteria != null && filter.SelectedFilter.Guid != EmptyFilterGuid;
            return new PersistedFilterWithBooleanOperation
            {
                FilterGuid = isSet ? filter.SelectedFilter.Guid : null,
                CriteriaGuid = isSet ? filter.SelectedCriteria.Guid : null,
                CriteriaValue = isSet ? filter.CriteriaValue : null,
                BooleanOperation = filter?.BooleanOperation ?? FilterBooleanOperation.And,
            };
        }
    }
}
