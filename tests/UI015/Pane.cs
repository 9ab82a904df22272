using System.Reflection;
using Autodesk.Revit.UI;
using EvriTra.Common.ValueProviders.Interfaces;
using EvriTra.SmartBrowser.Applications;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;

namespace EvriTra.SmartBrowser.Tests.UI015
{
    /// <summary>
    /// The Smart Browser pane as part 003's start registers it: the host hands the add-in its
    /// application on the first Idling, and the pane's view model comes from the view's provider
    /// with Provide() and ViewLoaded(), as the view's Loaded handler takes it.
    /// </summary>
    internal static class Pane
    {
        public static SmartBrowserMainViewModel Open(UIApplication host)
        {
            var application = new UIControlledApplication();
            new StartUp().OnStartup(application);
            application.RaiseIdling(host);
            var view = (SmartBrowserMainView)application.DockablePanes.Single().Provider;
            var provider = (IProvider<SmartBrowserMainViewModel>)typeof(SmartBrowserMainView)
                .GetField("_mainViewModelProvider", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
            var mainViewModel = provider.Provide();
            mainViewModel.ViewLoaded();
            return mainViewModel;
        }
    }
}
