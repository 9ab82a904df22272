namespace EvriTra.Common.Filtering.Interfaces
{
    /// <summary>
    /// One criterion a filter offers for the values of TParam on TItem, e.g. "Contains".
    /// </summary>
    public interface ICriteriaComparer<TItem, TParam, TValue>
    {
        string Name { get; }
        string Guid { get; }

        /// <summary>
        /// Whether the item's value meets the criterion with the given criterion value.
        /// </summary>
        bool Compare(TValue itemValue, TValue criteriaValue);
    }
}
