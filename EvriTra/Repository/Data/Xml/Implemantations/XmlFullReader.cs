using System;
using System.IO;
using System.Xml.Serialization;
using EvriTra.Repository.Data.Xml.Interfaces;

namespace EvriTra.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// Reads and writes a whole item as one XML file (XmlSerializer). When serializable is false the
    /// file is not read through the serializer (the repository parses it by its own function), but
    /// items are still written through it. A missing or unreadable file reads as null.
    /// </summary>
    public class XmlFullReader<T> : IXmlReader<T>
    {
        protected string _filePath;
        protected bool _serializable;

        public XmlFullReader(string filePath, bool serializable = true)
        {
            _filePath = filePath;
            _serializable = serializable;
        }

        public string FilePath => _filePath;

        public virtual T DeserializeItem()
        {
            if (!_serializable || string.IsNullOrEmpty(_filePath) || !File.Exists(_filePath))
            {
                return default(T);
            }

            try
            {
                using (var stream = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }
            catch
            {
                return default(T);
            }
        }

        public virtual bool SerializeItem(T item)
        {
            if (item == null || string.IsNullOrEmpty(_filePath))
            {
                return false;
            }

            var directory = Path.GetDirectoryName(_filePath);
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // Written beside the file first, so a failed write leaves the old file whole.
            var temporaryPath = _filePath + ".tmp";
            using (var stream = new FileStream(temporaryPath, FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, item);
            }

            if (File.Exists(_filePath))
            {
                File.Delete(_filePath);
            }
            File.Move(temporaryPath, _filePath);

            return true;
        }
    }
}
