/*
 * Builds the XML-file repository for the families tree filter configuration. It uses a plain full
 * reader with no migration readers and no access setting. DefaultTreeFilters serves as the default
 * provider and yields a configuration holding a single category filter.
 */
using System.Collections.Generic;
using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.Repository.Data.Xml.Implemantations;
using EvriTra.Repository.Repositories.Implementations;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Repositories;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.SmartBrowser.DAL.FamiliesTreeRepositories
{
    public class TreeFilteringRepositoryFactory : IFactory<IRepository<TreeFiltersConfiguration>>
    {
        public IRepository<TreeFiltersConfiguration> Construct()
        {
            var filePath = ApplicationData.GetFileName("BrowserTreeFiltersConfiguration.xml");

            IFactory<TreeFiltersConfiguration> factory = new DefaultTreeFilters();

            // The same resolved filePath is used both as the repository's storage location and as
            // the reader's source.
            return XmlFileRepository<TreeFiltersConfiguration>
                .Create(filePath)
                .SetReader(new XmlFullReader<TreeFiltersConfiguration>(filePath))
                .SetDefaultProvider(factory);
        }
    }

    class DefaultTreeFilters : IFactory<TreeFiltersConfiguration>
    {
        public TreeFiltersConfiguration Construct()
        {
            // The default list has exactly one filter, identified by the category filter factory
            // GUID, so a fresh tree is filtered by category only.
            var config = new TreeFiltersConfiguration
            {
                TreeFilters = new List<TreeFilter>
                {
                    new TreeFilter(FilterFactoryDisplayModelRepository.CategoryFilterFactoryGUID)
                }
            };

            return config;
        }
    }
}
