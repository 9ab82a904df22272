/*
 * Revit command that opens the modify-families workflow when at least one library is configured.
 * After Core's license check calls back Start, the library configuration is loaded. The command's
 * LibraryElements and DataConverter are created on first use and published through static
 * properties on FormModifyFamilies. CommandModifyFamilies then runs and supplies the result. On
 * LibraryServer, the button is enabled only for users with the feature_modify permission.
 */
using Ac.AppApi;
using Ac.AppApi.Controllers;
using Ac.AppApi.Controllers.Interfaces;
using EvriTra.CommonControls;
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.Progress;
using EvriTra.ElementExtentions;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.Commands;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.SmartBrowser.BusinessLogic.FamiliesRenumbering;
using EvriTra.SmartBrowser.BusinessLogic.ModifyFamilies;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.DAL.BrowserSettingsRepository;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.BrowserSettings;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Utilities;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Linq;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual),Regeneration(RegenerationOption.Manual)]
    public class cModifyFamilies : ICommandStart, IExternalCommand, ISmartRevitAppWithResult , EvriTra.Common.Authorization.ICommandStartEnabler, IExternalCommandAvailability
    {
        /// <summary>
        /// This field is only ever set to Cancelled. Every path that does not reach
        /// CommandModifyFamilies, including an exception, returns Cancelled.
        /// </summary>
        public static Result result = Result.Cancelled;
        public UIApplication UiApp { get; set; }
        public LibraryElements LibraryElements { get; set; }
        public DataConverter DataConverter { get; set; }
        public EvriTra.Common.Authorization.IPermission Permission { get; set; } = new EvriTra.Common.Authorization.IdentityManager.Permission()
        {
            Name = "feature_modify"
        };

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return (Core.SmartBrowserVersion != SmartBrowserType.LibraryServer) || applicationData.CanHandle<User>(this.Permission);
        }
        public Result Start(UIApplication UiApp)
        {
            this.UiApp = UiApp;

            Core core = new Core();
            core.Start(this);

            return core.Result;
        }

        public Result Start()
        {
            try
            {
                // Reset on each run because the field is static and shared by all instances.
                result = Result.Cancelled;
                BrowserLibrariesConfiguration settings = new LibrariesConfigFactory().Construct().Load();
                // A null settings object or an empty or null library list skips the whole command
                // and returns Cancelled.
                if (!CollectionUtils.IsNullOrEmptyIList(settings?.AvailableLibraries))
                {

                    // Kept when already set, so the same instance can be reused or supplied from
                    // outside. The document container is built with the flags isDb_ false and
                    // isOnlyWhenDocAreNotSame_ true.
                    if (LibraryElements == null)
                    {
                        LibraryElements = new LibraryElements
                        {
                            DocH = new DocumentContainer(UiApp, isDb_: false, isOnlyWhenDocAreNotSame_: true),
                            MessageDialogService = new MessageDialogService(),
                            ProgressDialogService = new ProgressDialogService()
                        };
                    }

                    // Same lazy rule: an assigned converter is never replaced.
                    if (DataConverter == null)
                        DataConverter = new DataConverter();

                    // Part 002's job editor exports its grid through the converter and numbers
                    // through the library elements.
                    FormModifyFamilies.DataConverter = DataConverter;
                    // Both static properties must be assigned before Start runs
                    // CommandModifyFamilies. Otherwise the form would see whatever a previous run
                    // left there.
                    FormModifyFamilies.LibraryElements = LibraryElements;
                    return new CommandModifyFamilies().Start(UiApp);
                }
            }
            catch { }
            // Any exception from loading settings or running the command is swallowed here and
            // reported to Revit as Cancelled.
            return result;
        }
    }
}
