using System;
using System.IO;
using System.Linq;

namespace EvriTra.Utilities
{
    /// <summary>
    /// File and folder helpers that never throw: a null or empty path, or a failing file system
    /// call, gives false (or the default value).
    /// </summary>
    public static class InputOutputUtilities
    {
        public static bool FileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        /// <summary>
        /// True only when the file exists with exactly this name, letter case included.
        /// </summary>
        public static bool FileExistsCaseSensitive(string path)
        {
            try
            {
                if (!FileExists(path))
                {
                    return false;
                }

                var directory = Path.GetDirectoryName(Path.GetFullPath(path));
                var fileName = Path.GetFileName(path);
                return Directory.GetFiles(directory).Any(f => string.Equals(Path.GetFileName(f), fileName, StringComparison.Ordinal));
            }
            catch
            {
                return false;
            }
        }

        public static bool DirectoryExists(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        /// <summary>
        /// Deletes the file when it exists; true when it is gone afterwards.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            try
            {
                if (FileExists(path))
                {
                    RemoveReadOnlyAtribute(path);
                    File.Delete(path);
                }
                return !FileExists(path);
            }
            catch
            {
                return false;
            }
        }

        public static bool CopyFile(string sourcePath, string targetPath, bool overwrite = true)
        {
            try
            {
                File.Copy(sourcePath, targetPath, overwrite);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool MoveFile(string sourcePath, string targetPath)
        {
            try
            {
                DeleteFile(targetPath);
                File.Move(sourcePath, targetPath);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool RemoveReadOnlyAtribute(string path)
        {
            try
            {
                var attributes = File.GetAttributes(path);
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    File.SetAttributes(path, attributes & ~FileAttributes.ReadOnly);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The file's last write time, or DateTime.MinValue when it cannot be read.
        /// </summary>
        public static DateTime GetLastWriteTime(string path)
        {
            try
            {
                return FileExists(path) ? File.GetLastWriteTime(path) : DateTime.MinValue;
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        public static string GetFileName(string path)
        {
            return string.IsNullOrEmpty(path) ? path : Path.GetFileName(path);
        }

        /// <summary>
        /// The full path of a file name inside a folder.
        /// </summary>
        public static string GetFilePath(string fileName, string folder)
        {
            return Path.Combine(folder ?? string.Empty, fileName ?? string.Empty);
        }

        public static string GetTempPath()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// Opens the file in the program the system opens it with; false when it cannot.
        /// </summary>
        public static bool RunFile(string path)
        {
            try
            {
                System.Diagnostics.Process.Start(path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True when the name can be a file name: not empty and without characters a file name
        /// cannot hold.
        /// </summary>
        public static bool ValidateFileName(string fileName)
        {
            return !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }

        /// <summary>
        /// Opens the file's folder in the file browser with the file selected.
        /// </summary>
        public static void GotoLocationAndSelectFile(string path)
        {
            if (FileExists(path))
            {
                System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + path + "\"");
            }
        }
    }
}
