/*
 * Converts cloud bucket records into remote library locations, one per bucket in input order,
 * copying identity, storage, descriptive and size fields.
 */
using System.Collections.Generic;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Constants;
using EvriTra.SmartBrowser.Models.BrowserSettings;

namespace EvriTra.SmartBrowser.DAL.Utilities
{
    public class LibraryLocationUtilities
    {
        public static List<LibraryLocation> GetLibraryLocations(List<Bucket> buckets)
        {
            var libraryLocations = new List<LibraryLocation>();

            foreach (var bucket in buckets)
            {
                var libLocation = new LibraryLocation();

                libLocation.ID = bucket._id;
                libLocation.StorageType = LibraryStorageType.Remote;
                // The storage location is the fixed buckets address joined directly to the bucket
                // name, with no separator added here.
                libLocation.StorageLocation = BucketConstants.FullBucketsAdress + bucket.name;
                libLocation.StorageName = bucket.name;

                libLocation.Image = bucket.image;
                libLocation.CompanyName = bucket.company;
                libLocation.PersonCreated = bucket.founder.email;

                // Timestamps are parsed from the bucket's strings using the current culture's date
                // rules.
                libLocation.CreatedAt = System.DateTime.Parse(bucket.createdAt);
                libLocation.UpdatedAt = System.DateTime.Parse(bucket.updatedAt);
                libLocation.Description = bucket.description;
                libLocation.Notes = bucket.notes;

                // A bucket with no storage data gets zero elements and zero size instead of
                // failing.
                libLocation.NumbOfElements = bucket.storage?.objectCount ?? 0;
                libLocation.Size = (long)(bucket.storage?.spaceUsed ?? 0);

                libLocation.WorkspaceId = bucket.workspace;

                libraryLocations.Add(libLocation);
            }

            return libraryLocations;
        }
    }
}
