/*
 * Runs the shared-parameter creation action. Execute hands the Revit application to Start, which
 * builds a Core with the action name "CreateSharedParameters" and an empty action parameter, runs
 * it, and returns the Result that Core holds afterwards.
 */
using EvriTra.Revit.SmartBrowser.Core;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace EvriTra.Revit.SmartBrowser.Commands
{
    /// <summary>
    /// Manual mode means Revit opens no transaction for this command, so any document change must
    /// be committed inside the Core run.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CommandCreateSharedParameters : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }

        public Result Start(UIApplication UiApp)
        {
            var action = "CreateSharedParameters";
            var actionParam = "";

            var core = new Core.Core { uiApp = UiApp, action = action, actionParam = actionParam };
            core.Start();
            return core.Result;
        }
    }
}
