/*
 * Starts a CloudLibraryServer over a temporary data folder seeded with JSON for two users, one
 * organization and two workspaces, then adds four buckets. It points the global API and auth URLs
 * at that server, so every cloud client talks to it. xUnit makes one instance for
 * CloudServerCollection and shares it across the tests in that collection. Dispose logs out, stops
 * the server and deletes the folder. SignIn follows the session flow of an interactive login, with
 * Browse fetching the login page over HTTP.
 */
using CloudServer;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Constants;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Common016
{
    /// <summary>
    /// The cloud library server stand-in on a free loopback port over a fresh data folder: two
    /// users, one organization with two workspaces, four buckets (one public), and the cloud
    /// clients pointed at it.
    /// </summary>
    public class CloudServerFixture : IDisposable
    {
        /// <summary>
        /// Fixed bucket ids that the tests use to find each bucket; they are saved as each bucket's
        /// _id.
        /// </summary>
        public const string Doors = "5f00000000000000000000b1";
        public const string Windows = "5f00000000000000000000b2";
        public const string Walls = "5f00000000000000000000b3";
        public const string Furniture = "5f00000000000000000000b4";

        public CloudServerFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "cloud-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // Only user u1 belongs to the organization and its workspaces; u2 appears only as
            // founder of the public bucket.
            File.WriteAllText(Path.Combine(Folder, "users.json"), @"[
                { ""_id"": ""u1"", ""email"": ""alice@example.com"", ""password"": ""a"" },
                { ""_id"": ""u2"", ""email"": ""bob@example.com"", ""password"": ""b"" } ]");
            File.WriteAllText(Path.Combine(Folder, "organizations.json"), @"[
                { ""_id"": ""o1"", ""name"": ""Studio"", ""features"": [ ""modify"" ],
                  ""users"": [ { ""user"": ""u1"", ""capabilities"": [ ""browse"", ""administrator"" ] } ] } ]");
            File.WriteAllText(Path.Combine(Folder, "workspaces.json"), @"[
                { ""_id"": ""w1"", ""name"": ""Design"", ""organization"": ""o1"",
                  ""users"": [ { ""user"": ""u1"", ""capabilities"": [ ""buckets:create"" ], ""active"": true } ] },
                { ""_id"": ""w2"", ""name"": ""Site"", ""organization"": ""o1"",
                  ""users"": [ { ""user"": ""u1"", ""capabilities"": [], ""active"": true } ] } ]");

            // The server is built over the seeded folder. Buckets and the Doors files are then
            // written through its store before Start.
            Server = new CloudLibraryServer(Folder);
            // Doors grants u1 browse, upload and manage, while Windows and Walls grant only
            // browse. Walls lives in workspace w2, and Furniture is public with no workspace and
            // belongs to u2.
            AddBucket(Doors, "Doors", "w1", false, "u1", "browse", "upload", "manage");
            AddBucket(Windows, "Windows", "w1", false, "u1", "browse");
            AddBucket(Walls, "Walls", "w2", false, "u1", "browse");
            AddBucket(Furniture, "Public Furniture", null, true, "u2", "manage");
            // Only Doors gets a library XML and a family file, under a Doors subfolder of its
            // files folder.
            File.WriteAllText(Server.Store.XmlPath(Doors), "<Families><Family Name=\"Door 1\" /></Families>");
            Directory.CreateDirectory(Path.Combine(Server.Store.FilesFolder(Doors), "Doors"));
            File.WriteAllText(Path.Combine(Server.Store.FilesFolder(Doors), "Doors", "Door 1.rfa"), "<family name=\"Door 1\" />");
            Server.Start();

            // These URLs are static, so every client created after this point targets the local
            // server.
            GlobalConstants.SBApiUrl = Server.Url;
            GlobalConstants.AuthApiUrl = Server.Url;
        }

        public string Folder { get; }

        public CloudLibraryServer Server { get; }

        private void AddBucket(string id, string name, string workspace, bool isPublic, string user, params string[] capabilities)
        {
            // Each bucket has one user entry: the founder, active and holding the given
            // capabilities.
            Server.Store.SaveBucket(new JObject
            {
                ["_id"] = id, ["name"] = name, ["workspace"] = workspace, ["isPublic"] = isPublic,
                ["description"] = name + " of the studio", ["company"] = "Studio",
                ["createdAt"] = "2026-01-01T10:00:00Z", ["updatedAt"] = "2026-02-01T10:00:00Z",
                ["founder"] = new JObject { ["_id"] = user, ["email"] = user + "@example.com" },
                ["users"] = new JArray(new JObject { ["user"] = user, ["capabilities"] = new JArray(capabilities), ["active"] = true }),
            });
        }

        /// <summary>
        /// Signs in as LoginView does: start a session, complete it in the "browser", poll its
        /// status, and sign in with the tokens it grants.
        /// </summary>
        public void SignIn(string email = "alice@example.com")
        {
            var client = ApiClient.GetInstance();
            // The session id from StartAuthorizationSession is completed by the login request
            // below; polling its status then yields the data that Login signs in with.
            var sessionId = client.Auth().StartAuthorizationSession().data.sessionId;
            // Requesting the login URL with a session id and email completes the session on the
            // server, as a browser would.
            Browse($"{GlobalConstants.SBApiUrl}/oauth/login?sessionId={sessionId}&email={email}");
            client.Login(client.Auth().CheckAuthorizationSessionStatus(sessionId).data);
        }

        public static string Browse(string url)
        {
            // Result blocks on the asynchronous GET; each call makes its own HttpClient and
            // disposes it.
            using (var browser = new System.Net.Http.HttpClient())
                return browser.GetStringAsync(url).Result;
        }

        public void Dispose()
        {
            // Logging out first keeps the shared ApiClient from staying signed in after the
            // fixture is gone.
            if (ApiClient.GetInstance().IsLoggedIn) ApiClient.GetInstance().Logout();
            Server.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition(nameof(CloudServerFixture))]
    public class CloudServerCollection : ICollectionFixture<CloudServerFixture>
    {
    }
}
