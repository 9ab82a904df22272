/*
 * Builds a repository of family library data for a library location. It uses a cloud-backed
 * repository for remote storage and a file-backed one otherwise. Both kinds parse XML with the
 * same deserialize function and use DefaultFamiliesFactory to supply an empty Families object. Any
 * exception during construction makes Construct return null instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Repository.Data.Xml.Implemantations;
using EvriTra.Repository.Data.Xml.Interfaces;
using EvriTra.Repository.Repositories.Implementations;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.Revit.SmartBrowser.Repositiries;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Models.Interfaces;
using EvriTra.Utilities.WebUtils;

namespace EvriTra.SmartBrowser.DAL.XmlLibraryReaders
{
    public class FamiliesXmlLibraryRepositoryFactory : IFamiliesXmlLibraryRepositoryFactory
    {
        public IRepository< Models.FamilyLibrary.Families > Construct(LibraryLocation libraryLocation)
        {
            try
            {
                // This list is passed to the local reader empty; nothing adds to it here.
                var additionalReaders = new List< IXmlReader<Models.FamilyLibrary.Families> >();

                IXmlReader< Models.FamilyLibrary.Families > reader;
                IRepository<Models.FamilyLibrary.Families > rep;
                if (libraryLocation.StorageType == LibraryStorageType.Remote)
                {
                    // Only the first families location and the first extra-files location go to
                    // the cloud reader; an empty list becomes an empty string.
                    var paremeters = new Dictionary<string, object>
                    {
                        { "LibraryStorageType" , libraryLocation.StorageType },
                        { "ID", libraryLocation.ID },
                        { "FamiliesLocations", libraryLocation.FamiliesLocations.Count() > 0 ? libraryLocation.FamiliesLocations[0] : ""},
                        { "ExtraFilesLocations", libraryLocation.ExtraFilesLocations.Count() > 0 ? libraryLocation.ExtraFilesLocations[0] : ""}
                    };

                    // The reader carries the location's bucket identity and descriptive fields; no
                    // load or save processing functions are set.
                    reader = new XmlCloudReader< Models.FamilyLibrary.Families  >()
                    {
                        Url = libraryLocation.StorageLocation.RTrim(),
                        BucketName = libraryLocation.StorageLocation.LastPart(),
                        PublicBucket = libraryLocation.IsPublic,
                        BucketId =  libraryLocation.ID,
                        OriginalXMLPath = libraryLocation.OriginalStorageLocation,
                        Image = libraryLocation.Image,
                        Description = libraryLocation.Description,
                        CompanyName = libraryLocation.CompanyName,
                        Notes = libraryLocation.Notes,
                        Workspace = libraryLocation.WorkspaceId,
                        LoadProcessingFunc = null,
                        SaveProcessingFunc = null,
                        DeserializeFunc = FamiliesRepositoryBySerializationAndParsing.ParseXMLByXDocumentAndLinque,
                        Api = ApiClient.GetInstance()
                    };

                    (reader as XmlCloudReader<Models.FamilyLibrary.Families>)?.SetProperties(paremeters);

                    ((XmlCloudReader<Models.FamilyLibrary.Families>)reader).OnIdChanged = bucketId =>
                    {
                        // When the reader reports a new bucket id, the library location passed in
                        // is updated in place, so the caller's object keeps the current id.
                        libraryLocation.ID = bucketId;
                    };

                    // The repository is given the same reader and deserialize function that the
                    // reader uses.
                    rep = new XmlCloudRepository<Models.FamilyLibrary.Families>(
                        libraryLocation.StorageLocation.RTrim(), reader, new DefaultFamiliesFactory(),
                        null, null, FamiliesRepositoryBySerializationAndParsing.ParseXMLByXDocumentAndLinque);
                }
                else
                {
                    // For local storage, both the reader and the repository point at the storage
                    // location path. The repository is set up step by step with that reader, the
                    // default provider and the deserialize function.
                    reader = new XmlFullReaderAdditionalReaders< Models.FamilyLibrary.Families >(libraryLocation.StorageLocation, additionalReaders, false, true);
                    rep = XmlFileRepository<Models.FamilyLibrary.Families>
                        .Create(libraryLocation.StorageLocation)
                        .SetReader(reader)
                        .SetDefaultProvider(new DefaultFamiliesFactory())
                        .SetManualDeserializeFunc(FamiliesRepositoryBySerializationAndParsing.ParseXMLByXDocumentAndLinque);
                }

                return rep;
            }
            catch
            {
                // Callers must handle a null repository, which stands for any failure while
                // building.
                return null;
            }
        }
    }

    public class DefaultFamiliesFactory : IFactory<Models.FamilyLibrary.Families>
    {
        /// <summary>
        /// Returns a Families object with an empty family list rather than a null one, so an empty
        /// library can be enumerated without a null check.
        /// </summary>
        public Models.FamilyLibrary.Families Construct()
        {
            return new Models.FamilyLibrary.Families
            {
                Family = new List<oFamily>()
            };
        }
    }
}
