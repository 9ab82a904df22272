/*
 * Builds a cloud-backed libraries configuration repository from a stored CloudReader.
 * SetCloudReader returns the factory for chaining and must run before Construct, since Construct
 * passes on whatever reader the field holds, which is null if it was never set.
 */
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.DAL.LibraryReaders.Cloud;
using EvriTra.SmartBrowser.Models.BrowserSettings;

namespace EvriTra.SmartBrowser.DAL.BrowserSettingsRepository
{
    /// <summary>
    /// Custom Class.
    /// </summary>
    public class CloudLibrariesConfigFactory : IFactory<IRepository<BrowserLibrariesConfiguration>>
    {
        private CloudReader _cloudReader;

        /// <summary>
        /// Custom method.
        /// </summary>
        public CloudLibrariesConfigFactory SetCloudReader(CloudReader cloudReader)
        {
            _cloudReader = cloudReader;

            return this;
        }

        /// <summary>
        /// Custom method.
        /// </summary>
        public IRepository<BrowserLibrariesConfiguration> Construct()
        {
            // A new repository is created on each call, but all of them share the same reader
            // instance.
            return new CloudLibrariesRepository<BrowserLibrariesConfiguration>()
                .SetCloudReader(_cloudReader);
        }
    }
}
