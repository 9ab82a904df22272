/*
 * Revit command that runs Core.Core with the action "CommandGeneralConfiguration"; Execute passes
 * the Revit UIApplication on to Start, which builds the Core, sets its fields, runs it and returns
 * its Result unchanged.
 */
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


using EvriTra.Revit.SmartBrowser.Core;
using Ac.AppApi.Controllers.Interfaces;

namespace EvriTra.Revit.SmartBrowser.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CommandGeneralConfiguration : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Returns true for any selection, so availability never depends on the model.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// The action parameter is empty, so this command differs from its sibling wrappers only by
        /// the action string.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core C = new Core.Core();
            C.uiApp = UiApp;
            C.action = "CommandGeneralConfiguration";
            C.actionParam = "";
            C.Start();
            return C.Result;
        }
    }
}
