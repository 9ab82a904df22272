// Stand-in for the cloud library service: its data, kept in a folder.
//   users.json          [{ "_id", "email", "password" }]
//   organizations.json  [{ "_id", "name", "users": [{ "user", "capabilities": [] }], "features": [] }]
//   workspaces.json     [{ "_id", "name", "organization", "users": [{ "user", "capabilities": [], "active" }] }]
//   favorites.json      { "<user id>": ["<bucket id>", ...] }
//   buckets/<id>/bucket.json   the bucket (name, workspace, users, isPublic, founder, dates, ...)
//   buckets/<id>/library.xml   its library XML;  buckets/<id>/files/...  its files;  cover  its image
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    public class CloudStore
    {
        private readonly string _folder;

        public CloudStore(string folder)
        {
            _folder = folder;
            Directory.CreateDirectory(BucketsFolder);
        }

        public string BucketsFolder => Path.Combine(_folder, "buckets");

        public JArray Read(string name)
        {
            var path = Path.Combine(_folder, name + ".json");
            return File.Exists(path) ? JArray.Parse(File.ReadAllText(path)) : new JArray();
        }

        public JObject ReadObject(string name)
        {
            var path = Path.Combine(_folder, name + ".json");
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        public void Write(string name, JToken data)
        {
            File.WriteAllText(Path.Combine(_folder, name + ".json"), data.ToString(Formatting.Indented));
        }

        public JObject User(string userId) =>
            Read("users").OfType<JObject>().FirstOrDefault(u => (string)u["_id"] == userId);

        public string BucketFolder(string bucketId) => Path.Combine(BucketsFolder, bucketId);

        public IEnumerable<JObject> Buckets() =>
            Directory.GetDirectories(BucketsFolder).Select(folder => Bucket(Path.GetFileName(folder))).Where(b => b != null);

        /// <summary>
        /// The bucket with its storage figures counted from its files.
        /// </summary>
        public JObject Bucket(string bucketId)
        {
            var path = Path.Combine(BucketFolder(bucketId), "bucket.json");
            if (bucketId.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(path)) return null;

            var bucket = JObject.Parse(File.ReadAllText(path));
            bucket["_id"] = bucketId;
            var files = Directory.Exists(FilesFolder(bucketId))
                ? Directory.GetFiles(FilesFolder(bucketId), "*", SearchOption.AllDirectories)
                : new string[0];
            bucket["storage"] = new JObject
            {
                ["objectCount"] = files.Length,
                ["spaceUsed"] = files.Sum(f => new FileInfo(f).Length),
            };
            return bucket;
        }

        public void SaveBucket(JObject bucket)
        {
            var folder = BucketFolder((string)bucket["_id"]);
            Directory.CreateDirectory(folder);
            var stored = (JObject)bucket.DeepClone();
            stored.Remove("storage");
            File.WriteAllText(Path.Combine(folder, "bucket.json"), stored.ToString(Formatting.Indented));
        }

        public string FilesFolder(string bucketId) => Path.Combine(BucketFolder(bucketId), "files");

        public string XmlPath(string bucketId) => Path.Combine(BucketFolder(bucketId), "library.xml");

        public string CoverPath(string bucketId) => Path.Combine(BucketFolder(bucketId), "cover");

        public List<string> Favorites(string userId) =>
            ReadObject("favorites")[userId]?.Values<string>().ToList() ?? new List<string>();

        public void SaveFavorites(string userId, List<string> bucketIds)
        {
            var favorites = ReadObject("favorites");
            favorites[userId] = new JArray(bucketIds);
            Write("favorites", favorites);
        }

        /// <summary>
        /// The capabilities a member list (organization, workspace or bucket users) gives a user.
        /// </summary>
        public static List<string> Capabilities(JToken owner, string userId) =>
            (owner?["users"] as JArray ?? new JArray()).OfType<JObject>()
                .Where(u => (string)u["user"] == userId && ((bool?)u["active"] ?? true))
                .SelectMany(u => u["capabilities"]?.Values<string>() ?? Enumerable.Empty<string>())
                .Distinct().ToList();

        public static bool IsMember(JToken owner, string userId) =>
            (owner?["users"] as JArray ?? new JArray()).OfType<JObject>().Any(u => (string)u["user"] == userId);
    }
}
