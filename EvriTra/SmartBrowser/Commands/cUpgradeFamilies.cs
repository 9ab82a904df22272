/*
 * Upgrades family files as a Revit external command by handing the work to CommandUpgradeFamilies.
 * Execute passes the application to Start(UIApplication), which stores it in UiApp and runs a new
 * Core with this command. The parameterless Start builds the upgrade command from that stored
 * UiApp, so UiApp has to be set before it runs. Availability depends on the edition: only the
 * online edition checks the user's permission.
 */
using EvriTra.Common.Authorization;
using EvriTra.Common.Authorization.IdentityManager;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.Commands;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cUpgradeFamilies : ICommandStart, ICommandStartEnabler, IExternalCommandAvailability
    {
        public UIApplication UiApp { get; set; }
        
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            // Stored before Core runs so that the parameterless Start, which reads UiApp, gets the
            // current application.
            this.UiApp = UiApp;

            var core = new Core();
            core.Start(this);

            // The value is whatever Core holds once its Start returns.
            return core.Result;
        }

        public Result Start()
        {
            var message = string.Empty;

            // Upgrades family files only ("*.rfa"); projects have their own command.
            return new CommandUpgradeFamilies().Start(UiApp);
        }

        /// <summary>
        /// Offline editions always allow it; the online edition requires the "feature_modify"
        /// permission for the current user.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return Core.SmartBrowserVersion != Models.SmartBrowserType.SmartBrowserOnline
                ||
                UIApplicationUtilities.CanHandle<
                    EvriTra.SmartBrowser.Common.Cloud.Models.User>
                    (
                        applicationData,
                        Permission
                    );
        }

        /// <summary>
        /// The property is settable, so assigning another permission changes the right the online
        /// check requires.
        /// </summary>
        public IPermission Permission { get; set; } = new Permission { Name = "feature_modify" };
    }
}
