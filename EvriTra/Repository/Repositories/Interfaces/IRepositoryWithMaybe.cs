namespace EvriTra.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A source of a list of items, as IGetRepositoryWithMaybe.
    /// </summary>
    public interface IRepositoryWithMaybe<T> : IGetRepositoryWithMaybe<T>
    {
    }
}
