namespace EvriTra.Common.Filtering.Interfaces
{
    /// <summary>
    /// Tells whether an item's value meets a criterion value (contains it, is greater, ...).
    /// </summary>
    public interface ISearchFilter<T>
    {
        string Name { get; set; }
        string Guid { get; set; }

        bool Belongs(T item, T criteria);
    }
}
