/*
 * Lets the user choose a library XML file in a file dialog and turns it into a LibraryLocation
 * through the by-file-name provider passed in the arguments, which also receives the injected
 * root-and-external-folders reader. The location is returned only when it has at least one
 * families or extra-files location and the chosen path is not already the storage or original
 * storage location of an existing library. Every other outcome either shows an OK dialog or ends
 * silently, and yields null.
 */
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders.LibraryLocationFiller;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EvriTra.SmartBrowser.DAL.XmlLibraryReaders
{
    /// <summary>
    /// Inputs for one Provide call; ExistingLibraryLocations may be null, which is treated as
    /// having no libraries to compare against.
    /// </summary>
    public class LibraryLocationFromLibraryXMLProviderArgs
    {
        public List<LibraryLocation> ExistingLibraryLocations { get; private set; }
        public string InitialDir { get; private set; }
        public ILibraryLocationByFileNameProvider LibraryLocationByFileNameProvider { get; private set; }

        public LibraryLocationFromLibraryXMLProviderArgs(List<LibraryLocation> existingLibraryLocations, string initialDir, ILibraryLocationByFileNameProvider libraryLocationByFileNameProvider)
        {
            ExistingLibraryLocations = existingLibraryLocations;
            InitialDir = initialDir;
            LibraryLocationByFileNameProvider = libraryLocationByFileNameProvider;
        }
    }

    /// <summary>
    /// Lets the user pick a library xml file and provides the library location read from it
    /// </summary>
    public class LibraryLocationFromLibraryXMLProvider : IExistingLibraryLocationProvider
    {
        private IMessageDialogService _messageDialogService;
        IValueProvider<string, List<RootAndExternalDir>> _xmlRootAndExternalFoldersReader;

        public LibraryLocationFromLibraryXMLProvider(IMessageDialogService messageDialogService, IValueProvider<string, List<RootAndExternalDir>> xmlRootAndExternalFoldersReader)
        {
            _messageDialogService = messageDialogService;
            _xmlRootAndExternalFoldersReader = xmlRootAndExternalFoldersReader;
        }

        public LibraryLocation Provide(LibraryLocationFromLibraryXMLProviderArgs args)
        {
            // Without the by-file-name provider nothing can be built, so the dialog is never shown
            // and null comes back at once.
            if (args.LibraryLocationByFileNameProvider == null) return null;
            OpenFileDialog fileDialog = new OpenFileDialog();
            // A blank or non-existent folder leaves the dialog's default start folder in place.
            if (!string.IsNullOrWhiteSpace(args.InitialDir) && Directory.Exists(args.InitialDir)) fileDialog.InitialDirectory = args.InitialDir;
            fileDialog.Multiselect = false;
            fileDialog.Filter = "XML files (*.xml)|*.xml|All files| *.*";
            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                LibraryLocation loc = args.LibraryLocationByFileNameProvider.Provide(new LibraryLocationByFileNameProviderArgs(fileDialog.FileName, _xmlRootAndExternalFoldersReader));
                // Goes on only when either list of the built location has entries; otherwise the
                // user is told the file holds no valid directory with families.
                if (!CollectionUtils.IsNullOrEmptyIList(loc?.FamiliesLocations) || !CollectionUtils.IsNullOrEmptyIList(loc?.ExtraFilesLocations))
                {
                    // Duplicates are found by plain string equality of the chosen path against
                    // both StorageLocation and OriginalStorageLocation, so the same file written
                    // with different case or separators does not match. A duplicate gets a message
                    // naming the file without its extension.
                    if ((args.ExistingLibraryLocations == null || !args.ExistingLibraryLocations.Any(x => x.StorageLocation == fileDialog.FileName)) &&
                        (args.ExistingLibraryLocations == null || !args.ExistingLibraryLocations.Any(x => x.OriginalStorageLocation == fileDialog.FileName))) return loc;
                    else _messageDialogService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), string.Format(Mui.SmartBrowserMui.GetString("messageLibraryIsAlreadyAvailble"), Path.GetFileNameWithoutExtension(fileDialog.FileName)));
                }
                else _messageDialogService.ShowOkDialog(ConfigAppDomain.GetComponentDisplayName(), string.Format(Mui.SmartBrowserMui.GetString("messageFileDoesNotContainAnyValidDirectoryWithFamilies"), fileDialog.FileName));
            }
            // Reached on cancel, on a location with no folders and on a duplicate.
            return null;
        }
    }
}
