using System;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Repository.Data.Xml.Interfaces;
using EvriTra.Repository.Repositories.Interfaces;

namespace EvriTra.Repository.Repositories.Implementations
{
    /// <summary>
    /// A repository of one item kept as the XML of a cloud library at Url: the reader (an
    /// XmlCloudReader) reads and writes it, the default provider builds the item when there is
    /// none, the load and save functions process it on its way in and out. Writing is refused in
    /// the Read and ReadOnly access modes.
    /// </summary>
    public class XmlCloudRepository<T> : IRepository<T> where T : class
    {
        private readonly IFactory<T> _defaultProvider;
        private readonly Func<T, T> _loadProcessingFunc;
        private readonly Func<T, T> _saveProcessingFunc;
        private readonly Func<string, T> _deserializeFunc;
        private AccessType _accessMode = AccessType.ReadWrite;

        public XmlCloudRepository(string url, IXmlReader<T> dataReader, IFactory<T> defaultProvider,
            Func<T, T> loadProcessingFunc, Func<T, T> saveProcessingFunc, Func<string, T> deserializeFunc)
        {
            Url = url;
            DataReader = dataReader;
            _defaultProvider = defaultProvider;
            _loadProcessingFunc = loadProcessingFunc;
            _saveProcessingFunc = saveProcessingFunc;
            _deserializeFunc = deserializeFunc;
        }

        public string Url { get; }

        public IXmlReader<T> DataReader { get; }

        public T Load()
        {
            T item = DataReader?.DeserializeItem();
            if (item == null && _defaultProvider != null)
            {
                item = _defaultProvider.Construct();
            }
            return _loadProcessingFunc != null ? _loadProcessingFunc(item) : item;
        }

        public bool Save(T item)
        {
            if (_accessMode == AccessType.Read || _accessMode == AccessType.ReadOnly || DataReader == null)
            {
                return false;
            }
            return DataReader.SerializeItem(_saveProcessingFunc != null ? _saveProcessingFunc(item) : item);
        }

        /// <summary>
        /// A cloud library is not deleted through its repository.
        /// </summary>
        public bool Delete()
        {
            return false;
        }

        public void SetAccessMode(AccessType mode)
        {
            _accessMode = mode;
        }

        public AccessType GetAccessMode()
        {
            return _accessMode;
        }
    }
}
