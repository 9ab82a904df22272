using EvriTra.Common.Authorization;
using EvriTra.Common.Authorization.IdentityManager;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.Revit.SmartBrowser.Commands;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual)]
    public class cUpgradeProjects : ICommandStart, ICommandStartEnabler, IExternalCommandAvailability
    {
        public UIApplication UiApp { get; set; }

        /// <summary>
        /// The external command entrance
        /// </summary>
        /// <param name="commandData"> The commandData </param>
        /// <param name="message"> The message </param>
        /// <param name="elements"> The elements </param>
        /// <returns> The result status </returns>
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

            // The project upgrade matches project files and templates (".rvt" or ".rte") instead of
            // families.
            return new CommandUpgradeProjects().Start(UiApp);
        }

        /// <summary>
        /// Same permission rule as the family upgrade: online users need "feature_modify", and
        /// other editions are never blocked.
        /// </summary>
        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            return Core.SmartBrowserVersion != Models.SmartBrowserType.SmartBrowserOnline
                ||
                UIApplicationUtilities.CanHandle<
                    EvriTra.SmartBrowser.Common.Cloud.Models.User>
                    (
                        applicationData,
                        Permission
                    );
        }

        public IPermission Permission { get; set; } = new Permission { Name = "feature_modify" };
    }
}
