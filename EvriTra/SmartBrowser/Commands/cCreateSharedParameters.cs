/*
 * Revit external command that creates shared parameters. Execute stores the application and hands
 * this object to a new Core. Core runs the license check for the product version and then calls
 * back the parameterless Start, which runs the actual command. The result Core records, Cancelled
 * unless that callback ran, is returned to Revit.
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
using EvriTra.SmartBrowser.Mui;
using System.Windows.Controls;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cCreateSharedParameters : ICommandStart, IExternalCommand, ISmartRevitAppWithResult, ICommandStartEnabler, IExternalCommandAvailability
    {
        public UIApplication UiApp { get; set; }
        /// <summary>
        /// Only consulted when the product version is LibraryServer, through IsCommandAvailable.
        /// </summary>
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
            this.UiApp = UiApp;

            Core core = new Core();
            core.Start(this);

            return core.Result;
        }

        public Result Start()
        {
            string message = string.Empty;
            return new CommandCreateSharedParameters().Start(UiApp);
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // Short-circuits: every version except LibraryServer enables the button without asking
            // for the permission. LibraryServer enables it only when the current user holds
            // feature_modify.
            return (Core.SmartBrowserVersion != SmartBrowserType.LibraryServer) || applicationData.CanHandle<User>(this.Permission);
        }
    }
}
