/*
 * Displays the product's About dialog inside Revit. Revit's Execute and the
 * ISmartRevitAppWithResult entry Start follow one path: set the language, initialise the
 * application domain, reset the culture, then show the localized about text and package details in
 * the licence manager's dialog.
 */
using EvriTra.Revit.SmartBrowser.Properties;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Application = Autodesk.Revit.ApplicationServices.Application;
using Ac.AppApi.Controllers.Interfaces;
using Ac.Mui;
using Ac.Mui.Utils;
using Ac.Products;
using System.Windows;
using Ac.Products.Licence;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.Revit.Extentions.Licencing;
using EvriTra.SmartBrowser;

namespace EvriTra.Revit.SmartBrowser.Commands
{
    /// <summary>
    /// ReadOnly lets Revit run the command without opening a transaction, since nothing here edits
    /// the document.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    [Journaling(JournalingMode.NoCommandData)]
    public class About : IExternalCommand, ISmartRevitAppWithResult
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            return Start(commandData.Application);
        }

        public Result Start(UIApplication UiApp)
        {
            // The language is set first because InitAppDomain receives it on the next line.
            Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");
            ConfigAppDomain.InitAppDomain(Localization.Language, Resources.ApplicationData_ProductG90, 
                Resources.ApplicationData_SubProductG90,EHelpWeb.GetHelpURL());
            Culture.ResetCurrentCultureToOriginal();
            string aboutText = Localization.GetString("labelAboutText");
            Ac.Products.Licence.Manager.ShowAboutInfo(CurrentPackage.InstalledPackage, 
                CurrentPackage.Package, CurrentComponentId.Id,  aboutText,LicencingManager.ShowLicButton);
            // Reached only if every call above returns without throwing; how the dialog is closed
            // has no effect on the result.
            return Result.Succeeded;
        }
    }


  

}
