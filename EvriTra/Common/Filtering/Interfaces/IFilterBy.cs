using System.Collections.Generic;
using EvriTra.Common.ValueChecking;
using EvriTra.Common.ValueConverter;
using EvriTra.Common.ValueProviders.Interfaces;

namespace EvriTra.Common.Filtering.Interfaces
{
    /// <summary>
    /// Filtering of items by the value of one parameter: how the value is read, the criteria it
    /// can be compared with, and how a criterion value is checked and converted to and from the
    /// host's units.
    /// </summary>
    public interface IFilterBy<TItem, TParam, TValue>
    {
        string Name { get; set; }
        string Guid { get; set; }
        List<ICriteriaComparer<TItem, TParam, TValue>> Criterias { get; set; }
        IValueGeterAndSetter<TItem, TParam, TValue> ValueProvider { get; set; }
        IValueCheckForObject CriteriaValueChecker { get; set; }
        IValueConverter<object, object> CriteriaValueConverterToApi { get; set; }
        IValueConverter<object, object> CriteriaValueConverterFromApi { get; set; }

        /// <summary>
        /// Whether the item's value meets the criterion with the criterion value as the user
        /// entered it.
        /// </summary>
        bool Belongs(TItem item, ICriteriaComparer<TItem, TParam, TValue> criteria, TValue criteriaValue);
    }
}
