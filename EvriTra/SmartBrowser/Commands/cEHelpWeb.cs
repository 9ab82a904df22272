/*
 * Opens the help page in a browser without modifying the model, which is why the transaction is
 * read-only. GetHelpURL is public and static, so Core also uses it when configuring the app
 * domain, independent of this command being run.
 */
using EvriTra.Revit.Extentions.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using EvriTra.Utilities.AppDomainUtils;
using Ac.Gui.Controls;
using EvriTra.SmartBrowser.Models;

namespace EvriTra.SmartBrowser.Commands
{
    [Transaction(TransactionMode.ReadOnly), Journaling(JournalingMode.NoCommandData)]
    public class cEHelpWeb : IExternalCommand, Ac.AppApi.Controllers.Interfaces.ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        /// <summary>
        /// Picks the first available source in order: the help address configured in the app domain
        /// for this component, then the component's EHelpUrl parameter, then a fixed address chosen
        /// by product version.
        /// </summary>
        public static string GetHelpURL()
        {
            // Whitespace-only configured values are treated as absent, so lookup falls through to
            // the parameter.
            if (!string.IsNullOrWhiteSpace(ConfigAppDomain.GetHelpAdress(CurrentComponent.Component)))
                return ConfigAppDomain.GetHelpAdress(CurrentComponent.Component);
            if (CurrentComponent.Component.Parameters.GetValue("EHelpUrl") != null)
                return CurrentComponent.Component.Parameters.GetValue("EHelpUrl");

            // The free SmartBrowser edition has its own address. Pro, Power, LibraryLocal and
            // every unlisted version share one address.
            switch (Core.SmartBrowserVersion)
            {            
                case SmartBrowserType.SmartBrowserPro:
                    return "https://vendor.example/products/bim-solutions/smart-browser/e-help";
                case SmartBrowserType.SmartBrowser:
                    return "http://www.vendor.example/products/tools4revit/smart-browser-free/e-help";
                case SmartBrowserType.SmartBrowserPower:
                    return "https://vendor.example/products/bim-solutions/smart-browser/e-help";
                case SmartBrowserType.LibraryLocal:
                    return "https://vendor.example/products/bim-solutions/smart-browser/e-help";
                default:
                    return "https://vendor.example/products/bim-solutions/smart-browser/e-help";
            }        }
        public Result Start(UIApplication UiApp)
        {
            HttpLinkLauncher.OpenLink(GetHelpURL());
            // Always reports success, whatever happens when the link is launched.
            return Result.Succeeded;
        }
    }
}
