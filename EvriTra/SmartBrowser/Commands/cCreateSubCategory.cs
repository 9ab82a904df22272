/*
 * Revit external command that creates a subcategory and follows the same launch path as the other
 * commands. Revit calls Execute, Core validates the license, and Core then calls back the
 * parameterless Start. That Start delegates the work to CommandCreateSubCategory using the stored
 * UiApp. Revit also queries IsCommandAvailable to enable or disable the button.
 */
using Ac.AppApi;
using Ac.AppApi.Controllers;
using Ac.AppApi.Controllers.Interfaces;
using EvriTra.Common.Authorization;
using EvriTra.Common.Authorization.IdentityManager;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.Commands;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Models;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cCreateSubCategory : ICommandStart, IExternalCommand, ISmartRevitAppWithResult, ICommandStartEnabler, IExternalCommandAvailability
    {
        public UIApplication UiApp { get; set; }
        public IPermission Permission { get; set; } = new Permission()
        {
            Name = "feature_modify"
        };

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            // Must be set before Core calls back Start(), which reads it.
            this.UiApp = UiApp;

            Core core = new Core();
            core.Start(this);

            return core.Result;
        }

        public Result Start()
        {
            string message = string.Empty;
            return new CommandCreateSubCategory().Start(UiApp);
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // True for any version other than LibraryServer. On LibraryServer it depends on the
            // user's feature_modify permission.
            return (Core.SmartBrowserVersion != SmartBrowserType.LibraryServer) || applicationData.CanHandle<User>(this.Permission);
        }
    }
}
