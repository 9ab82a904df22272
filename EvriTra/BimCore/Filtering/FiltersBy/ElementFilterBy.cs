using System.Collections.Generic;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.Common.ValueChecking;
using EvriTra.Common.ValueConverter;
using EvriTra.Common.ValueProviders.Interfaces;

namespace EvriTra.BimCore.Filtering.FiltersBy
{
    /// <summary>
    /// Filters items by the value ValueProvider reads from them.
    /// </summary>
    public class ElementFilterBy<TItem, TParam> : IFilterBy<TItem, TParam, object>
    {
        public string Name { get; set; }
        public string Guid { get; set; }
        public List<ICriteriaComparer<TItem, TParam, object>> Criterias { get; set; } = new List<ICriteriaComparer<TItem, TParam, object>>();
        public IValueGeterAndSetter<TItem, TParam, object> ValueProvider { get; set; }
        public IValueCheckForObject CriteriaValueChecker { get; set; }
        public IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }
        public IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; }

        /// <summary>
        /// The criterion value is checked, then converted to the host's units, and compared with
        /// the item's value. A value the checker refuses meets nothing.
        /// </summary>
        public virtual bool Belongs(TItem item, ICriteriaComparer<TItem, TParam, object> criteria, object criteriaValue)
        {
            if (criteria == null)
                return true;
            if (CriteriaValueChecker != null && !CriteriaValueChecker.Check(criteriaValue))
                return false;
            var apiCriteriaValue = CriteriaValueConverterToApi != null ? CriteriaValueConverterToApi.Convert(criteriaValue) : criteriaValue;
            var itemValue = ValueProvider?.Provide(item);
            return criteria.Compare(itemValue, apiCriteriaValue);
        }

        public override string ToString() => Name;
    }
}
