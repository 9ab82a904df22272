/*
 * Signs in through the shared fixture, puts a test library on the server as bucket `Studio`, and
 * checks that the library connector downloads it and unpacks it into a local folder that reads
 * back as a library. Further tests check that the bucket selector rebuilds its groups from login
 * and logout events. They also check that the bucket filters list a workspace's libraries and the
 * user's favourites. Because every test uses the `ApiClient` singleton and the fixture's store,
 * each one signs out in `finally` and removes the bucket or favourite it added.
 */
using EvriTra.Common.Events.ExternalApplication;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.DAL.BucketGroupSelector;
using EvriTra.SmartBrowser.DAL.LibraryReaders.Cloud;
using EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.DAL.XmlLibraryConnector.Cloud;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Tests.Common016;
using Newtonsoft.Json.Linq;
using Prism.Events;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Dal
{
    /// <summary>
    /// Cloud libraries on the stand-in server taken down to this machine and read as local
    /// libraries, the workspace groups a browser offers, and the filters that list a group's libraries.
    /// </summary>
    [Collection(nameof(CloudServerFixture))]
    public class CloudDownloadTests
    {
        /// <summary>
        /// Id of the bucket that `PutBucket` creates; it is internal so other test classes can
        /// place the same bucket.
        /// </summary>
        internal const string Studio = "5f00000000000000000000c1";

        private readonly CloudServerFixture _cloud;

        public CloudDownloadTests(CloudServerFixture cloud)
        {
            _cloud = cloud;
        }

        [Fact]
        public void DownloadedLibrary_IsReadAsALocalLibrary()
        {
            _cloud.SignIn();
            using (var source = new TestLibrary())
            using (var local = new TestLibrary())
            {
                try
                {
                    // Each family is added with its relative path, category name, category id and
                    // one type (name, a number and a material); the source is then read so that
                    // its library XML exists before it is copied to the server.
                    source.AddFamily(@"Doors\Door A.rfa", "Doors", -2000023, ("900 x 2100", 0.9, "Oak"));
                    source.AddFamily(@"Windows\Window B.rfa", "Windows", -2000014, ("1200 x 1500", 1.2, "Pine"));
                    source.Read(ReaderMode.ReadLibrary);
                    PutBucket(_cloud, source);

                    // The connector downloads the bucket's zip into the output folder and unpacks
                    // it; the zip is deleted afterwards, which the next asserts check.
                    var done = new LibraryConnector().Execute(new LibraryConnectorArgs { BucketId = Studio, OutputPath = local.FamiliesDir }, out var errors);

                    Assert.True(done, string.Join("; ", errors ?? new List<string>()));
                    Assert.False(File.Exists(Path.Combine(local.FamiliesDir, Studio + ".zip")));
                    Assert.True(File.Exists(Path.Combine(local.FamiliesDir, "Doors", "Door A.rfa")));
                    Assert.Equal(ReadStatus.Success, local.Read(ReaderMode.ReadLibrary).State);
                    Assert.Equal(new[] { "Door A", "Window B" }, local.LoadLibrary().Family.Select(f => f.FamilyName).OrderBy(n => n));
                    // The downloaded folder is also read through the cloud connector, with its
                    // status given as up to date.
                    var connector = new RfaCloudConnector(local.DocH, local.Dialogs, new SilentProgress(), new FamiliesXmlLibraryRepositoryFactory());
                    Assert.Equal(ReadStatus.Success, connector.Provide(new RfaReaderArgs(local.Location(), local.FamiliesDir, local.ExtraDir,
                        new XmlInformation(), new BrowserLibrariesConfiguration(), LibraryStatus.UpToDate)).State);
                }
                finally
                {
                    // The bucket is deleted so that later listings of w1 see only the fixture's
                    // libraries.
                    ApiClient.GetInstance().Buckets().Delete(Studio);
                    ApiClient.GetInstance().Logout();
                }
            }
        }

        [Fact]
        public void DownloadOfAnUnknownBucket_IsReportedAndUnpacksNothing()
        {
            _cloud.SignIn();
            using (var local = new TestLibrary())
            {
                try
                {
                    // An id the server does not know makes the connector return false with a
                    // single error and write no files.
                    var done = new LibraryConnector().Execute(new LibraryConnectorArgs { BucketId = "5f0000000000000000000999", OutputPath = local.FamiliesDir }, out var errors);

                    Assert.False(done);
                    Assert.Single(errors);
                    Assert.Empty(Directory.GetFiles(local.FamiliesDir, "*", SearchOption.AllDirectories));
                }
                finally
                {
                    ApiClient.GetInstance().Logout();
                }
            }
        }

        [Fact]
        public void SiteBrowser_OffersTheWorkspacesOfTheSignedInUserUntilSignOut()
        {
            _cloud.SignIn();
            try
            {
                var events = new EventAggregator();
                // A site browser starts on the local group before any user is known.
                var selector = new BucketSelector(SmartBrowserType.Site, events);
                Assert.True(selector.IsLocal);

                // The selector builds its groups when the login event is published: local, public
                // and favourites first, then one group per workspace of the user, each with a
                // `workspace=` query.
                events.GetEvent<OnLoginEvent<User>>().Publish(ApiClient.GetInstance().CurrentUser);
                Assert.Equal(new[] { "local", "public", "favorites", "w1", "w2" }, selector.Groups.Select(g => g.id));
                Assert.Equal("workspace=w1", selector.Groups[3].query.ToString());

                // A workspace group is selected before logout so that the test can show the
                // selection falls back to local once the logout event removes the workspace
                // groups.
                selector.SelectedBucket = selector.Groups[3];
                events.GetEvent<OnLogoutEvent>().Publish();
                Assert.Equal(new[] { "local", "public" }, selector.Groups.Select(g => g.id));
                Assert.True(selector.IsLocal);
            }
            finally
            {
                ApiClient.GetInstance().Logout();
            }
        }

        [Fact]
        public void BucketFilters_ListTheMatchingLibrariesOfAWorkspaceAndTheFavourites()
        {
            _cloud.SignIn();
            var favorites = new FavoritesClient();
            try
            {
                // The filter takes its query from a workspace group; an empty search lists every
                // library of the workspace, and "door" keeps only the one whose name matches.
                var filter = new BucketFilter().SetQuery(new BucketGroup("Design", "workspace=w1", "w1").query);
                Assert.Equal(new[] { CloudServerFixture.Doors, CloudServerFixture.Windows }, filter.Search().Select(l => l.ID).OrderBy(i => i));
                Assert.Equal(new[] { CloudServerFixture.Doors }, filter.Search("door").Select(l => l.ID));
                Assert.Empty(new BucketFilter().SetQuery(new BucketGroup("Site", "workspace=w2", "w2").query).Search("door"));

                // The favourites filter is empty until a favourite is added; the `finally` block
                // removes the favourite again.
                Assert.Empty(new FavoriteBucketFilter().GetResults());
                favorites.Add(CloudServerFixture.Windows);
                Assert.Equal(new[] { CloudServerFixture.Windows }, new FavoriteBucketFilter().GetResults().Select(l => l.ID));
            }
            finally
            {
                favorites.Remove(CloudServerFixture.Windows);
                ApiClient.GetInstance().Logout();
            }
        }

        /// <summary>The source library as a bucket of workspace w1 on the server: its files and its library XML.</summary>
        internal static void PutBucket(CloudServerFixture cloud, TestLibrary source)
        {
            // Writes straight into the server's store, so the bucket exists without going through
            // the API.
            var store = cloud.Server.Store;
            // User u1 holds browse and manage on the bucket, so the signed-in user can download it
            // and later delete it.
            store.SaveBucket(new JObject
            {
                ["_id"] = Studio, ["name"] = "Studio", ["workspace"] = "w1", ["isPublic"] = false,
                ["createdAt"] = "2026-01-01T10:00:00Z", ["updatedAt"] = "2026-02-01T10:00:00Z",
                ["founder"] = new JObject { ["_id"] = "u1", ["email"] = "alice@example.com" },
                ["users"] = new JArray(new JObject { ["user"] = "u1", ["capabilities"] = new JArray("browse", "manage"), ["active"] = true }),
            });
            // Files keep their path relative to the families folder; the `+ 1` drops the
            // separator, so "…\Families\Doors\Door A.rfa" becomes "Doors\Door A.rfa" under the
            // bucket's files folder.
            foreach (var file in Directory.GetFiles(source.FamiliesDir, "*.rfa", SearchOption.AllDirectories))
            {
                var target = Path.Combine(store.FilesFolder(Studio), file.Substring(source.FamiliesDir.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // The source library's XML becomes the bucket's library XML.
            File.Copy(source.XmlPath, store.XmlPath(Studio));
        }
    }
}
