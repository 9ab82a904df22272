/*
 * Revit command that hands all of its work to Core.Core under the action name
 * "CommandExportFamilyToTypeCatalog"; the ribbon entry point Execute and the interface method
 * Start end in the same call, so either path gives the same Result.
 */
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


using Ac.AppApi.Controllers.Interfaces;

namespace EvriTra.Revit.SmartBrowser.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CommandExportFamilyToTypeCatalog : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Returns true in every context, so Revit never greys out this command.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// Builds a new Core for each run, fills its UI application, action and an empty action
        /// parameter, and only then calls Start, whose Result it passes back.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core E = new Core.Core();
            E.uiApp=UiApp;
            E.action = "CommandExportFamilyToTypeCatalog";
            E.actionParam = "";
            E.Start();
            return E.Result;
        }
    }
}
