/*
 * Builds a LibraryLocation for a library XML file from the root and extra-files folders read out
 * of that file. The local provider stops there. The cloud provider then looks up a bucket by the
 * location's storage name and turns the location into a remote one, or returns null when no bucket
 * matches. Both providers return null when no folder reader is supplied or when the reader yields
 * no entries.
 */
using System.Collections.Generic;
using System.Linq;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Utilities;
using EvriTra.SmartBrowser.Common.Constants;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.Utilities;

namespace EvriTra.SmartBrowser.DAL.XmlLibraryReaders.LibraryLocationFiller
{
    public class LibraryLocationByFileNameProviderArgs
    {
        public string FilePath { get; private set; }
        public IValueProvider<string, List< RootAndExternalDir > > XmlRootAndExternalFoldersReader { get; private set; }

        public LibraryLocationByFileNameProviderArgs(
            string filePath,
            IValueProvider<string, List< RootAndExternalDir > > xmlRootAndExternalFoldersReader)
        {
            FilePath = filePath;
            XmlRootAndExternalFoldersReader = xmlRootAndExternalFoldersReader;
        }
    }

    public class CloudLibraryLocationProvider : ILibraryLocationByFileNameProvider
    {
        public LibraryLocation Provide(LibraryLocationByFileNameProviderArgs args)
        {
            LibraryLocation libraryLocation = null;

            // Without a folder reader there is nothing to fill the location from, so null is
            // returned.
            if (args.XmlRootAndExternalFoldersReader == null)
                return libraryLocation;

            var rootAndExternalDirs = args.XmlRootAndExternalFoldersReader.Provide(args.FilePath);

            if(!rootAndExternalDirs.IsNullOrEmptyIList())
            {
                libraryLocation = new LibraryLocation(args.FilePath);

                foreach (var roots in rootAndExternalDirs)
                {
                    // Each folder is added only once. A repeated root is skipped, and an
                    // extra-files folder is added only if it is new and exists on disk.
                    if (!libraryLocation.FamiliesLocations.Any(x => x == roots.Root))
                        libraryLocation.FamiliesLocations.Add(roots.Root);

                    if (!libraryLocation.ExtraFilesLocations.Any(x => x == roots.External)
                        && roots.External.DirectoryExists())
                        libraryLocation.ExtraFilesLocations.Add(roots.External);
                }

                // The bucket is looked up by the location's storage name, and the first match
                // supplies the id and the workspace.
                var buckets = BucketUtility.GetBucketsByName(libraryLocation.StorageName);
                if (buckets != null && buckets.Count > 0)
                {
                    var bucket = buckets.FirstOrDefault();

                    libraryLocation.ID = bucket._id;
                    libraryLocation.WorkspaceId = bucket.workspace;
                    libraryLocation.StorageType = LibraryStorageType.Remote;
                    // The storage location is rebuilt as the buckets address plus the storage
                    // name, the same form used for locations built from buckets.
                    libraryLocation.StorageLocation = BucketConstants.FullBucketsAdress + libraryLocation.StorageName;
                }
                else
                {
                    // Without a matching bucket no location is returned, even though folders were
                    // found.
                    return null;
                }
            }

            return libraryLocation;
        }
    }

    public class LocalLibraryLocationProvider : ILibraryLocationByFileNameProvider
    {
        public LibraryLocation Provide(LibraryLocationByFileNameProviderArgs args)
        {
            LibraryLocation libraryLocation = null;

            if (args.XmlRootAndExternalFoldersReader == null)
                return libraryLocation;

            var rootAndExternalDirs = args.XmlRootAndExternalFoldersReader.Provide(args.FilePath);

            if (!rootAndExternalDirs.IsNullOrEmptyIList())
            {
                libraryLocation = new LibraryLocation(args.FilePath);

                foreach (var roots in rootAndExternalDirs)
                {
                    // Folders are de-duplicated the same way as in the cloud provider, and an
                    // extra-files folder that does not exist on disk is dropped.
                    if (!libraryLocation.FamiliesLocations.Any(x => x == roots.Root))
                        libraryLocation.FamiliesLocations.Add(roots.Root);

                    if (!libraryLocation.ExtraFilesLocations.Any(x => x == roots.External)
                        && roots.External.DirectoryExists())
                        libraryLocation.ExtraFilesLocations.Add(roots.External);
                }
            }

            return libraryLocation;
        }
    }
}
