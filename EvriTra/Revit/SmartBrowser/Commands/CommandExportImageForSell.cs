/*
 * Revit command whose only job is to run Core.Core with the action "ExportImageForSell" and return
 * the Result Core reports; Execute forwards Revit's UIApplication to Start, so menu clicks and
 * direct calls through the interface share one path.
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
    public class CommandExportImageForSell : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Availability is unconditional: true whatever the selection or document.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// The three fields must be set before Start, since Start is given no arguments; the Result
        /// is read only after Start returns.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core C = new Core.Core();
            C.uiApp = UiApp;
            C.action = "ExportImageForSell";
            C.actionParam = "";
            C.Start();
            return C.Result;
        }



    }
}
