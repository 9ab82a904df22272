/*
 * Each method passes the path on unchanged, so a null or empty path or a failing call gives the
 * same false or DateTime.MinValue.
 */
using System;

namespace EvriTra.Utilities
{
    /// <summary>
    /// InputOutputUtilities called on a path string.
    /// </summary>
    public static class InputOutputExtensions
    {
        public static bool FileExists(this string path) => InputOutputUtilities.FileExists(path);

        /// <summary>
        /// The name is compared ordinally, so a path that differs only in letter case gives false.
        /// </summary>
        public static bool FileExistsCaseSensitive(this string path) => InputOutputUtilities.FileExistsCaseSensitive(path);

        public static bool DirectoryExists(this string path) => InputOutputUtilities.DirectoryExists(path);

        public static bool DeleteFile(this string path) => InputOutputUtilities.DeleteFile(path);

        public static DateTime GetLastWriteTime(this string path) => InputOutputUtilities.GetLastWriteTime(path);
    }
}
