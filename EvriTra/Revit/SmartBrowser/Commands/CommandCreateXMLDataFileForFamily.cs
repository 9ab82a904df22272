/*
 * Launches the XML data file action for families. Execute forwards to Start, which fills a new
 * Core with the application, the action key "XMLManager" and an empty parameter, calls Start on it
 * and returns the Result it ends with.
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
    public class CommandCreateXMLDataFileForFamily : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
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
            // The action key differs from the class name, so renaming the class leaves the string
            // Core receives unchanged.
            var action = "XMLManager";
            var actionParam = "";

            var core = new Core.Core { uiApp = UiApp, action = action, actionParam = actionParam };
            core.Start();
            return core.Result;
        }
    }
}
