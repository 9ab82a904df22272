/*
 * Revit command that opens the smart browser as a modal WPF window. Start(UIApplication) stores
 * the application and gives this instance to Core. The parameterless Start builds a view-model
 * provider for the current edition, wraps the main view in a window, and waits until that window
 * is closed.
 */
using System;
using System.Windows;
using EvriTra.Common.Excecutors.Implementations;
using EvriTra.SmartBrowser.BusinessLogic.SmartBrowserViewProviders;
using EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Events;
using Ac.AppApi.Controllers.Interfaces;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cSmartBrowser : ICommandStart
    {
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
            Result result = Result.Succeeded;
            try
            {
                // Each run creates a new EventAggregator rather than a shared one, and an
                // ActionExecutor bound to the stored UiApp.
                var browserProvider = new SmartBrowserMainViewModelProvider(
                    Core.SmartBrowserVersion,
                    new ActionExecutor(UiApp),
                    new EventAggregator());
                var smartBrowserDialog = new SmartBrowserMainView(browserProvider);
                var win = new Window { Content = smartBrowserDialog, Height = 420, Width = 600 };
                // ShowDialog blocks until the 600 by 420 window is closed. Exceptions from
                // building or showing the window are caught, and Succeeded is still returned.
                win.ShowDialog();
            }
            catch (Exception)
            { }

            return result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
