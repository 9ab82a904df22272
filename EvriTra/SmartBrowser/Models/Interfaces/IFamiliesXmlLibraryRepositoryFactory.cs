using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.Models.Interfaces
{
    /// <summary>
    /// Builds the repository of a library's catalogue (its families) from the library location.
    /// </summary>
    public interface IFamiliesXmlLibraryRepositoryFactory
    {
        IRepository<Families> Construct(LibraryLocation libraryLocation);
    }
}
