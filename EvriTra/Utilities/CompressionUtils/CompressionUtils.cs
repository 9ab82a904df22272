/*
 * Unpacks a zip archive into a folder entry by entry, and reports the outcome as a bool instead of
 * throwing.
 */
using System.IO;
using System.IO.Compression;

namespace EvriTra.Utilities.CompressionUtils
{
    /// <summary>
    /// Zip archives.
    /// </summary>
    public static class CompressionUtils
    {
        /// <summary>
        /// Unpacks the archive into the folder, replacing files of the same name; false when the
        /// archive is missing or cannot be read.
        /// </summary>
        public static bool UnZipToFolder(string zipPath, string targetFolder)
        {
            try
            {
                if (!File.Exists(zipPath))
                {
                    return false;
                }

                Directory.CreateDirectory(targetFolder);
                using (var archive = ZipFile.OpenRead(zipPath))
                {
                    foreach (var entry in archive.Entries)
                    {
                        var target = Path.GetFullPath(Path.Combine(targetFolder, entry.FullName));
                        // An entry whose combined full path does not begin with the target folder
                        // is skipped; for example, an entry named "../a.txt" lands one level above
                        // the folder.
                        if (!target.StartsWith(Path.GetFullPath(targetFolder)))
                        {
                            continue;
                        }

                        // An entry with an empty Name is a folder entry, such as "docs/", so only
                        // the folder is created.
                        if (string.IsNullOrEmpty(entry.Name))
                        {
                            Directory.CreateDirectory(target);
                            continue;
                        }

                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        // The parent folders are created first because ExtractToFile needs them,
                        // and true lets it replace an existing file.
                        entry.ExtractToFile(target, true);
                    }
                }
                return true;
            }
            catch
            {
                // Any failure gives false, and files already extracted before it stay on disk.
                return false;
            }
        }
    }
}
