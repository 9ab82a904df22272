/*
 * Revit command that updates a project's families from a library. The parameterless Start builds
 * four configuration repositories for the current edition and gives them to a provider that
 * produces one library configuration. The update command runs only if that configuration lists at
 * least one available library. Start(UIApplication) stores the application for this and goes
 * through Core. In the online edition the command needs the browse permission.
 */
using EvriTra.Common.Authorization;
using EvriTra.Common.Authorization.IdentityManager;
using EvriTra.Repository.Repositories.Interfaces;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.Commands;
using EvriTra.SmartBrowser.BusinessLogic.SmartBrowserViewModelsProviders;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.DAL.BrowserSettingsRepository;
using EvriTra.SmartBrowser.DAL.LibraryReaders.Cloud;
using EvriTra.SmartBrowser.DAL.XmlLibraryReaders;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Models.Interfaces;
using EvriTra.Utilities;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cUpdateFamiliesFromLibrary : ICommandStart, ICommandStartEnabler, IExternalCommandAvailability
    {
        public UIApplication UiApp { get; set; }

        /// <summary>
        /// The external command entrance
        /// </summary>
        /// <param name="commandData"> The commandData </param>
        /// <param name="message"> The message </param>
        /// <param name="elements"> The elements </param>
        /// <returns> The result status </returns>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            this.UiApp = UiApp;

            var core = new Core();
            core.Start(this);

            return core.Result;
        }

        public Result Start()
        {
            // Each repository is built before anything is read. Only the location repository
            // factory receives the edition directly.
            IRepository<BrowserLibraryLocation> libraryLocationRepository =
                new BrowserLibraryLocationRepositoryFactory(Core.SmartBrowserVersion).Construct();
            IRepository<BrowserLibrariesConfiguration> basicLibrarieseConfigRepository =
                new LibrariesConfigFactory().Construct();
            IRepository<BrowserLibrariesConfiguration> companyLibrariesConfigurationWebReader =
                new CompanyLibrariesConfigFactory().Construct();
            // Only the online edition gets a cloud reader, limited to the favorites workspace ids.
            // Other editions pass null to SetCloudReader.
            IRepository<BrowserLibrariesConfiguration> publicLibrariesConfigurationWebReader =
                new CloudLibrariesConfigFactory()
                    .SetCloudReader(
                        Core.SmartBrowserVersion == Models.SmartBrowserType.SmartBrowserOnline
                            ? new CloudReader()
                                .SetWorkspaceIdsToFilter("favorites")
                            : null)
                    .Construct();

            // The provider gets the edition and all four repositories, and Provide returns the
            // single configuration tested below.
            BrowserLibrariesConfiguration browserLibrariesConfiguration =
                    new SmartBrowserLibraresConfigurationProvider(Core.SmartBrowserVersion,
                                                                  libraryLocationRepository,
                                                                  basicLibrarieseConfigRepository,
                                                                  companyLibrariesConfigurationWebReader,
                                                                  publicLibrariesConfigurationWebReader)
                        .Provide();
            IFamiliesXmlLibraryRepositoryFactory familiesXmlLibraryRepositoryFactory
                = new FamiliesXmlLibraryRepositoryFactory();
            // The ?. treats a null configuration like one with no libraries. With zero
            // AvailableLibraries the command returns Cancelled. With one or more, it starts
            // CommandUpdateFamiliesFromModifyForm with the stored UiApp and returns that command's
            // result.
            if (!CollectionUtils.IsNullOrEmptyIList(browserLibrariesConfiguration?.AvailableLibraries))
            {
                // Part 002's update of the project's families from a library file.
                return new CommandUpdateFamiliesFromModifyForm().Start(UiApp);

            }
            return Result.Cancelled;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // Outside the online edition the command is always available. Online users need the
            // browse permission, not feature_modify.
            return Core.SmartBrowserVersion != Models.SmartBrowserType.SmartBrowserOnline
                ||
                UIApplicationUtilities.CanHandle<EvriTra.SmartBrowser.Common.Cloud.Models.User>(
                    applicationData,
                    Permission
                );
        }

        public IPermission Permission { get; set; } = new Permission { Name = "browse" };
    }
}
