/*
 * Bundles the inputs for one library read into properties that only the constructor sets. Of
 * these, RfaCloudConnector.Provide reads only LibLocation, which it passes to the repository
 * factory.
 */
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.Interfaces;

namespace EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
    public class RfaReaderArgs
    {
        public LibraryLocation LibLocation { get; private set; }
        public string FamiliesDir { get; private set; }
        public string ExtraFilesDirectory { get; private set; }
        public XmlInformation  XmlInfo { get; private set;  }
        public BrowserLibrariesConfiguration Config { get; private set;  }
        public LibraryStatus LibrarySynchronizationStatus { get; private set; }

        /// <summary>
        /// Stores each argument as given, with no null or value checks.
        /// </summary>
        public RfaReaderArgs(LibraryLocation libLocation, 
                                string familiesDirectory,
                                string extraFilesDirectory,
                                XmlInformation xmlInfo, 
                                BrowserLibrariesConfiguration config,
                                LibraryStatus librarySynchronizationStatus)
        {
            LibLocation = libLocation;
            FamiliesDir = familiesDirectory;
            ExtraFilesDirectory = extraFilesDirectory; 
            XmlInfo = xmlInfo;
            Config = config;
            LibrarySynchronizationStatus = librarySynchronizationStatus;
        }

    }
}
