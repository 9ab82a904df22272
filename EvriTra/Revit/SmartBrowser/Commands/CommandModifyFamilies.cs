/*
 * Revit command that delegates to Core.Core with the action "CommandModifyFamilies". Execute
 * ignores the message and element set Revit offers, so it never reports failure text or elements
 * back, and only Core's Result decides the outcome.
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
    public class CommandModifyFamilies : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// True in all cases.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// Each call builds and runs its own Core with an empty action parameter.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core C = new Core.Core();
            C.uiApp = UiApp;
            C.action = "CommandModifyFamilies";
            C.actionParam = "";
            C.Start();
            return C.Result;
        }
    }
}
