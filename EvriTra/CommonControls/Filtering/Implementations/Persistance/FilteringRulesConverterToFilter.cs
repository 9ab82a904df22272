using System.Collections.Generic;
using System.Linq;
using EvriTra.Common.Filtering.Interfaces;

namespace EvriTra.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// Builds a working filter from persisted rules and the filters available for the items.
    /// </summary>
    public static class FilteringRulesConverterToFilter<TItem, TParam>
    {
        /// <summary>
        /// Null when no row names an available filter.
        /// </summary>
        public static FilterWithBooleanOperations<TItem, TParam> ConstructFilter(PersistedFilteringRules rules, List<IFilterBy<TItem, TParam, object>> availableFilters)
        {
            var filter = new FilterWithBooleanOperations<TItem, TParam>();
            foreach (var row in rules?.Filters ?? new PersistedFilterWithBooleanOperation[0])
            {
                var filterBy = availableFilters?.Find(x => !string.IsNullOrEmpty(row?.FilterGuid) && x.Guid == row.FilterGuid);
                if (filterBy != null)
                {
                    filter.Rows.Add((filterBy, filterBy.Criterias?.FirstOrDefault(c => c.Guid == row.CriteriaGuid), row.CriteriaValue, row.BooleanOperation));
                }
            }
            return filter.Rows.Count > 0 ? filter : null;
        }
    }

    public class FilterWithBooleanOperations<TItem, TParam>
    {
        public List<(IFilterBy<TItem, TParam, object> FilterBy, ICriteriaComparer<TItem, TParam, object> Criteria, object Value, FilterBooleanOperation Operation)> Rows { get; } =
            new List<(IFilterBy<TItem, TParam, object>, ICriteriaComparer<TItem, TParam, object>, object, FilterBooleanOperation)>();

        /// <summary>
        /// Rows are joined from the first to the last, each by its own operation.
        /// </summary>
        public bool Belongs(TItem item)
        {
            bool result = true;
            for (int i = 0; i < Rows.Count; i++)
            {
                bool rowResult = Rows[i].FilterBy.Belongs(item, Rows[i].Criteria, Rows[i].Value);
                result = i == 0 ? rowResult : Rows[i].Operation == FilterBooleanOperation.Or ? result || rowResult : result && rowResult;
            }
            return result;
        }
    }
}
