/*
 * Declares a provider of BrowserLibrariesConfiguration that holds two swappable repositories, a
 * local one and a company one, and can mark a given LibraryLocation as active.
 */
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Models.BrowserSettings;

namespace EvriTra.SmartBrowser.DAL.BrowserSettingsRepository
{
    public interface ISmartBrowserLibraresConfigurationProvider : IProvider<BrowserLibrariesConfiguration>
    {
        IRepository<BrowserLibrariesConfiguration> LocalRepository { get; set; }
        IRepository<BrowserLibrariesConfiguration> CompanyRepository { get; set; }

        void SetActive(LibraryLocation libraryLocation);
    }
}
