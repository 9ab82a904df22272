/*
 * Revit command for transferring units, with the work done by CommandTransferUnits. Execute and
 * Start(UIApplication) store the application, give this instance to a new Core, and return Core's
 * Result. The parameterless Start passes the stored UiApp on. In the online edition the command
 * also needs the feature_modify permission.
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
    public class cTransferUnits : ICommandStart, ICommandStartEnabler, IExternalCommandAvailability
    {
        public UIApplication UiApp { get; set; }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            // UiApp is set before Core receives this instance, because the parameterless Start
            // passes it to CommandTransferUnits.
            this.UiApp = UiApp;

            var core = new Core();
            core.Start(this);

            return core.Result;
        }

        public Result Start()
        {
            var message = string.Empty;
            return new CommandTransferUnits().Start(UiApp);
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // Outside the online edition this is always true. In the online edition it is true
            // only if CanHandle accepts Permission.
            return Core.SmartBrowserVersion != Models.SmartBrowserType.SmartBrowserOnline
                ||
                UIApplicationUtilities.CanHandle<
                    EvriTra.SmartBrowser.Common.Cloud.Models.User>
                    (
                        applicationData,
                        Permission
                    );
        }

        public IPermission Permission { get; set; } = new Permission { Name = "feature_modify" };
    }
}
