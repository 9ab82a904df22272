using System.Collections.Generic;
using EvriTra.Repository.Common;

namespace EvriTra.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Items kept one per file in a folder, each named by its file.
    /// </summary>
    public interface IItemsFilesRepository<T>
    {
        List<DeserializedObjectFromFile<T>> LoadAll();

        string GetFilePath(string name);

        bool Save(T item, string filePath);

        bool Delete(string filePath);
    }
}
