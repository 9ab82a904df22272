/*
 * Shows the add-in's About information from Revit. Execute forwards to Start, which first sets the
 * app domain's language, product data and help address, then restores the thread culture, reads
 * the localized about text and passes it, with the installed package, package, component id and
 * licence-button setting, to Manager.ShowAboutInfo.
 */
using Ac.AppApi.Controllers.Interfaces;
using Ac.Products;
using Ac.Products.Licence;
using EvriTra.Revit.Extentions.Licencing;
using EvriTra.Utilities.AppDomainUtils;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EvriTra.SmartBrowser.Commands
{
	[Transaction(TransactionMode.ReadOnly)]
	[Journaling(JournalingMode.NoCommandData)]
	public class cAbout : IExternalCommand, ISmartRevitAppWithResult
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			return Start(commandData.Application);
		}

		public Result Start(UIApplication UiApp)
		{
            // Config AppDomain 
            Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            // Language is assigned on the line above before InitAppDomain reads it, so the app
            // domain is set up in the chosen language.
            ConfigAppDomain.InitAppDomain(Ac.Mui.Localization.Language, Properties.Resources.ApplicationData_ProductG90, Properties.Resources.ApplicationData_SubProductG90, cEHelpWeb.GetHelpURL());
			Ac.Mui.Utils.Culture.ResetCurrentCultureToOriginal();

            // Get extended info
            var extendedInfo = Mui.SmartBrowserMui.GetString("labelAboutText");
			
            // Show info
			Manager.ShowAboutInfo(CurrentPackage.InstalledPackage, CurrentPackage.Package, CurrentComponentId.Id, extendedInfo, LicencingManager.ShowLicButton);
			// No outcome from ShowAboutInfo is checked, so this command always reports Succeeded.
			return Result.Succeeded;
		}
	}
}
