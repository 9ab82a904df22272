/*
 * Revit command bound to the Core.Core action
 * "CommandUpdateFamiliesFromLibraryWithSmartFamilyBrowser", a string that differs from the class
 * name; Execute and Start share one path ending in Core's Result.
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
    public class CommandUpdateFamiliesFromLibrary : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// The action string is passed as written, with no check here, and the empty parameter
        /// travels with it to a new Core.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core Core = new Core.Core();
            Core.uiApp = UiApp;
            Core.action = "CommandUpdateFamiliesFromLibraryWithSmartFamilyBrowser";
            Core.actionParam = "";
            Core.Start();
            return Core.Result;
        }
    }
}
