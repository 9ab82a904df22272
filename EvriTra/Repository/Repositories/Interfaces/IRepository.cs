namespace EvriTra.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A store of one item: Load gives the stored item (or a default), Save writes it, Delete
    /// removes the store. Save and Delete return false when nothing was written.
    /// </summary>
    public interface IRepository<T>
    {
        T Load();
        bool Save(T item);
        bool Delete();
        void SetAccessMode(AccessType mode);
        AccessType GetAccessMode();
    }
}
