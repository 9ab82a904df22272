/*
 * Revit command that runs Core.Core with the action "CommandUpdateFamiliesFromModifyForm"; Execute
 * passes Revit's UIApplication to Start, and the Result Core records after Start is what Revit
 * receives.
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
    public class CommandUpdateFamiliesFromModifyForm : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Unconditionally available.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// Builds, fills and starts one Core per call; the action parameter stays empty.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core Core = new Core.Core();
            Core.uiApp = UiApp;
            Core.action = "CommandUpdateFamiliesFromModifyForm";
            Core.actionParam = "";
            Core.Start();
            return Core.Result;
        }
    }
}
