using System.IO;
using System.Xml.Serialization;

namespace EvriTra.Utilities.SerializationUtils
{
    public static class Serializer
    {
        /// <summary>
        /// Writes the object as XML to the named file in the tool's application data folder
        /// (AppData\product\subProduct), creating the folder if needed.
        /// </summary>
        public static void SerilizeIntoToolAppFolder(object obj, string fileName, string product, string subProduct)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), product, subProduct);
            Directory.CreateDirectory(folder);
            using (var writer = new StreamWriter(Path.Combine(folder, fileName)))
            {
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
            }
        }
    }
}
