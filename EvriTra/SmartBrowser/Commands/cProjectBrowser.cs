/*
 * Revit command that opens a modeless project browser window. Execute and Start(UIApplication)
 * store the application and give this instance to a new Core, then return Core's Result. The
 * parameterless Start opens the browser only if one is not already shown and reports any failure
 * to the user. In the online edition the command needs the browse permission.
 */
using System;
using System.Windows.Forms;
using EvriTra.Common.Authorization;
using EvriTra.Common.Authorization.IdentityManager;
using EvriTra.Revit.Extentions.Forms.Moddles;
using EvriTra.Revit.Extentions.Utilities;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Ac.AppApi.Controllers.Interfaces;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class cProjectBrowser : ICommandStart, ICommandStartEnabler, IExternalCommandAvailability
    {
        public UIApplication UiApp { get; set; }

        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            // UiApp must be set here, before Core gets this instance, because the parameterless
            // Start builds the browser manager from it.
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
                // If a form named MCategoryBrowserForm is already open, it is brought to the front
                // and the command ends with Cancelled, so no second modeless browser is created.
                if (FormUtilities.CheckIfFormIsAlreadyOpenAndBringToFron("MCategoryBrowserForm"))
                    return Result.Cancelled;

                var modlessProjectBrowserManager =
                    new ModlessProjectBrowserManager(UiApp) { GroupAnnotationSymbolsAsInRevit = true };
                modlessProjectBrowserManager.ShowModlesProjecBrowser();
                return Result.Succeeded;
            }

            catch (Exception ex)
            {
                // A failure while checking for the form or showing the browser opens an error box
                // titled with the component display name. The box shows the localized prefix
                // followed by the exception message, and the command returns Cancelled.
                MessageBox.Show(SmartBrowserMui.GetString("messageProjectFamilyBrowser") + ex.Message, ConfigAppDomain.GetComponentDisplayName(),  MessageBoxButtons.OK, MessageBoxIcon.Error);
                result = Result.Cancelled;
            }

            return result;
        }

        public bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            // In editions other than online the command is always available. In the online
            // edition, CanHandle decides using the browse permission, not feature_modify.
            return Core.SmartBrowserVersion != Models.SmartBrowserType.SmartBrowserOnline
                ||
                UIApplicationUtilities.CanHandle<EvriTra.SmartBrowser.Common.Cloud.Models.User>(
                    applicationData,
                    Permission
                );
        }

        public IPermission Permission { get; set; } = new Permission { Name = "browse" };
    }
}
