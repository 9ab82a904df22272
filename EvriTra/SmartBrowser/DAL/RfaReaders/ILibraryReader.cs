using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;

namespace EvriTra.SmartBrowser.DAL.RfaReaders
{
    /// <summary>
    /// Reads or synchronizes a library by reader mode.
    /// </summary>
    public interface ILibraryReader : IValueProvider<LibraryReaderArgs, RfaReaderResult>
    {
    }
}
