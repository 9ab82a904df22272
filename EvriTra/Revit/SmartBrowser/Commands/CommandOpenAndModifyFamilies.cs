/*
 * Revit command that starts Core.Core with the action "CommandOpenAndModifyFamilies" and nothing
 * else; Execute and the interface's Start share one body, so a change to the action text changes
 * both entry points.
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
    public class CommandOpenAndModifyFamilies : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Enabled everywhere; the selected categories are not read.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// Core gets the caller's UIApplication, this action name and an empty parameter before
        /// Start, and the Result it holds afterwards goes straight back to Revit or the caller.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core C = new Core.Core();
            C.uiApp = UiApp;
            C.action = "CommandOpenAndModifyFamilies";
            C.actionParam = "";
            C.Start();
            return C.Result;
        }
    }
}
