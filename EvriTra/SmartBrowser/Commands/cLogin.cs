/*
 * Revit command that toggles the cloud sign-in state. Execute goes through Core for license
 * validation, and Core calls back Start. Start logs out when the shared ApiClient already has a
 * session. Otherwise it publishes an authentication event through the external application's event
 * aggregator, and the listener of that event carries out the login.
 */
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using Prism.Events;
using Microsoft.Extensions.DependencyInjection;
using EvriTra.Common.Events.ExternalApplication;
using EvriTra.Revit.Extentions.UI.Extension;
using EvriTra.Common.ExternalApplication;
using Ac.AppApi.Controllers.Interfaces;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using Ac.AppApi;
using Ac.AppApi.Controllers;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class cLogin : ICommandStart, IExternalCommand, ISmartRevitAppWithResult
    {
        /// <summary>
        /// Static, so its value survives between runs. If Start throws, the value from the previous
        /// run is returned, which is Cancelled only on a first run.
        /// </summary>
        public static Autodesk.Revit.UI.Result result = Autodesk.Revit.UI.Result.Cancelled;

        private IEventAggregator _eventAggregator;
        public UIApplication UiApp { get; set; }
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            this.UiApp = UiApp;

            Core core = new Core();
            core.Start(this);

            return core.Result;
        }

        public Result Start()
        {
            try
            {
                if (UiApp != null)
                {
                    ApiClient api = ApiClient.GetInstance();
                    // Toggle behaviour: the same button signs out when a session exists.
                    if (api.IsLoggedIn)
                        api.Logout();
                    else
                    {
                        // Every step uses null-conditional access. If any service in the chain is
                        // missing, nothing is published, yet the command still reports Succeeded.
                        var ext_app = UiApp.GetExternalApplicationManager<User>();
                        var app_manager = ext_app?.ExternalApplicationManager;
                        var serviceProvider = app_manager?.ServiceProvider;
                        var eventAggregator = serviceProvider?.GetService<IEventAggregator>();
                        var loginEvent = eventAggregator?.GetEvent<AutheticationHandler>();
                        loginEvent?.Publish();
                    }
                }
                // Reached even when UiApp is null, so a run without an application still counts as
                // success.
                result = Autodesk.Revit.UI.Result.Succeeded;
            }
            catch (Exception e)
            {
                // Exceptions are only logged; no message is shown to the user.
                LoggingUtilities.WriteToLogFile(e);
            }
            return result;
        }
    }
}
