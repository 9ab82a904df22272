/*
 * Keeps one object of type T in a file and hands it out or writes it back through pluggable parts.
 * A caller builds an instance with Create and chains the Set methods, each storing one part and
 * returning the same instance; parts left unset are skipped. Load tries the manual function, then
 * the reader, then the default factory. The access mode is checked on each Save and Delete call,
 * so it can change between calls.
 */
using System;
using System.IO;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Repository.Data.Xml.Interfaces;
using EvriTra.Repository.Repositories.Interfaces;

namespace EvriTra.Repository.Repositories.Implementations
{
    /// <summary>
    /// A repository of one item kept in an XML file. Load reads the file through the manual
    /// deserialize function (given the file path) when one is set and the file exists, else through
    /// the reader; when that gives nothing, the default provider builds the item. The load and
    /// save functions process the item on its way in and out. Writing is refused in the Read and
    /// ReadOnly access modes.
    /// </summary>
    public class XmlFileRepository<T> : IRepository<T> where T : class
    {
        private readonly string _filePath;
        private IXmlReader<T> _reader;
        private IFactory<T> _defaultProvider;
        private Func<T, T> _loadProcessingFunc;
        private Func<T, T> _saveProcessingFunc;
        private Func<string, T> _manualDeserializeFunc;
        /// <summary>
        /// Starts as ReadWrite, so a repository set up without SetAccessor can save and delete.
        /// </summary>
        private AccessType _accessMode = AccessType.ReadWrite;

        /// <summary>
        /// Private so that instances come only from Create, which begins the chained setup.
        /// </summary>
        private XmlFileRepository(string filePath)
        {
            _filePath = filePath;
        }

        public static XmlFileRepository<T> Create(string filePath)
        {
            return new XmlFileRepository<T>(filePath);
        }

        public XmlFileRepository<T> SetReader(IXmlReader<T> reader)
        {
            _reader = reader;
            return this;
        }

        public XmlFileRepository<T> SetDefaultProvider(IFactory<T> defaultProvider)
        {
            _defaultProvider = defaultProvider;
            return this;
        }

        /// <summary>
        /// Sets the same field as SetAccessMode, but returns the instance so it can be chained.
        /// </summary>
        public XmlFileRepository<T> SetAccessor(AccessType accessMode)
        {
            _accessMode = accessMode;
            return this;
        }

        public XmlFileRepository<T> SetLoadProcessingFunc(Func<T, T> loadProcessingFunc)
        {
            _loadProcessingFunc = loadProcessingFunc;
            return this;
        }

        public XmlFileRepository<T> SetSaveProcessingFunc(Func<T, T> saveProcessingFunc)
        {
            _saveProcessingFunc = saveProcessingFunc;
            return this;
        }

        public XmlFileRepository<T> SetManualDeserializeFunc(Func<string, T> manualDeserializeFunc)
        {
            _manualDeserializeFunc = manualDeserializeFunc;
            return this;
        }

        public IXmlReader<T> DataReader => _reader;

        public T Load()
        {
            T item = null;

            // The file check keeps the manual function from being called on a missing path; an
            // exception it throws is swallowed and counts as no result, so Load falls through to
            // the reader.
            if (_manualDeserializeFunc != null && File.Exists(_filePath))
            {
                try
                {
                    item = _manualDeserializeFunc(_filePath);
                }
                catch
                {
                    item = null;
                }
            }

            if (item == null && _reader != null)
            {
                item = _reader.DeserializeItem();
            }

            if (item == null && _defaultProvider != null)
            {
                item = _defaultProvider.Construct();
            }

            // Runs even when every source gave null, so the function must accept null; with no
            // function set, null is returned as is.
            if (_loadProcessingFunc != null)
            {
                item = _loadProcessingFunc(item);
            }

            return item;
        }

        public bool Save(T item)
        {
            // Checked before the save function runs, so a refused save calls nothing and leaves
            // the item untouched.
            if (!CanWrite() || _reader == null)
            {
                return false;
            }

            if (_saveProcessingFunc != null)
            {
                item = _saveProcessingFunc(item);
            }

            return _reader.SerializeItem(item);
        }

        public bool Delete()
        {
            // False when writing is refused or there is no file; File.Delete itself can still
            // throw, for example on a locked file.
            if (!CanWrite() || !File.Exists(_filePath))
            {
                return false;
            }

            File.Delete(_filePath);
            return true;
        }

        public void SetAccessMode(AccessType mode)
        {
            _accessMode = mode;
        }

        public AccessType GetAccessMode()
        {
            return _accessMode;
        }

        /// <summary>
        /// Any mode other than Read and ReadOnly allows writing, ReadWrite included.
        /// </summary>
        private bool CanWrite() => _accessMode != AccessType.Read && _accessMode != AccessType.ReadOnly;
    }
}
