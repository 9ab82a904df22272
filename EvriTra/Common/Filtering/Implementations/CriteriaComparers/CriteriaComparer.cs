using System;
using EvriTra.Common.Filtering.Interfaces;

namespace EvriTra.Common.Filtering.Implementations.CriteriaComparers
{
    /// <summary>
    /// A criterion given by its comparison of the item's value with the criterion value.
    /// </summary>
    public class CriteriaComparer<TItem, TParam> : ICriteriaComparer<TItem, TParam, object>
    {
        private readonly Func<object, object, bool> _compare;

        public CriteriaComparer(string guid, string name, Func<object, object, bool> compare)
        {
            Guid = guid;
            Name = name;
            _compare = compare;
        }

        public string Name { get; }
        public string Guid { get; }

        public bool Compare(object itemValue, object criteriaValue) => _compare(itemValue, criteriaValue);
    }

    /// <summary>
    /// The criterion "any value": every item meets it.
    /// </summary>
    public class EmptyCriteriaComparer<TItem, TParam> : CriteriaComparer<TItem, TParam>
    {
        public EmptyCriteriaComparer() : base("00000000-0000-0000-0000-000000000000", "<None>", (itemValue, criteriaValue) => true)
        {
        }
    }
}
