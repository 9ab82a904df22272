/*
 * Revit command tied to the Core.Core action "ProjectFamilyBrowser". Execute hands over
 * commandData.Application and Start does the work, so the command's outcome is exactly the Result
 * Core records.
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
    public class CommandProjectFamilyBrowser : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Returns true regardless of what is selected or open.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// A new Core object is configured and run per invocation; no instance is kept between
        /// calls of this command.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core C = new Core.Core();
            C.uiApp = UiApp;
            C.action = "ProjectFamilyBrowser";
            C.actionParam = "";
            C.Start();
            return C.Result;
        }
    }
}
