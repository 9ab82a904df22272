/*
 * Revit command that runs Core.Core with the action "PurgeFamily". It is reached through Execute
 * when Revit invokes it, or through Start when called as an ISmartRevitAppWithResult, and both
 * return Core's Result.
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
    public class CommandPurgeFamily : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Always available to Revit, whatever the context.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// The local shares the name Core with its namespace and type; the assignments set fields
        /// on this instance before Start runs it.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core Core = new Core.Core();

            Core.uiApp = UiApp;
            Core.action = "PurgeFamily";
            Core.actionParam = "";
            Core.Start();
            return Core.Result;
        }
    }
}
