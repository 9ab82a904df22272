/*
 * Declares asynchronous collection of the distinct categories found in a Families library.
 */
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.LibraryControllers
{
    public interface ILibraryCategoriesProvider
    {
        Task<HashSet<CategoryNameAndId>> CollectCategories(Families lib);
    }
}
