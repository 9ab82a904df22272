/*
 * Declares a provider that maps library status arguments to a LibraryStatus and whose cached
 * results can be cleared through ResetCache.
 */
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.Utilities;
using EvriTra.Repository.Data.Xml.Interfaces;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.DAL.XmlLibraryStatusProviders
{
    public interface IXmlLibrarySynchronizationStatusProvider : IValueProvider<LibraryStatusProviderArgs, LibraryStatus>
    {
        void ResetCache();
    }
}
