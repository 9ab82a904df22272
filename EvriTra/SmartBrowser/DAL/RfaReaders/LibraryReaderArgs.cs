/*
 * Bundles, in one object whose values are fixed after construction, what a library reader needs:
 * how to read, which library, the families and extra-files folders, the browser libraries
 * configuration, the library's synchronization status and its XML information.
 */
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.DAL.RfaReaders
{
    public class LibraryReaderArgs
    {
        public ReaderMode Mode { get; private set; }
        public LibraryLocation LibLocation { get; private set; }
        public string FamiliesDir { get; private set; }
        public string ExtraFilesDirectory { get; private set; }
        public BrowserLibrariesConfiguration Config { get; private set; }
        public LibraryStatus LibrarySynchronizationStatus { get; private set; }
        public XmlInformation LibInformation { get; private set; }
        /// <summary>
        /// Every value is set only here, and the private setters stop code outside the class from
        /// changing the arguments once they are built.
        /// </summary>
        public LibraryReaderArgs(ReaderMode mode, LibraryLocation libLocation, string familiesDirectory, string extraFilesDirectory,
            BrowserLibrariesConfiguration config, LibraryStatus librarySynchronizationStatus, XmlInformation libInformation)
        {
            Mode = mode;
            LibLocation = libLocation;
            FamiliesDir = familiesDirectory;
            ExtraFilesDirectory = extraFilesDirectory;
            Config = config;
            LibrarySynchronizationStatus = librarySynchronizationStatus;
            LibInformation = libInformation;
        }
    }
}
