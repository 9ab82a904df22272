/*
 * Declares synchronous and Task-based forms of one renumbering operation on a Families library.
 * Both take the repository alongside the library and return a success flag.
 */
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Threading.Tasks;

namespace EvriTra.SmartBrowser.DAL.FamilyManagers
{
    public interface ILibraryElementsNumberer
    {
        bool RenumberLibraryElements(IRepository<Families> libRepository, Families lib);
    }

    public interface ILibraryElementsNumbererAsync
    {
        Task<bool> RenumberLibraryElements(IRepository<Families> libRepository, Families lib);
    }
}
