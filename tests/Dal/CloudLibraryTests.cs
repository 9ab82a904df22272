/*
 * Tests against the CloudServerFixture server. They list the signed-in user's buckets as cloud
 * library locations, read a local folder of family files into a new bucket, and map a downloaded
 * library XML back to its bucket by file name. Each test signs in through the fixture and logs out
 * in finally, because ApiClient.GetInstance hands out one shared client and an open session would
 * carry into the next test. The fixture is shared by the whole collection, so a test that creates
 * a bucket deletes it again.
 */
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Constants;
using EvriTra.SmartBrowser.DAL.BrowserSettingsRepository;
using EvriTra.SmartBrowser.DAL.LibraryReaders.Cloud;
using EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using EvriTra.SmartBrowser.DAL.RfaReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders.LibraryLocationFiller;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Tests.Common016;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Dal
{
    /// <summary>
    /// Libraries kept on the cloud library server (the stand-in on this machine): listing them
    /// as library locations and reading a folder of family files into a new one.
    /// </summary>
    [Collection(nameof(CloudServerFixture))]
    public class CloudLibraryTests
    {
        private readonly CloudServerFixture _cloud;

        /// <summary>
        /// xUnit passes in the collection's single fixture instance.
        /// </summary>
        public CloudLibraryTests(CloudServerFixture cloud)
        {
            _cloud = cloud;
        }

        [Fact]
        public void CloudLibraries_AreTheSignedInUsersBuckets()
        {
            _cloud.SignIn();
            try
            {
                // The configuration is built on a CloudReader, so the available libraries come
                // from the server, not from a local settings file.
                var config = new CloudLibrariesConfigFactory().SetCloudReader(new CloudReader()).Construct().Load();

                // Doors is u1's bucket with full rights and Walls is one with browse only in
                // another workspace; both must be listed.
                var doors = config.AvailableLibraries.Single(l => l.ID == CloudServerFixture.Doors);
                Assert.Equal(LibraryStorageType.Cloud, doors.StorageType);
                // StorageLocation is the buckets address followed by the bucket name.
                Assert.Equal(BucketConstants.FullBucketsAdress + "Doors", doors.StorageLocation);
                Assert.Contains(config.AvailableLibraries, l => l.ID == CloudServerFixture.Walls);
            }
            finally
            {
                ApiClient.GetInstance().Logout();
            }
        }

        [Fact]
        public void ReadLibrary_IntoANewCloudLibraryCreatesItsBucketWithTheLibraryXml()
        {
            _cloud.SignIn();
            LibraryLocation location = null;
            using (var library = new TestLibrary())
            {
                try
                {
                    library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                    library.AddFamily(@"Windows\Window B.rfa", "Windows", -2000014, ("1200 x 1500", 1.2, "Pine"));
                    // An empty ID marks a library that has no bucket yet. The bucket name is the
                    // part of StorageLocation after the buckets address, and the bucket is created
                    // in workspace w1.
                    location = new LibraryLocation
                    {
                        ID = "",
                        StorageType = LibraryStorageType.Remote,
                        StorageLocation = BucketConstants.FullBucketsAdress + "Studio Doors",
                        WorkspaceId = "w1",
                        FamiliesLocations = new List<string> { library.FamiliesDir },
                        ExtraFilesLocations = new List<string> { library.ExtraDir },
                    };

                    // After the read, location.ID must be filled with the new bucket's id, and the
                    // library XML must be loadable from the cloud location.
                    var result = library.Reader().Provide(new LibraryReaderArgs(ReaderMode.ReadLibrary, location,
                        library.FamiliesDir, library.ExtraDir, new BrowserLibrariesConfiguration(), LibraryStatus.UpToDate,
                        new XmlInformation { Version = EvriTra.Revit.SmartBrowser.SBGlobalConstants.XML_Version }));

                    Assert.Equal(ReadStatus.Success, result.State);
                    Assert.False(string.IsNullOrEmpty(location.ID));
                    Assert.Equal("Studio Doors", ApiClient.GetInstance().Buckets().Get(location.ID).data.name);
                    var families = new FamiliesXmlLibraryRepositoryFactory().Construct(location).Load();
                    // The names are sorted because the order in the XML is not checked.
                    Assert.Equal(new[] { "Door A", "Window B" }, families.Family.Select(f => f.FamilyName).OrderBy(n => n));
                }
                finally
                {
                    // The bucket goes again, so the server's libraries stay as the other cloud tests expect them.
                    if (!string.IsNullOrEmpty(location?.ID)) ApiClient.GetInstance().Buckets().Delete(location.ID);
                    // Logging out after the delete keeps the session open until the bucket is
                    // gone.
                    ApiClient.GetInstance().Logout();
                }
            }
        }

        [Fact]
        public void CloudLibraryLocation_IsTheBucketNamedAsTheDownloadedLibraryXml()
        {
            _cloud.SignIn();
            using (var library = new TestLibrary())
            {
                try
                {
                    library.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                    // A local read produces the library XML, which is then copied under two file
                    // names.
                    library.Read(ReaderMode.ReadLibrary);
                    // One copy is named after an existing bucket, Doors; the other after no
                    // bucket, Stairs.
                    var downloaded = Path.Combine(library.Root, "Doors.xml");
                    var unknown = Path.Combine(library.Root, "Stairs.xml");
                    File.Copy(library.XmlPath, downloaded);
                    File.Copy(library.XmlPath, unknown);

                    // The bucket is picked by the XML's file name. FamiliesLocations come from the
                    // folders read out of the XML.
                    var location = new CloudLibraryLocationProvider().Provide(new LibraryLocationByFileNameProviderArgs(downloaded, new XmlRootAndExternalFoldersReader()));

                    Assert.Equal(CloudServerFixture.Doors, location.ID);
                    Assert.Equal(LibraryStorageType.Cloud, location.StorageType);
                    Assert.Equal(BucketConstants.FullBucketsAdress + "Doors", location.StorageLocation);
                    Assert.Equal(new[] { library.FamiliesDir }, location.FamiliesLocations);
                    // No bucket is named Stairs, so the provider returns null rather than a
                    // location.
                    Assert.Null(new CloudLibraryLocationProvider().Provide(new LibraryLocationByFileNameProviderArgs(unknown, new XmlRootAndExternalFoldersReader())));
                }
                finally
                {
                    ApiClient.GetInstance().Logout();
                }
            }
        }
    }
}
