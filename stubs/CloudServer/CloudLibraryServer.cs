// Stand-in for the cloud library service and its sign-in: an HTTP server on 127.0.0.1 serving the
// routes the add-in's cloud clients call, over the data of a CloudStore folder. Sign-in is plain: a
// session it started is granted at /oauth/login?sessionId= (to the user named by &email=, else the
// first user); it then hands out an access token and a refresh token. Requests with no token see
// public buckets only; an unknown or expired token is refused with 401.
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public class CloudLibraryServer : IDisposable
    {
        private readonly CloudStore _store;
        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();
        private readonly Dictionary<string, KeyValuePair<string, DateTime>> _accessTokens = new Dictionary<string, KeyValuePair<string, DateTime>>();
        private readonly Dictionary<string, string> _refreshTokens = new Dictionary<string, string>();

        public CloudLibraryServer(string dataFolder, int port = 0)
        {
            _store = new CloudStore(dataFolder);
            Port = port == 0 ? FreePort() : port;
            _listener.Prefixes.Add(Url + "/");
        }

        public int Port { get; }

        public string Url => "http://127.0.0.1:" + Port;

        public CloudStore Store => _store;

        public TimeSpan AccessTokenLifetime { get; set; } = TimeSpan.FromHours(1);

        /// <summary>
        /// Lets every access token handed out so far run out, as time would.
        /// </summary>
        public void ExpireAccessTokens()
        {
            lock (_lock)
            {
                foreach (var token in _accessTokens.Keys.ToList())
                    _accessTokens[token] = new KeyValuePair<string, DateTime>(_accessTokens[token].Key, DateTime.MinValue);
            }
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            if (_listener.IsListening) _listener.Stop();
            _listener.Close();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            Reply reply;
            try
            {
                lock (_lock) reply = Route(new Request(context.Request));
            }
            catch (Exception e)
            {
                reply = Reply.Text(e.Message);
                reply.Status = 500;
            }

            try
            {
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = reply.ContentType;
                context.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The listener answered the request itself (e.g. 411), or the client went away.
            }
        }

        private Reply Route(Request request)
        {
            var path = request.Segments;
            if (path.Length > 0 && path[0] == "oauth") return Auth(request);

            string userId = null;
            if (!string.IsNullOrEmpty(request.Token))
            {
                if (!_accessTokens.TryGetValue(request.Token, out var grant) || grant.Value < DateTime.UtcNow)
                    return Reply.Status401;
                userId = grant.Key;
            }

            if (path.Length > 0 && path[0] == "buckets") return Buckets(request, userId);
            if (userId == null) return Reply.Status401;

            switch (path.FirstOrDefault())
            {
                case "user" when path.Length == 1:
                    var user = _store.User(userId);
                    return Reply.Json(new JObject { ["_id"] = userId, ["email"] = user?["email"] });
                case "user" when path.Length == 2 && path[1] == "favorites":
                    var favorites = _store.Favorites(userId);
                    return Reply.Json(new JArray(_store.Buckets().Where(b => favorites.Contains((string)b["_id"]))));
                case "favorites":
                    return Favorites(request, userId);
                case "organizations":
                    return Organizations(request, userId);
                case "workspaces":
                    return Workspaces(request, userId);
                default:
                    return Reply.Status404;
            }
        }

        private Reply Auth(Request request)
        {
            var route = string.Join("/", request.Segments.Skip(1));
            switch (request.Method + " " + (request.Segments.Length > 2 ? "sessions/" : route))
            {
                case "POST sessions":
                    var sessionId = NewId();
                    _sessions[sessionId] = null;
                    return Reply.Json(new JObject { ["sessionId"] = sessionId });
                case "GET login":
                    var id = request.Query["sessionId"] ?? "";
                    var email = request.Query["email"];
                    var user = _store.Read("users").OfType<JObject>().FirstOrDefault(u => email == null || (string)u["email"] == email);
                    if (!_sessions.ContainsKey(id) || user == null) return Reply.Status404;
                    _sessions[id] = (string)user["_id"];
                    return Reply.Text($"<html><body>Signed in as {HttpUtility.HtmlEncode((string)user["email"])}. You can close this window.</body></html>", "text/html");
                case "GET sessions/":
                    var session = request.Segments[2];
                    if (!_sessions.TryGetValue(session, out var sessionUser)) return Reply.Status404;
                    if (sessionUser == null) return Reply.Status401;
                    _sessions.Remove(session);
                    return Reply.Json(Grant(sessionUser));
                case "POST token":
                    var body = request.JsonBody;
                    var refreshToken = (string)body["refresh_token"];
                    if (refreshToken != null)
                    {
                        if (!_refreshTokens.TryGetValue(refreshToken, out var owner)) return Reply.Status401;
                        _refreshTokens.Remove(refreshToken);
                        return Reply.Json(Grant(owner));
                    }
                    var match = _store.Read("users").OfType<JObject>().FirstOrDefault(u =>
                        (string)u["email"] == (string)body["email"] && (string)u["password"] == (string)body["password"]);
                    return match == null ? Reply.Status401 : Reply.Json(Grant((string)match["_id"]));
                case "POST logout":
                    _refreshTokens.Remove((string)request.JsonBody["refresh_token"] ?? "");
                    return Reply.Text("");
                default:
                    return Reply.Status404;
            }
        }

        private JObject Grant(string userId)
        {
            var access = NewId();
            var refresh = NewId();
            _accessTokens[access] = new KeyValuePair<string, DateTime>(userId, DateTime.UtcNow + AccessTokenLifetime);
            _refreshTokens[refresh] = userId;
            return new JObject { ["access_token"] = access, ["refresh_token"] = refresh };
        }

        private Reply Favorites(Request request, string userId)
        {
            var favorites = _store.Favorites(userId);
            if (request.Segments.Length == 2)
            {
                var bucketId = request.Segments[1];
                if (request.Method == "POST" && _store.Bucket(bucketId) == null) return Reply.Status404;
                if (request.Method == "POST" && !favorites.Contains(bucketId)) favorites.Add(bucketId);
                if (request.Method == "DELETE") favorites.Remove(bucketId);
                _store.SaveFavorites(userId, favorites);
            }
            return Reply.Json(new JArray(favorites));
        }

        private Reply Organizations(Request request, string userId)
        {
            var organizations = _store.Read("organizations").OfType<JObject>();
            if (request.Segments.Length == 1)
                return Reply.Json(new JArray(organizations.Where(o => CloudStore.IsMember(o, userId))
                    .Select(o => new JObject { ["_id"] = o["_id"], ["name"] = o["name"] })));

            var organization = organizations.FirstOrDefault(o => (string)o["_id"] == request.Segments[1]);
            if (organization == null) return Reply.Status404;
            var forUser = string.IsNullOrEmpty(request.Query["user"]) ? userId : request.Query["user"];
            switch (request.Segments.ElementAtOrDefault(2))
            {
                case "permissions":
                    return Reply.Json(new JArray(CloudStore.Capabilities(organization, forUser)));
                case "features":
                    return Reply.Json(CloudStore.IsMember(organization, forUser) ? organization["features"] ?? new JArray() : new JArray());
                default:
                    return Reply.Status404;
            }
        }

        private Reply Workspaces(Request request, string userId)
        {
            var workspaces = _store.Read("workspaces").OfType<JObject>();
            if (request.Segments.Length == 1)
            {
                var organization = request.Query["organization"];
                return Reply.Json(new JArray(workspaces.Where(w => CloudStore.IsMember(w, userId)
                    && (organization == null || (string)w["organization"] == organization))));
            }

            var workspace = workspaces.FirstOrDefault(w => (string)w["_id"] == request.Segments[1]);
            if (workspace == null || request.Segments.ElementAtOrDefault(2) != "permissions") return Reply.Status404;
            var forUser = string.IsNullOrEmpty(request.Query["user"]) ? userId : request.Query["user"];
            return Reply.Json(new JArray(CloudStore.Capabilities(workspace, forUser)));
        }

        private JObject Workspace(JToken bucket) =>
            _store.Read("workspaces").OfType<JObject>().FirstOrDefault(w => (string)w["_id"] == (string)bucket["workspace"]);

        private bool CanSee(JObject bucket, string userId) =>
            ((bool?)bucket["isPublic"] ?? false)
            || userId != null && (CloudStore.IsMember(bucket, userId) || CloudStore.IsMember(Workspace(bucket), userId));

        private List<string> Permissions(JObject bucket, string userId)
        {
            var permissions = CloudStore.Capabilities(bucket, userId);
            if (((bool?)bucket["isPublic"] ?? false) && !permissions.Contains("browse")) permissions.Add("browse");
            return permissions;
        }

        private Reply Buckets(Request request, string userId)
        {
            var path = request.Segments;
            if (path.Length == 1 && request.Method == "GET")
                return Reply.Json(new JArray(_store.Buckets().Where(b => CanSee(b, userId) && Matches(b, request.Query, userId))));

            if (path.Length == 1 && request.Method == "POST")
            {
                var created = request.JsonBody;
                if (userId == null) return Reply.Status401;
                if (!CloudStore.Capabilities(Workspace(created), userId).Contains("buckets:create")) return Reply.Status403;
                var now = DateTime.UtcNow.ToString("o");
                created["_id"] = NewId();
                created["founder"] = new JObject { ["_id"] = userId, ["email"] = _store.User(userId)?["email"] };
                created["users"] = new JArray(new JObject { ["user"] = userId, ["capabilities"] = new JArray("browse", "upload", "manage"), ["active"] = true });
                created["createdAt"] = now;
                created["updatedAt"] = now;
                _store.SaveBucket(created);
                return Reply.Json(_store.Bucket((string)created["_id"]));
            }

            var bucket = _store.Bucket(path[1]);
            if (bucket == null) return Reply.Status404;
            if (!CanSee(bucket, userId)) return userId == null ? Reply.Status401 : Reply.Status403;
            var permissions = Permissions(bucket, userId);
            var bucketId = (string)bucket["_id"];

            switch (request.Method + " " + path.ElementAtOrDefault(2))
            {
                case "GET ":
                    return Reply.Json(bucket);
                case "PUT ":
                    if (!permissions.Contains("manage")) return Reply.Status403;
                    var changes = request.JsonBody;
                    foreach (var field in new[] { "name", "company", "notes", "description", "image", "isPublic" })
                        if (changes[field] != null) bucket[field] = changes[field];
                    bucket["updatedAt"] = DateTime.UtcNow.ToString("o");
                    _store.SaveBucket(bucket);
                    return Reply.Json(_store.Bucket(bucketId));
                case "DELETE ":
                    if (!permissions.Contains("manage")) return Reply.Status403;
                    Directory.Delete(_store.BucketFolder(bucketId), true);
                    return Reply.Json(bucket);
                case "GET xml":
                    return File.Exists(_store.XmlPath(bucketId)) ? Reply.Text(File.ReadAllText(_store.XmlPath(bucketId)), "application/xml") : Reply.Status404;
                case "POST xml":
                    if (!permissions.Contains("upload")) return Reply.Status403;
                    File.WriteAllBytes(_store.XmlPath(bucketId), request.Body);
                    bucket["updatedAt"] = DateTime.UtcNow.ToString("o");
                    _store.SaveBucket(bucket);
                    return Reply.Text("");
                case "PUT cover":
                    if (!permissions.Contains("manage")) return Reply.Status403;
                    File.WriteAllBytes(_store.CoverPath(bucketId), request.Body);
                    return Reply.Text("");
                case "GET download":
                    if (!permissions.Contains("browse")) return Reply.Status403;
                    return Reply.Zip(_store.FilesFolder(bucketId));
                case "GET permissions":
                    var forUser = string.IsNullOrEmpty(request.Query["user"]) ? userId : request.Query["user"];
                    return Reply.Json(new JArray(Permissions(bucket, forUser)));
                default:
                    return Reply.Status404;
            }
        }

        /// <summary>
        /// The bucket query: phrase (in name or description), scope=public, favorites=true, and any
        /// other key compared with the bucket's field of that name (name, workspace, company, ...).
        /// </summary>
        private bool Matches(JObject bucket, System.Collections.Specialized.NameValueCollection query, string userId)
        {
            foreach (string key in query.AllKeys.Where(k => k != null))
            {
                var value = query[key];
                switch (key)
                {
                    case "phrase":
                        if (value.Length > 0 && !new[] { "name", "description" }.Any(f =>
                                ((string)bucket[f] ?? "").IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0)) return false;
                        break;
                    case "scope":
                        if (value == "public" && !((bool?)bucket["isPublic"] ?? false)) return false;
                        break;
                    case "favorites":
                        if (value == "true" && (userId == null || !_store.Favorites(userId).Contains((string)bucket["_id"]))) return false;
                        break;
                    default:
                        if (!string.Equals((string)bucket[key], value, StringComparison.OrdinalIgnoreCase)) return false;
                        break;
                }
            }
            return true;
        }

        private static string NewId() => Guid.NewGuid().ToString("N").Substring(0, 24);

        private class Request
        {
            public Request(HttpListenerRequest request)
            {
                Method = request.HttpMethod;
                Segments = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(Uri.UnescapeDataString).ToArray();
                Query = HttpUtility.ParseQueryString(request.Url.Query);
                var authorization = request.Headers["Authorization"] ?? "";
                Token = authorization.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) ? authorization.Substring(7).Trim() : "";
                using (var body = new MemoryStream())
                {
                    request.InputStream.CopyTo(body);
                    Body = body.ToArray();
                }
            }

            public string Method { get; }
            public string[] Segments { get; }
            public System.Collections.Specialized.NameValueCollection Query { get; }
            public string Token { get; }
            public byte[] Body { get; }
            public JObject JsonBody => Body.Length == 0 ? new JObject() : JObject.Parse(Encoding.UTF8.GetString(Body));
        }

        private class Reply
        {
            public int Status = 200;
            public string ContentType = "application/json";
            public byte[] Body = new byte[0];

            public static Reply Status401 => new Reply { Status = 401 };
            public static Reply Status403 => new Reply { Status = 403 };
            public static Reply Status404 => new Reply { Status = 404 };

            public static Reply Json(JToken data) => Text(data.ToString(Formatting.None), "application/json");

            public static Reply Text(string text, string contentType = "text/plain") =>
                new Reply { ContentType = contentType, Body = Encoding.UTF8.GetBytes(text) };

            public static Reply Zip(string folder)
            {
                using (var zip = new MemoryStream())
                {
                    using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
                    {
                        if (Directory.Exists(folder))
                            foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                                archive.CreateEntryFromFile(file, file.Substring(folder.Length + 1).Replace('\\', '/'));
                    }
                    return new Reply { ContentType = "application/zip", Body = zip.ToArray() };
                }
            }
        }
    }
}
