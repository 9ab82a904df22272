using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.Models.BrowserSettings;

namespace EvriTra.SmartBrowser.DAL.XmlLibraryReaders.LibraryLocationFiller
{
    /// <summary>
    /// Builds a library location from a catalogue file (local) or its name (cloud).
    /// </summary>
    public interface ILibraryLocationByFileNameProvider : IValueProvider<LibraryLocationByFileNameProviderArgs, LibraryLocation>
    {
    }
}
