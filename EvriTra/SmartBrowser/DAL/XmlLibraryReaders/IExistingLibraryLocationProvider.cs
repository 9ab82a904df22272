using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.Models.BrowserSettings;

namespace EvriTra.SmartBrowser.DAL.XmlLibraryReaders
{
    /// <summary>
    /// Gives the location of an existing library catalogue the user picks.
    /// </summary>
    public interface IExistingLibraryLocationProvider : IValueProvider<LibraryLocationFromLibraryXMLProviderArgs, LibraryLocation>
    {
    }
}
