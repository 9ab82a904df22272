namespace EvriTra.Revit.SmartBrowserDock.Common.Searching
{
    /// <summary>
    /// A filter is used alone to filter a single element of type T. If a list needs to be
    /// filtered by those filters, then required combination of those filters must 
    /// be created and provided
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ISearchFilter<T>
    {
        /// <summary>
        /// The item and the criteria share type T; the answer concerns that single item only.
        /// </summary>
        bool Belongs(T item, T criteria);
    }
}
