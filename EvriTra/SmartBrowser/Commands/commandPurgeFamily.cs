/*
 * Revit command that purges families, with the work done by CommandPurgeFamily.
 * Start(UIApplication) stores the application and gives this instance to a new Core, then returns
 * Core's Result. The parameterless Start passes the stored UiApp to CommandPurgeFamily.
 */
using EvriTra.Revit.SmartBrowser.Commands;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;

namespace EvriTra.SmartBrowser.Commands
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class commandPurgeFamily : ICommandStart, ISmartRevitAppWithResult
    {
        public UIApplication UiApp { get; set; }
        public ElementSet elements;

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            this.UiApp = UiApp;

            var core = new Core();
            core.Start(this);

            return core.Result;
        }

        public Result Start()
        {
            var message = string.Empty;
            return new CommandPurgeFamily().Start(UiApp);
        }
        
        /// <summary>
        /// This command is always available, with no edition or permission check.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
