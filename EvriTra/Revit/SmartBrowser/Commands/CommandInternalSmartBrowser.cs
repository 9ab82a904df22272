/*
 * Revit command for the Core.Core action "InternalFamilyBrowser". It keeps no state of its own and
 * returns whatever Result Core sets, whether entered from Revit through Execute or from code
 * through Start.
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
    public class CommandInternalSmartBrowser : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Never disables the command; true is returned without looking at the application or
        /// categories.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// uiApp, action and actionParam are assigned before Start because Start takes them from
        /// the instance rather than from arguments.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core Core = new Core.Core();

            Core.uiApp = UiApp;
            Core.action = "InternalFamilyBrowser";
            Core.actionParam = "";
            Core.Start();
            return Core.Result;
        }
    }
}
