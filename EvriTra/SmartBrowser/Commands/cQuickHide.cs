/*
 * Revit command that shows or hides the quick-hide tree window. Start(UIApplication) stores the
 * application and gives this instance to Core. The parameterless Start then calls ShowHide with
 * the stored UiApp on the window's shared instance.
 */
using System.Windows.Forms;
using EvriTra.BimTreeCore.UI.QuickHide.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Events;
using Ac.AppApi.Controllers.Interfaces;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cQuickHide : ICommandStart
    {
        private static IEventAggregator _eventAggregator;

        public UIApplication UiApp { get; set; }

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
            try
            {
                // Any exception from getting the instance or from ShowHide is caught, and the
                // command still reports Succeeded.
                QuickHideTreeWindow.GetInstance().ShowHide(UiApp);
            }
            catch
            {
            }
            
            return Result.Succeeded;
        }
        
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
