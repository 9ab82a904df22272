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
    }
}
