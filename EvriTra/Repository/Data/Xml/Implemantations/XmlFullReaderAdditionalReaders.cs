using System.Collections.Generic;
using EvriTra.Repository.Data.Xml.Interfaces;

namespace EvriTra.Repository.Data.Xml.Implemantations
{
    /// <summary>
    /// An XmlFullReader that, when its own file gives nothing, asks the additional readers in
    /// order (for example readers of older settings files) and takes the first item one of them
    /// gives. Writing always goes to its own file.
    /// </summary>
    public class XmlFullReaderAdditionalReaders<T> : XmlFullReader<T>
    {
        private readonly List<IXmlReader<T>> _additionalReaders;
        private readonly bool _useJWRosenSerializer;

        public XmlFullReaderAdditionalReaders(string filePath, List<IXmlReader<T>> additionalReaders,
            bool serializable, bool useJWRosenSerializer)
            : base(filePath, serializable)
        {
            _additionalReaders = additionalReaders ?? new List<IXmlReader<T>>();
            // XmlSerializer is the one serializer here, whichever the caller names.
            _useJWRosenSerializer = useJWRosenSerializer;
        }

        public override T DeserializeItem()
        {
            T item = base.DeserializeItem();

            if (item == null)
            {
                foreach (var reader in _additionalReaders)
                {
                    item = reader.DeserializeItem();
                    if (item != null)
                    {
                        break;
                    }
                }
            }

            return item;
        }
    }
}
