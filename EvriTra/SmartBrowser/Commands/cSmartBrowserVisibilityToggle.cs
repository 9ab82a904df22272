/*
 * Toggles the smart browser's dockable pane and reports visibility changes through a Prism event
 * aggregator. The pane button and the ids are held in static fields that other code assigns.
 * SetEvent stores the aggregator and subscribes to login failures, which toggle the pane the same
 * way Start does. Start goes through Core like the other commands.
 */
using System;
using EvriTra.Common.UI.RevitMenuItems;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Prism.Events;
using Ac.AppApi.Controllers.Interfaces;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cSmartBrowserVisibilityToggle : ICommandStart
    {
        private static IEventAggregator _eventAggregator;
        public static DockablePaneToggleButton SmartBorwserDockablePane;
        public static Guid SmartBrowserDockPaneId;
        public static DockablePaneId SmartBrowserDockDockablePaneId;

        /// <summary>
        /// Call this before login failures are expected to toggle the pane, or before Start is
        /// expected to publish. Each call stores the given aggregator and subscribes LoginFailure
        /// to it again.
        /// </summary>
        public static void SetEvent(IEventAggregator ev)
        {
            _eventAggregator = ev;

            _eventAggregator
                .GetEvent<LoginFailureEvent>()
                .Subscribe(LoginFailure);
        }

        /// <summary>
        /// Runs the same two toggles as Start, so the button state and the dock visibility change
        /// together.
        /// </summary>
        private static void LoginFailure()
        {
            SmartBorwserDockablePane.Toggle();
            SmartBorwserDockablePane.ToggleDockVisibility();
        }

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
                SmartBorwserDockablePane.Toggle();
                SmartBorwserDockablePane.ToggleDockVisibility();

                // An event is published only when the toggle ends in the On state and SetEvent has
                // supplied an aggregator. Turning the pane off publishes nothing.
                if (SmartBorwserDockablePane.ToggleState == ToggleStatus.On && _eventAggregator != null)
                    _eventAggregator.GetEvent<MainVisibilityChangedEvent>().Publish();
            }
            catch (Exception exc)
            {
                // SmartBorwserDockablePane must be assigned before Start runs. Any failure,
                // including an unassigned pane, is logged by its message only, and Succeeded is
                // still returned.
                LoggingUtilities.WriteToLogFile(exc.Message);
            }

            return result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return true;
        }
    }
}
