/*
 * Revit command that opens and modifies families, with the work done by
 * CommandOpenAndModifyFamilies. Execute and Start(UIApplication) store the application and give
 * this instance to a new Core, then return Core's Result. The parameterless Start uses the stored
 * UiApp. In the online edition the command is limited by the feature_modify permission.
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
    public class cOpenAndModifyFamilies : ICommandStart, ICommandStartEnabler, IExternalCommandAvailability
    {
        public UIApplication UiApp { get; set; }
        
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            // UiApp is stored before Core receives this instance, because the parameterless Start
            // reads it.
            this.UiApp = UiApp;

            var core = new Core();
            core.Start(this);

            return core.Result;
        }

        public Result Start()
        {
            var message = string.Empty;

            return new CommandOpenAndModifyFamilies().Start(UiApp);
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // The check short-circuits: outside the online edition the command is always available
            // and CanHandle is not called. In the online edition availability is what CanHandle
            // reports for Permission.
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
