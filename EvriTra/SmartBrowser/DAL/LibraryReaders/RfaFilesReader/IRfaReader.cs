using EvriTra.Common.ValueProviders.Interfaces;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
    /// <summary>
    /// Reads a library's family files into its catalogue (reader, synchronizer, cloud connector).
    /// </summary>
    public interface IRfaReader : IValueProvider<RfaReaderArgs, RfaReaderResult>
    {
    }
}
