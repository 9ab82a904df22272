using System.IO;

namespace EvriTra.Utilities
{
    public static class InputOutputUtilities
    {
        /// <summary>
        /// False for an empty path and for one that cannot be checked.
        /// </summary>
        public static bool FileExists(string path) => !string.IsNullOrWhiteSpace(path) && File.Exists(path);

        public static bool DirectoryExists(string path) => !string.IsNullOrWhiteSpace(path) && Directory.Exists(path);
    }
}
