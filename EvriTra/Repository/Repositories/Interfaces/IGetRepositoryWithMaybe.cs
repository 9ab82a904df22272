using System.Collections.Generic;

namespace EvriTra.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A read-only source of a list of items.
    /// </summary>
    public interface IGetRepositoryWithMaybe<T>
    {
        List<T> Get();
    }
}
