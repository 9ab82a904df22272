using Autodesk.Revit.UI;

using EvriTra.Common.Excecutors.Implementations;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.SmartBrowser.BusinessLogic.SmartBrowserViewProviders;
using EvriTra.SmartBrowser.Commands;
using EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;

namespace EvriTra.SmartBrowser.Menu
{
    public partial class CreateMenu
    {
        partial void RegisterSmartBrowserMainView(UIControlledApplication application, string smartBrowserName)
        {
            SmartBrowserMainView smartBrowserMainView = new SmartBrowserMainView(
                new SmartBrowserMainViewModelProvider(Core.SmartBrowserVersion,
                                    new ActionExecutor(application),
                                    _eventAggregator));

            // Tracking is attached before registration, while the view still belongs only to
            // this add-in.
            Ga4TrackerHelper.AttachGATrakcingToDockablePane(cSmartBrowserVisibilityToggle.SmartBrowserDockDockablePaneId.Guid.ToString(), smartBrowserMainView, false);

            // Revit allows registering a pane only during start-up, so this path succeeds only
            // when Create runs from the start-up call.
            application.RegisterDockablePane(cSmartBrowserVisibilityToggle.SmartBrowserDockDockablePaneId, smartBrowserName, smartBrowserMainView);
        }
    }
}
