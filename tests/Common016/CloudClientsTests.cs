/*
 * Exercises the cloud API client against the server held by the shared fixture, covering sign-in,
 * token refresh, libraries, favourites, permissions and the cache. Every test goes through the one
 * `ApiClient` singleton, so sign-in state, the event aggregator and the static API URL carry over
 * from one test to the next. To stop that state leaking, each test that signs in restores what it
 * changed and signs out in a `finally` block. Fixed bucket ids such as `Doors`, `Windows`, `Walls`
 * and `Furniture` come from the fixture through the static import, as does `Browse`.
 */
using System.ComponentModel.Design;
using System.Net;
using System.Xml.Linq;
using EvriTra.Common.Authorization.IdentityManager;
using EvriTra.Common.Events.ExternalApplication;
using EvriTra.Common.Services.Caching;
using EvriTra.SmartBrowser.Common.Caches;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Clients.BucketClients;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Cloud.Utilities;
using EvriTra.SmartBrowser.Common.Constants;
using EvriTra.SmartBrowser.Common.Services.LoginProvider;
using EvriTra.SmartBrowser.Common.Utilities.Cloud;
using Prism.Events;
using Xunit;
using static EvriTra.SmartBrowser.Tests.Common016.CloudServerFixture;

namespace EvriTra.SmartBrowser.Tests.Common016
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another and gives them the same fixture
    /// instance, so no two tests touch the shared client or server store at once.
    /// </summary>
    [Collection(nameof(CloudServerFixture))]
    public class CloudClientsTests
    {
        private readonly CloudServerFixture _cloud;

        public CloudClientsTests(CloudServerFixture cloud)
        {
            _cloud = cloud;
        }

        /// <summary>
        /// Each access returns the same singleton, so a login made in one test is still active in
        /// the next unless it is logged out.
        /// </summary>
        private static ApiClient Api => ApiClient.GetInstance();

        [Fact]
        public void SignInRequest_RunsTheLoginAction_AndTheSignedInUserPermissionsGateCommands()
        {
            // The authorization object finds the aggregator through this container, and the login
            // provider below reaches the login action only through a container that holds it.
            var aggregator = new EventAggregator();
            var services = new ServiceContainer();
            services.AddService(typeof(IEventAggregator), aggregator);
            var logins = 0;
            // The login action counts its calls and signs in through the fixture; `RefreshAuth` is
            // called before any login, which is why nothing is permitted at first.
            var authorization = Authorization<User>.CreateInstance<User>()
                .SetServiceProvider(services)
                .SetLoginAction(() => { logins++; _cloud.SignIn(); })
                .SetRefreshLogin(Api.SetEventAggregator(aggregator))
                .RefreshAuth();
            try
            {
                Assert.False(Api.IsLoggedIn);
                Assert.False(authorization.CanHandle(new Permission { Name = PermissionConstants.FamilyModifyPermission }));

                new LoginViewProvider().SetServiceProvider(services).Provide();
                // A provider given an empty container does not reach the login action, so the
                // count stays at one.
                new LoginViewProvider().SetServiceProvider(new ServiceContainer()).Provide();

                Assert.Equal(1, logins);
                Assert.True(authorization.CanHandle(new Permission { Name = PermissionConstants.FamilyModifyPermission }));
                // Only the family-modify permission comes with this user; manage is still refused,
                // and after logout the granted one is withdrawn too.
                Assert.False(authorization.CanHandle(new Permission { Name = PermissionConstants.ManagePermission }));
                Api.Logout();
                Assert.False(authorization.CanHandle(new Permission { Name = PermissionConstants.FamilyModifyPermission }));
            }
            finally
            {
                // Detaching the aggregator keeps later logins in other tests from publishing into
                // this test's handlers.
                Api.SetEventAggregator(null);
                if (Api.IsLoggedIn) Api.Logout();
            }
        }

        [Fact]
        public void SignIn_PollsTheSessionUntilGranted_StoresTheToken_AndSignOutRevokesIt()
        {
            var aggregator = new EventAggregator();
            User signedIn = null;
            var signedOut = 0;
            aggregator.GetEvent<OnLoginEvent<User>>().Subscribe(user => signedIn = user);
            aggregator.GetEvent<OnLogoutEvent>().Subscribe(() => signedOut++);
            Api.SetEventAggregator(aggregator);

            // The session is polled with its id: the status is Unauthorized until the login page
            // for that id has been opened, and after that it succeeds and returns the tokens.
            var session = Api.Auth().StartAuthorizationSession();
            Assert.True(session.success);
            var sessionId = session.data.sessionId;
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Auth().CheckAuthorizationSessionStatus(sessionId).statusCode);
            // Opening the login page with the session id grants the session; the page answers with
            // the signed-in user's email.
            Assert.Contains("alice@example.com", Browse($"{GlobalConstants.SBApiUrl}/oauth/login?sessionId={sessionId}"));
            var granted = Api.Auth().CheckAuthorizationSessionStatus(sessionId);
            Assert.True(granted.success);

            // Logging in with the granted tokens publishes the login event with the user, which is
            // how `signedIn` gets set.
            Api.Login(granted.data);
            Assert.True(Api.IsLoggedIn);
            Assert.Equal("alice@example.com", signedIn.email);
            Assert.Equal("alice@example.com", UserUtility.GetCurrentUser().email);

            Api.Logout();
            Assert.False(Api.IsLoggedIn);
            Assert.Equal(1, signedOut);
            // Logout publishes one logout event and revokes the refresh token on the server, so
            // refreshing with it fails and an authorized fetch returns Unauthorized.
            Assert.False(Api.Auth().Refresh(granted.data.refresh_token).success);
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Organizations().Fetch().statusCode);
            Api.SetEventAggregator(null);

            // Signed in with remember-me, signing out removes the kept refresh token as well.
            Assert.True(Api.Login("alice@example.com", "a", true).success);
            Api.Logout();
            // A failed remember-me login after the logout shows that no refresh token was left in
            // the stored credentials.
            Api.Login("alice@example.com", "wrong", true);
            Assert.Null(new AuthCredentials().refresh_token);
            Api.Login("alice@example.com", "wrong", false);
        }

        [Fact]
        public void WorkspaceLibraries_AreListedByWorkspaceAndName_AndGroupedPerWorkspace()
        {
            _cloud.SignIn();
            try
            {
                // Libraries are listed per workspace; the ids come back unordered, so they are
                // sorted before comparison.
                Assert.Equal(new[] { "Doors", "Windows" }, BucketUtility.GetBucketsByWorkspaceId("w1").Select(b => b.name).OrderBy(n => n));
                Assert.Equal(Walls, Assert.Single(BucketUtility.GetBucketsByName("walls", "w2"))._id);
                // The name lookup is limited to the given workspace, so a name that exists only in
                // w2 finds nothing in w1.
                Assert.Empty(BucketUtility.GetBucketsByName("Walls", "w1"));

                // `errors` starts as null and is filled in by the validation when a library of
                // that name already exists in the workspace.
                ICollection<string> errors = null;
                Assert.False(BucketUtility.ValidateBucketByName("Doors", "w1", ref errors));
                Assert.Single(errors);
                Assert.True(BucketUtility.ValidateBucketByName("Doors", "w2", ref errors));

                var groups = BucketGroupUtility.GetBucketGroups();
                // Groups come in this order: local, one group per workspace, then favourites;
                // `groups[2]` is therefore w2, and its query names that workspace.
                Assert.Equal(new[] { "local", "w1", "w2", "favorites" }, groups.Select(g => g.id));
                Assert.Equal("w2", groups[2].query["workspace"]);
                // With `false` passed, only the local group is returned.
                Assert.Equal(new[] { "local" }, BucketGroupUtility.GetBucketGroups(false).Select(g => g.id));
            }
            finally
            {
                Api.Logout();
            }
        }

        [Fact]
        public void PublicLibraries_AreAllThatAnAnonymousFetchSees()
        {
            // Without authorization the public-libraries filter sees only the one public library.
            var anonymous = BucketClient.GetInstance().Fetch(WorkspaceConstants.PublicLibrariesFilter, noAuth: true);
            Assert.Equal(Furniture, Assert.Single(anonymous.data)._id);
            // The search phrase matches part of the name, so "furn" finds the public library;
            // `true` is passed positionally as the second argument.
            Assert.Equal(Furniture, Assert.Single(BucketClient.GetInstance().Fetch(new { phrase = "furn" }, true).data)._id);
        }

        [Fact]
        public void Favourites_AreMarkedListedAsBucketsAndUnmarked()
        {
            _cloud.SignIn();
            try
            {
                var favorites = new FavoritesClient();
                // Add and Remove both return the full favourites list after the change, in the
                // order the entries were added.
                Assert.Equal(new[] { Doors }, favorites.Add(Doors).data);
                Assert.Equal(new[] { Doors, Furniture }, favorites.Add(Furniture).data);
                Assert.Equal(new[] { Doors, Furniture }, favorites.Get().data);
                // The user client resolves the favourite ids into whole libraries, and fetching
                // with the favourites filter lists the same ids in the same order.
                Assert.Equal(new[] { "Doors", "Public Furniture" }, UserClient.GetInstance().GetFavorites().data.Select(b => b.name));
                Assert.Equal(new[] { Doors, Furniture }, BucketClient.GetInstance().Fetch(WorkspaceConstants.FavoriteWorkspaceFilter).data.Select(b => b._id));

                Assert.Equal(new[] { Furniture }, favorites.Remove(Doors).data);
                // Adding an id the server does not know is refused.
                Assert.False(favorites.Add("5f0000000000000000000999").success);
                // The remaining favourite is removed so the shared server is left without
                // favourites for later tests.
                favorites.Remove(Furniture);
            }
            finally
            {
                Api.Logout();
            }
        }

        [Fact]
        public void ExpiredToken_IsRefreshedOnce_AndARefusedRefreshReportsUnauthorized()
        {
            _cloud.SignIn();
            try
            {
                // After the access token has expired, a request refreshes it with the refresh
                // token and then succeeds, and the client stays logged in.
                _cloud.Server.ExpireAccessTokens();
                var bucket = BucketClient.GetInstance().Get(Doors);
                Assert.True(bucket.success);
                Assert.Equal("Doors", bucket.data.name);
                Assert.True(Api.IsLoggedIn);

                // A second expiry is handled the same way, so each expiry costs one refresh.
                _cloud.Server.ExpireAccessTokens();
                Assert.True(BucketClient.GetInstance().Get(Doors).success);
                Api.Logout();

                // The refresh token is given up elsewhere: the refresh is refused, the request too.
                var login = Api.Login("alice@example.com", "a", false);
                Assert.True(Api.IsLoggedIn);
                // The refresh token is revoked on the server while the client still holds it, so
                // the refresh after the next expiry fails and the request is reported as
                // Unauthorized.
                Api.Auth().Logout(login.data.refresh_token);
                _cloud.Server.ExpireAccessTokens();
                var refused = BucketClient.GetInstance().Get(Doors);
                Assert.False(refused.success);
                Assert.Equal(HttpStatusCode.Unauthorized, refused.statusCode);
            }
            finally
            {
                Api.Logout();
            }
        }

        [Fact]
        public void RefusedRequests_AreReported_AsTheirStatusOrAsErrors()
        {
            _cloud.SignIn();
            try
            {
                var windows = BucketClient.GetInstance().Get(Windows).data;
                // On Windows this user lacks manage, so the server refuses the delete with
                // Forbidden rather than the client throwing an exception.
                Assert.False(windows.Can(PermissionConstants.ManagePermission));
                var deleted = BucketClient.GetInstance().Delete(Windows);
                Assert.Equal(HttpStatusCode.Forbidden, deleted.statusCode);
                Assert.False(deleted.success);

                Assert.Equal(HttpStatusCode.Unauthorized, Api.Login("alice@example.com", "wrong", false).statusCode);

                ICollection<string> errors = null;
                // An unknown id downloads nothing: an empty path is returned and one error is
                // added.
                Assert.Equal(string.Empty, BucketUtility.DownloadBucketsById("5f0000000000000000000999", _cloud.Folder, ref errors));
                Assert.Single(errors);

                var url = GlobalConstants.SBApiUrl;
                // Nothing listens on port 1, so requests fail to connect; the API URL is a static
                // value shared by all tests and is put back in the inner `finally`.
                GlobalConstants.SBApiUrl = "http://127.0.0.1:1";
                try
                {
                    // The connection failure is reported as RequestTimeout, and the workspace
                    // listing comes back empty instead of throwing.
                    Assert.Equal(HttpStatusCode.RequestTimeout, BucketClient.GetInstance().Get(Doors).statusCode);
                    Assert.Empty(BucketUtility.GetBucketsByWorkspaceId("w1"));
                }
                finally
                {
                    GlobalConstants.SBApiUrl = url;
                }
            }
            finally
            {
                Api.Logout();
            }
        }

        [Fact]
        public void Library_IsDownloadedAsAZipOfItsFiles_WithItsXml()
        {
            _cloud.SignIn();
            try
            {
                var output = Path.Combine(_cloud.Folder, "download");
                ICollection<string> errors = null;
                // On success `errors` stays null, and the returned path points to a zip whose
                // single entry sits in a folder named after the library.
                var zip = BucketUtility.DownloadBucketsById(Doors, output, ref errors);
                Assert.Null(errors);
                using (var archive = System.IO.Compression.ZipFile.OpenRead(zip))
                    Assert.Equal("Doors/Door 1.rfa", Assert.Single(archive.Entries).FullName);

                // The library XML is loaded by bucket id; passing the library's name instead of
                // its id returns null.
                var xml = BucketUtility.LoadApiXDocument(Doors, ref errors);
                Assert.Equal("Door 1", xml.Root.Element("Family").Attribute("Name").Value);
                Assert.Null(BucketUtility.LoadApiXDocument("Doors", ref errors));
            }
            finally
            {
                Api.Logout();
            }
        }

        [Fact]
        public void UserPermissions_JoinOrganizationPermissionsAndPrefixedFeatures()
        {
            _cloud.SignIn();
            try
            {
                var names = Api.CurrentUser.GetPermissions().Select(p => p.Name);
                // Organization permissions come first in the list, followed by the family-modify
                // feature permission.
                Assert.Equal(new[] { "browse", "administrator", PermissionConstants.FamilyModifyPermission }, names);
                Assert.True(BucketClient.GetInstance().Get(Doors).data.Can(PermissionConstants.ManagePermission));
                // Workspace w1 of organization o1 grants the create-buckets permission.
                Assert.Contains(PermissionConstants.BucketsCreate, Api.Workspaces().Get("o1").data.First(w => w._id == "w1").GetPermissions());
            }
            finally
            {
                Api.Logout();
            }
        }

        [Fact]
        public void CachedBucketClient_ServesGetFromTheCache_UntilAnUploadDropsIt()
        {
            _cloud.SignIn();
            try
            {
                // The cached client wraps the plain client and the shared memory cache, so the
                // first `Get` stores the library.
                var cached = new CachedBucketClient(BucketClient.GetInstance(), MemoryCacheManager.Cache.GetInstance());
                Assert.Equal("Doors", cached.Get(Doors).data.name);

                var renamed = BucketClient.GetInstance().Get(Doors).data;
                renamed.name = "Doors 2";
                // A rename made through the uncached client does not reach the cache, so the
                // cached `Get` still returns the old name.
                Assert.True(BucketClient.GetInstance().Update(renamed).success);
                Assert.Equal("Doors", cached.Get(Doors).data.name);

                // Uploading through the cached client drops the cached entry, so the next `Get`
                // fetches the new name and the new XML.
                cached.Upload(Doors, new System.Net.Http.StreamContent(new MemoryStream(System.Text.Encoding.UTF8.GetBytes("<Families />"))));
                Assert.Equal("Doors 2", cached.Get(Doors).data.name);
                Assert.Equal("<Families />", cached.GetXmlAsString(Doors));

                renamed.name = "Doors";
                // An update made through the cached client is also visible on the next cached
                // `Get`.
                cached.Update(renamed);
                Assert.Equal("Doors", cached.Get(Doors).data.name);
            }
            finally
            {
                // The server store is shared, so the name and the library XML are restored
                // whatever the assertions did.
                var doors = BucketClient.GetInstance().Get(Doors).data;
                doors.name = "Doors";
                BucketClient.GetInstance().Update(doors);
                File.WriteAllText(_cloud.Server.Store.XmlPath(Doors), "<Families><Family Name=\"Door 1\" /></Families>");
                Api.Logout();
            }
        }
    }
}
