/*
 * Keeps a single item in a field. Load returns that same reference, and Save overwrites it unless
 * the access mode is Read or ReadOnly. Delete resets the item to default in every mode and always
 * returns true.
 */
using EvriTra.Repository.Repositories.Interfaces;

namespace EvriTra.Repository.Repositories.Implementations
{
    /// <summary>
    /// A repository over an item held in memory: Load gives it, Save replaces it.
    /// </summary>
    public class RepositoryAsSimpleProvider<T> : IRepository<T>
    {
        private T _item;
        /// <summary>
        /// The mode starts as ReadWrite, so Save succeeds until SetAccessMode sets Read or
        /// ReadOnly. Every other mode allows writing.
        /// </summary>
        private AccessType _accessMode = AccessType.ReadWrite;

        public RepositoryAsSimpleProvider(T item)
        {
            _item = item;
        }

        public T Load()
        {
            return _item;
        }

        public bool Save(T item)
        {
            if (_accessMode == AccessType.Read || _accessMode == AccessType.ReadOnly)
            {
                return false;
            }

            _item = item;
            return true;
        }

        public bool Delete()
        {
            _item = default(T);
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
    }
}
