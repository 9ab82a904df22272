/*
 * Revit command that runs Core.Core under the action "CommandSubCategoriesDataLoadConfiguration".
 * It stores nothing, so each Execute or Start call sets up and runs a Core of its own and returns
 * that Core's Result.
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
    public class CommandSubCategoriesDataLoadConfiguration : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// True for every call, so Revit keeps the button enabled.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// The empty actionParam is passed on every run; the action string alone separates this
        /// command from the other wrappers.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core C = new Core.Core();
            C.uiApp = UiApp;
            C.action = "CommandSubCategoriesDataLoadConfiguration";
            C.actionParam = "";
            C.Start();
            return C.Result;
        }
    }
}
