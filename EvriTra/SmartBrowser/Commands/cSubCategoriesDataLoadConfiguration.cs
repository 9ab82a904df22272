/*
 * Revit command for configuring how sub-category data is loaded, with the work done by
 * CommandSubCategoriesDataLoadConfiguration. Execute and Start(UIApplication) store the
 * application, give this instance to a new Core, and return Core's Result. The parameterless Start
 * passes the stored UiApp on. Outside the online edition the command is always available; in the
 * online edition it needs the feature_modify permission.
 */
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
    public class cSubCategoriesDataLoadConfiguration : ICommandStart, ICommandStartEnabler, IExternalCommandAvailability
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
            // This must happen before Core gets the instance, because the parameterless Start
            // passes UiApp to the command.
            this.UiApp = UiApp;

            var core = new Core();
            core.Start(this);

            return core.Result;
        }

        public Result Start()
        {
            var message = string.Empty;
            return new CommandSubCategoriesDataLoadConfiguration().Start(UiApp);
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // CanHandle is called only for the online edition. For example, the online edition
            // with a user who lacks feature_modify gives false, while any other edition gives true
            // without a check.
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
