using System;
using System.IO;
using System.Xml.Serialization;

namespace EvriTra.Utilities.AppDomainUtils
{
    /// <summary>
    /// The add-in's settings folder (the user's application data folder, then the product and
    /// sub-product that ConfigAppDomain.InitAppDomain names) and XML (de)serialization of settings
    /// and library files.
    /// </summary>
    public static class ApplicationData
    {
        public enum FileExistsAction
        {
            Overwrite,
            Delete
        }

        public static string Product { get; set; } = string.Empty;
        public static string SubProduct { get; set; } = string.Empty;

        /// <summary>
        /// The folder of a product and sub-product under the user's application data folder.
        /// </summary>
        public static string GetFolderPath(string product, string subProduct)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                product ?? string.Empty, subProduct ?? string.Empty);
        }

        public static string FolderPath => GetFolderPath(Product, SubProduct);

        /// <summary>
        /// The full path of a settings file; with updateFolder the folder is created when missing.
        /// </summary>
        public static string GetFileName(string fileName, bool updateFolder = true)
        {
            if (updateFolder)
            {
                Directory.CreateDirectory(FolderPath);
            }
            return Path.Combine(FolderPath, fileName);
        }

        /// <summary>
        /// The full path of a settings file; with Delete an existing file is removed first.
        /// </summary>
        public static string GetFileName(string fileName, FileExistsAction action)
        {
            var path = GetFileName(fileName);
            if (action == FileExistsAction.Delete)
            {
                InputOutputUtilities.DeleteFile(path);
            }
            return path;
        }

        public static string GetFilePath(string fileName)
        {
            return GetFileName(fileName);
        }

        /// <summary>
        /// Writes an object as XML into the settings folder.
        /// </summary>
        public static bool SerializeXml(object item, string fileName)
        {
            return SerializeXmlWithPath(item, GetFileName(fileName));
        }

        /// <summary>
        /// Writes an object as XML to a full path, creating its folder.
        /// </summary>
        public static bool SerializeXmlWithPath(object item, string path)
        {
            if (item == null || string.IsNullOrEmpty(path))
            {
                return false;
            }

            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(item.GetType()).Serialize(stream, item);
            }
            return true;
        }

        /// <summary>
        /// Writes an object as XML to a full path and gives the file back the creation and last
        /// write times it had before, so the rewrite does not count as a change.
        /// </summary>
        public static bool SerializeXmlWithPreservedDates(object item, string path)
        {
            var existed = InputOutputUtilities.FileExists(path);
            var created = existed ? File.GetCreationTime(path) : DateTime.MinValue;
            var written = existed ? File.GetLastWriteTime(path) : DateTime.MinValue;

            var saved = SerializeXmlWithPath(item, path);

            if (saved && existed)
            {
                File.SetCreationTime(path, created);
                File.SetLastWriteTime(path, written);
            }
            return saved;
        }

        /// <summary>
        /// Reads an object of the type from a settings file (a file name in the settings folder, or
        /// a full path); null when the file is missing or unreadable.
        /// </summary>
        public static object DeserializeXml(Type type, string fileName)
        {
            var path = Path.IsPathRooted(fileName) ? fileName : GetFileName(fileName, false);
            if (!InputOutputUtilities.FileExists(path))
            {
                return null;
            }

            try
            {
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return new XmlSerializer(type).Deserialize(stream);
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True when a file can be created in the folder.
        /// </summary>
        public static bool CheckWritePermissionsInApplicationDataFolder(string folder)
        {
            try
            {
                Directory.CreateDirectory(folder);
                var probe = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
