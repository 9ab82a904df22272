/*
 * Revit external application that sets up the add-in when Revit starts and tidies up when it
 * closes. OnStartup first closes any open DWFx viewer forms. It then builds a dependency-injection
 * container that holds the UIControlledApplication and one Prism event aggregator. Next it creates
 * the ribbon menu and registers an application manager, whose authorization uses a modal login
 * dialog and an API client tied to that same event aggregator. The menu is created first, and the
 * manager then receives CreateMenu.SmartBrowserPanel. OnShutdown closes viewer forms again,
 * deletes the temporary template copy if it exists, and sends the collected GA4 events.
 */
using EvriTra.Common.Authorization;
using EvriTra.Common.Authorization.IdentityManager;
using EvriTra.Common.ExternalApplication;
using EvriTra.Common.ExternalApplication.Manager;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Menu;
using EvriTra.SmartBrowser.UI.Views.Login;
using EvriTra.Utilities;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Microsoft.Extensions.DependencyInjection;
using Prism.Events;
using System.IO;
using System.Windows;

namespace EvriTra.SmartBrowser.Applications
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class StartUp : IManageableExternalApplication<User>
    {
        public IApplicationManager<User> ExternalApplicationManager { get; private set; }

        public Result OnStartup(UIControlledApplication application)
        {
            //Check if dwfx viewer is open, close all dwfx viewers
            DwfxViewerUtils.DWFViewerFormShutDown();
            ServiceProvider serviceProvider = GetServicesProvider(application);
            var eventAggregator = (IEventAggregator)serviceProvider.GetService(typeof(IEventAggregator));

            // Passing true marks the menu as built from Revit startup, and the same container is
            // handed over, so the menu and the application manager share one service provider.
            CreateMenu.CreateInstance().SetInitializedFromRevitStartUp(true).SetServiceProvider(serviceProvider).Create();

            #region IdentityManager
            ExternalApplicationManager = ApplicationManager<User>.GetInstance()
                .SetServiceProvider(serviceProvider)
                .SetApplicationPanel(CreateMenu.SmartBrowserPanel)
                .SetAuthorization(Authorization<User>.CreateInstance<User>()
                    .SetServiceProvider(serviceProvider)
                    .SetLoginAction(() =>
                    {
                        // The login action opens the WPF login window modally, so the call blocks
                        // until the user closes it.
                        var wpfView = new LoginView();
                        wpfView.ShowDialog();
                    })
                    .SetRefreshLogin(ApiClient.GetInstance().SetEventAggregator(eventAggregator))
                    .RefreshAuth()
                );
            #endregion IdentityManager
            return Result.Succeeded;
        }
        private ServiceProvider GetServicesProvider(UIControlledApplication application)
        {
            var services = new ServiceCollection();
            ConfigureServices(application, services);
            return services.BuildServiceProvider();
        }
        private void ConfigureServices(UIControlledApplication application, ServiceCollection services)
        {
            // The existing application instance is registered as a singleton, and EventAggregator
            // is created once on first request and then shared by every consumer.
            services.AddSingleton(application);
            services.AddSingleton<IEventAggregator, EventAggregator>();
        }

        /// <summary>
        /// This is the method that is called when closing Revit
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            DwfxViewerUtils.DWFViewerFormShutDown();

            //Check temporal file
            if (Revit.SmartBrowser.SBGlobalConstants.fullPathTemplateToCopy.FileExists())
            {
                Revit.SmartBrowser.SBGlobalConstants.fullPathTemplateToCopy.DeleteFile();
            }
            Ga4Helper.SendEvents();
            return Result.Succeeded;
        }

    }
}
