/*
 * Gives a filter whose Belongs override answers true without reading anything, so ValueProvider
 * and CriteriaValueChecker can stay null.
 */
using EvriTra.Common.Filtering.Implementations.CriteriaComparers;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.Common.ValueConverter;
using System.Collections.Generic;

namespace EvriTra.BimCore.Filtering.FiltersBy
{
    /// <summary>
    /// The choice "no filter": every item belongs.
    /// </summary>
    public class EmptyFilterBy<TItem, TParam> : ElementFilterBy<TItem, TParam>
    {
        public EmptyFilterBy()
        {
            Name = "<None>";
            Guid = "00000000-0000-0000-0000-000000000000";
            // Criterias still holds one comparer, and that comparer also accepts every pair of
            // values.
            Criterias = new List<ICriteriaComparer<TItem, TParam, object>> { new EmptyCriteriaComparer<TItem, TParam>() };
            CriteriaValueConverterToApi = new EmptyValueConverter();
            CriteriaValueConverterFromApi = new EmptyValueConverter();
        }

        /// <summary>
        /// Skips the checker, converter, value read and comparer that the base method runs.
        /// </summary>
        public override bool Belongs(TItem item, ICriteriaComparer<TItem, TParam, object> criteria, object criteriaValue) => true;
    }
}
