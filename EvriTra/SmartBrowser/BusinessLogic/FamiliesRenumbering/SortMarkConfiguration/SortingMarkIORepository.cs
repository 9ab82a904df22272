/*
 * Stores objects of type T as XML files in one folder. LoadAll deserializes every .xml file there,
 * GetFilePath builds a file's path from a name, Save writes an item to a path, and Delete removes
 * a file. Nothing is cached, so each LoadAll reads the disk again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using EvriTra.Repository.Common;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.Utilities;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration
{
    /// <summary>
    /// The saved Sort and Mark configurations of one key (a category): one XML file per
    /// configuration in the key's folder, named after the configuration.
    /// </summary>
    public class SortingMarkIORepository<T> : IItemsFilesRepository<T> where T : class
    {
        public SortingMarkIORepository(string folder)
        {
            Folder = folder;
        }

        public string Folder { get; }

        /// <summary>
        /// Every readable configuration of the folder, by file name; unreadable files are skipped.
        /// </summary>
        public List<DeserializedObjectFromFile<T>> LoadAll()
        {
            var result = new List<DeserializedObjectFromFile<T>>();
            // A folder that does not exist yet means no configurations, not an error.
            if (!InputOutputUtilities.DirectoryExists(Folder))
            {
                return result;
            }
            // Files are read in order of their full path under the default string comparer.
            foreach (var file in Directory.GetFiles(Folder, "*.xml").OrderBy(x => x))
            {
                // A file that cannot be opened or does not deserialize as T is skipped silently,
                // so one bad file does not stop the rest from loading.
                try
                {
                    using (var stream = File.OpenRead(file))
                    {
                        if (new XmlSerializer(typeof(T)).Deserialize(stream) is T item)
                        {
                            result.Add(new DeserializedObjectFromFile<T>(item, file));
                        }
                    }
                }
                catch { }
            }
            return result;
        }

        /// <summary>
        /// For example, name "Doors" gives Doors.xml inside Folder; the name is used as given.
        /// </summary>
        public string GetFilePath(string name)
        {
            return Path.Combine(Folder, name + ".xml");
        }

        public bool Save(T item, string filePath)
        {
            try
            {
                // Creating the folder first lets the first save for a new key succeed; File.Create
                // overwrites an existing file, and any exception gives false instead of throwing.
                Directory.CreateDirectory(Folder);
                using (var stream = File.Create(filePath))
                {
                    new XmlSerializer(typeof(T)).Serialize(stream, item);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool Delete(string filePath)
        {
            return InputOutputUtilities.DeleteFile(filePath);
        }
    }
}
