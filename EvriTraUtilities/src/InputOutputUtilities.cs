using System.IO;

namespace EvriTra.Utilities
{
    public static class InputOutputUtilities
    {
        public static bool FileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// Deletes the file if it is there; false when it could not be deleted.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            try
            {
                if (FileExists(path))
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
