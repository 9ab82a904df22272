/*
 * Starts the DWFX import action. Execute passes the Revit application to Start, which configures a
 * Core with the action "cImportDwfx" and an empty parameter, runs it, and returns its Result to
 * Revit or to the caller.
 */
using EvriTra.Revit.SmartBrowser.Core;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Application = Autodesk.Revit.ApplicationServices.Application;

namespace EvriTra.Revit.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cImportDwfx : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            var action = "cImportDwfx";
            var actionParam = "";

            var core = new Core.Core { uiApp = UiApp, action = action, actionParam = actionParam };
            core.Start();
            // Result is read only after Start returns, so it holds whatever value Core set during
            // the run.
            return core.Result;
        }
    }
}
