/*
 * Revit command that runs Core.Core with the action "FamilyBrowser". Besides Revit calling
 * Execute, StartUp's one-shot Idling handler calls Start directly with the event sender as the
 * UIApplication, so this command also runs at start-up when the general configuration asks for it.
 */
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;


using EvriTra.Revit.SmartBrowser.Core;
using EvriTra.Revit.SmartBrowser.Applications;
using EvriTra.Utilities.AppDomainUtils;
using System.Windows.Forms;
using Ac.AppApi.Controllers.Interfaces;
using EvriTra.SmartBrowser.Models;

namespace EvriTra.Revit.SmartBrowser.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class CommandFamilyBrowser : IExternalCommand, IExternalCommandAvailability, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData,
                                                       ref string message,
                                                       ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Always true, so the command stays enabled whatever the selection.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData,
                                     CategorySet selectedCategories)
        {
            return true;
        }


        /// <summary>
        /// A fresh Core per call means nothing set on an earlier instance reaches this run; the
        /// Result is whatever Core holds after Start.
        /// </summary>
        public Result Start(UIApplication UiApp)
        {
            Core.Core Core = new Core.Core();
            Core.uiApp = UiApp;
            Core.action = "FamilyBrowser";
            Core.actionParam = "";
            Core.Start();
            return Core.Result;
        }



    }
}
