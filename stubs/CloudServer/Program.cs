// Stand-in for the cloud library service: starts the server on 127.0.0.1 over a data folder.
// Usage: CloudServer.exe <data folder> [port]
namespace CloudServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var dataFolder = args.Length > 0 ? args[0] : Path.Combine(Environment.CurrentDirectory, "cloud-data");
            var port = args.Length > 1 ? int.Parse(args[1]) : 0;
            using (var server = new CloudLibraryServer(dataFolder, port))
            {
                server.Start();
                Console.WriteLine($"Cloud library server on {server.Url} over {dataFolder}; Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
