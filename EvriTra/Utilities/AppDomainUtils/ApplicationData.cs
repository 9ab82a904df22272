using System;
using System.IO;
using System.Xml.Serialization;

namespace EvriTra.Utilities.AppDomainUtils
{
    /// <summary>
    /// The user's application-data folder of a product ("&lt;AppData&gt;\product\subProduct") and the
    /// XML files kept in it.
    /// </summary>
    public static class ApplicationData
    {
        public enum FileExistsAction
        {
            Overwrite,
            Delete
        }

        public static string GetFolderPath(string product, string subProduct)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (!string.IsNullOrEmpty(product))
            {
                folder = Path.Combine(folder, product);
            }
            if (!string.IsNullOrEmpty(subProduct))
            {
                folder = Path.Combine(folder, subProduct);
            }
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A file in the folder of the product the application domain was set up for.
        /// </summary>
        public static string GetFilePath(string file)
        {
            return Path.Combine(GetFolderPath(ConfigAppDomain.Product, ConfigAppDomain.SubProduct), file);
        }

        public static object DeserializeXml(Type type, string file, string product, string subProduct)
        {
            using (var stream = File.OpenRead(Path.Combine(GetFolderPath(product, subProduct), file)))
            {
                return new XmlSerializer(type).Deserialize(stream);
            }
        }

        public static string FolderPath => GetFolderPath(ConfigAppDomain.Product, ConfigAppDomain.SubProduct);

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

        /// <summary>
        /// Writes an object as XML into the settings folder.
        /// </summary>
        public static bool SerializeXml(object item, string fileName)
        {
            return SerializeXmlWithPath(item, GetFileName(fileName));
        }

        /// <summary>
        /// Writes an object as XML into the folder of the given product.
        /// </summary>
        public static bool SerializeXml(object item, string fileName, string product, string subProduct)
        {
            return SerializeXmlWithPath(item, Path.Combine(GetFolderPath(product, subProduct), fileName));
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
