using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EvriTra.Common.DTO;
using EvriTra.CommonControls.Filtering.Implementations.Persistance;
using EvriTra.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Models.Services.FilterByProviders;
using EvriTra.Utilities.AppDomainUtils;
using Prism.Events;

namespace EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering.SortMarkConfiguration
{
    /// <summary>
    /// A saved Sort and Mark configuration: which types are numbered (FilterRules), how they are
    /// sorted, grouped and numbered, which parts make the mark, and the parameter it is written to.
    /// Configurations are kept per category (the key is the category's BuiltInCategory name).
    /// </summary>
    public class SBSortMarkConfiguration
    {
        public ParameterData MarkParameter { get; set; }

        public List<ParameterData> ParamsGroupBy { get; set; }

        public List<ParameterData> ParamsNumberBy { get; set; }

        public List<ParameterData> ParamsSortBy { get; set; }

        public List<NumberingPart<ParameterData>> SortMarkParts { get; set; }

        public ListSortDirection SortDirection { get; set; }

        public PersistedFilteringRules FilterRules { get; set; } = new PersistedFilteringRules();

        /// <summary>
        /// The key's folder in the add-in's application data folder.
        /// </summary>
        public static string GetConfigurationsFolder(string key)
        {
            return Path.Combine(ApplicationData.GetFolderPath(Properties.Resources.ApplicationData_ProductG90, Properties.Resources.ApplicationData_SubProductG90), "SortMarkConfigurations", key);
        }

        public static Task<List<SBSortMarkConfiguration>> GetAllConfigurations(string key)
        {
            return Task.FromResult(new SortingMarkIORepository<SBSortMarkConfiguration>(GetConfigurationsFolder(key)).LoadAll().Select(x => x.Item).ToList());
        }

        /// <summary>
        /// The saved configurations of the key that write to the mark parameter (all of them for the
        /// by-configuration choice, where each configuration names its own); a new configuration
        /// writes to the mark parameter.
        /// </summary>
        public static RepositoryManager<SBSortMarkConfiguration> ConstructRepositoryManager(string key, IEventAggregator eventAggregator, ParameterData markParameter)
        {
            bool byConfiguration = markParameter?.Guid == AdditionalCalculatedParameterDataUtils.ByConfigParamGuid;
            return new RepositoryManager<SBSortMarkConfiguration>(eventAggregator,
                new SortingMarkIORepository<SBSortMarkConfiguration>(GetConfigurationsFolder(key)),
                () => new SBSortMarkConfiguration { MarkParameter = byConfiguration ? null : markParameter },
                byConfiguration ? null : new EqualToSelectedParameterConfigsChecker(markParameter));
        }
    }
}
