/*
 * Revit add-in entry point that prepares the SmartBrowser tools at start-up and tidies up at
 * shutdown. OnStartup first settles public static switches from the installation type and
 * component parameters, closes the DWF viewer form, resets the culture and checks package and
 * software. If that check fails it returns Failed before any menu is built. Otherwise it builds
 * the ribbon menu and, when the general configuration file asks for it, queues
 * CommandFamilyBrowser to start on the first Idling event. Other classes read the static switches,
 * for example EHelpWeb to choose a help address; OnShutdown closes forms, hides the progress
 * window and deletes the copied template file.
 */
using System;
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser.Properties;

using EvriTra.Revit.Extentions.Utilities;


using Ac.Mui.Utils;
using Ac.Products;
using Ac.Products.Licence;

using EvriTra.Revit.SmartBrowser.Menu;
using EvriTra.Utilities.AppDomainUtils;
using EvriTra.SmartBrowser;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;
using Ac.Gui.Controls;
using EvriTra.SmartBrowser.Mui;
using EvriTra.Revit.SmartBrowser.Commands;
using EvriTra.ProgressBar;
using EvriTra.Utilities;
using EvriTra.Revit.SmartBrowser.Core;

namespace EvriTra.Revit.SmartBrowser.Applications
{
    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    public class StartUp : IExternalApplication
    {
        /// <summary>
        /// Starts true and stays true only when the installation type is neither Free nor
        /// Corporative; while still true at the end of ManageInitialSwitches it also turns on
        /// IncludeCreateSharedParameters and HideTabs.
        /// </summary>
        public static bool ProSB = true;
        public static bool App = false;
        public static bool DALDANEXMenu = false;
        public static bool IsTrial = false;
        public static bool SFC = false;
        public static bool HidePurge = true;

        public static bool IncludeCreateSharedParameters = false;

        public static bool HideTabs = false;
        public static bool HideUserTab = false;
        public static bool HideCompanyTab = false;

        public static bool Free = false;

        public static bool HideOpenFolderButtonInBrowserForm = false;

        public static bool OnFamilyLoadWriteToLog = false;

        /// <summary>
        /// Registry value name, under Resources.SoftwareName, that holds the launch counter kept by
        /// CheckForReviewShow.
        /// </summary>
        public static string RegistryKey = "SBLaunchCount";

        public static bool IncludeFamilyReload = true;
        public static bool IncludeSubCategories = true;

        /// <summary>
        /// Set only by ManageInitialSwitches: Simple for a Corporative install, Power for any type
        /// other than Free or Corporative; both stay false on a Free install.
        /// </summary>
        internal static bool Power = false;
        internal static bool Simple = false;

        public Result OnStartup(UIControlledApplication application)
        {
            // Runs first so every switch holds its install-specific value before the rest of
            // start-up.
            ManageInitialSwitches();

            // After Revit Start Up reviw windows is not open, so force to close
            EvriTra.SmartBrowser.Common.DwfxViewerUtils.DWFViewerFormShutDown();

            Culture.ResetCurrentCultureToOriginal();

            // On failure Revit gets Failed, and neither the menu nor the Idling handler is set up.
            if (CheckCurrentPackageAndSoftware.Check()==false)
            {
                return Result.Failed;
            }

            // Set before Create so that Create already sees it.
            CreateMenu.InitializedFromRevitStartUp = true;
            CreateMenu.Create(application);

            // With the general configuration's option set, the external browser opens once, when the
            // host first idles and hands over its session.
            if (ReadGeneralConfigFile(false))
            {
                // The handler is declared before it is assigned so the lambda can name itself and
                // unsubscribe on its first call; the Idling sender is cast to UIApplication for
                // Start.
                EventHandler<Autodesk.Revit.UI.Events.IdlingEventArgs> startBrowser = null;
                startBrowser = (sender, args) =>
                {
                    application.Idling -= startBrowser;
                    new CommandFamilyBrowser().Start(sender as UIApplication);
                };
                application.Idling += startBrowser;
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// App and HideTabs are only ever set to true here, so a true value from an earlier call
        /// survives. Example: a Free install gives Free, HideUserTab and HideCompanyTab true and
        /// ProSB and IncludeFamilyReload false, and HideTabs stays false unless HideAds parses as
        /// true.
        /// </summary>
        internal static void ManageInitialSwitches()
        {
            // Corporative is the fallback when reading or converting the InstallationType
            // parameter throws.
            EvriTra.Revit.Extentions.Common.InstallationTypeManager.InstallationType installType = EvriTra.Revit.Extentions.Common.InstallationTypeManager.InstallationType.Corporative;

            try
            {
                installType = EvriTra.Revit.Extentions.Common.InstallationTypeManager.GetInstallationType(CurrentPackage.Package.Parameters.GetValue("InstallationType"));
            }
            catch
            {

            }

            if (installType == EvriTra.Revit.Extentions.Common.InstallationTypeManager.InstallationType.Free)
            {
                Free = true;
                HideUserTab = true;
                HideCompanyTab = true;
                ProSB = false;
                IncludeFamilyReload = false;
            }
            else if (installType == EvriTra.Revit.Extentions.Common.InstallationTypeManager.InstallationType.Corporative)
            {
                Simple = true;
                Free = false;
                HideUserTab = true;
                HideCompanyTab = false;
                ProSB = false;
                HideOpenFolderButtonInBrowserForm = true;
            }
            else
            {
                Power = true;
            }


            try
            {
                bool app=false;
                // TryParse leaves app false for missing or non-boolean text and accepts "true" in
                // any letter case; any exception, such as from the parameter lookup, is swallowed.
                bool.TryParse(CurrentComponent.Component.Parameters.GetValue("App"), out app);
                if (app)
                {
                    App = true;
                }
            }
            catch
            {

            }

            try
            {
                bool hide = false;
                bool.TryParse(CurrentComponent.Component.Parameters.GetValue("HideAds"), out hide);
                if (hide)
                {
                    HideTabs = true;
                }
            }
            catch
            {

            }

            // ProSB is still true here only on the Power path, since the Free and Corporative
            // branches clear it.
            if(ProSB)
            {
                IncludeCreateSharedParameters = true;
                HideTabs = true;
            }

            Core.Core.SetLocalization();
        }

        /// <summary>
        /// The argument is the fallback answer: it is returned unchanged when the XML file can't be
        /// read, and otherwise the file's StartExternalSmartBrowserAutomaticaly value replaces it.
        /// OnStartup passes false, so an unreadable file means no automatic start.
        /// </summary>
        private static bool ReadGeneralConfigFile(bool initializeExternalBrowser)
        {
            DataLoadConfigurationFields GeneralConfiguration = new DataLoadConfigurationFields();
            try
            {
                GeneralConfiguration = (DataLoadConfigurationFields)ApplicationData.DeserializeXml
                (GeneralConfiguration.GetType(),
                "GeneralConfigurationFile.xml",
                Resources.ApplicationData_ProductG90,
                Resources.ApplicationData_SubProductG90);
            }
            catch
            {
                // Any deserialization failure, such as a missing or malformed file, nulls the
                // configuration so the fallback stands.
                GeneralConfiguration = null;
            }

            if (GeneralConfiguration != null)
            {
                initializeExternalBrowser = GeneralConfiguration.StartExternalSmartBrowserAutomaticaly;
            }

            return initializeExternalBrowser;
        }


        /// <summary>
        /// Returns Succeeded whether or not any form, progress window or template file existed.
        /// </summary>
        public Result OnShutdown(UIControlledApplication application)
        {
            Utilities.FamilyBrowserFormShutDown();
            EvriTra.SmartBrowser.Common.DwfxViewerUtils.DWFViewerFormShutDown();
            if(Progress.IsShown)
            {
                Progress.Hide(true);
            }

            // Checked first so deletion runs only when the copied template is present.
            if(InputOutputUtilities.FileExists(SBGlobalConstants.fullPathTemplateToCopy))
            {
                InputOutputUtilities.DeleteFile(SBGlobalConstants.fullPathTemplateToCopy);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Bumps the launch counter kept in the registry. The stored text defaults to "1". A number
        /// other than 30 is raised by one and saved only if the result is below 32, so "5" becomes
        /// 6, "29" becomes 30, "30" is saved again as 30, and "31" becomes 32 and is not saved.
        /// Non-numeric text saves nothing.
        /// </summary>
        public static void CheckForReviewShow()
        {
            string strValue = RegistryConfig.LoadLastValue(Resources.SoftwareName, RegistryKey, "1");
            int value = 1;
            
            try
            {
                if (int.TryParse(strValue, out value))
                {
                    if(value != 30)
                    {
                        value++;
                    }

                    if (value < 32)
                    {
                        RegistryConfig.SaveLastValue(Resources.SoftwareName, RegistryKey, Convert.ToString(value));
                    }
                }

            }
            catch
            {

            }
        }   

    }
}
