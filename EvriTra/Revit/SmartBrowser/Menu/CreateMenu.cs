using Ac.AppApi.Models.Menu;
using Ac.Mui;
using EvriTra.Revit.Extentions.AppVerCheckUtils;
using EvriTra.Revit.SmartBrowser.Applications;
using EvriTra.Revit.SmartBrowser.Commands;
using EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.SmartBrowser;

namespace EvriTra.Revit.SmartBrowser.Menu
{
    /// <summary>
    /// Builds this component's ribbon drop-down. Which commands it contains depends on the StartUp
    /// switches that CreateRibbon sets up first.
    /// </summary>
    class CreateMenu
    {
        /// <summary>
        /// CreateRibbon reads this once per call. The update check runs only when this is true and
        /// StartUp.IsTrial is false.
        /// </summary>
        public static bool InitializedFromRevitStartUp = false;

        /// <summary>
        /// Picks the ribbon tab name. The component's id and display name are used for both the
        /// panel and its drop-down button.
        /// </summary>
        public static void Create(Autodesk.Revit.UI.UIControlledApplication application)
        {
            // The component-level RibbonTabName wins when it has any non-whitespace text. A null,
            // empty or blank value falls back to the package-level RibbonTabName.
            var tabName = !string.IsNullOrWhiteSpace(CurrentComponent.Component.Parameters.GetValue("RibbonTabName")) ? CurrentComponent.Component.Parameters.GetValue("RibbonTabName") : CurrentPackage.Package.Parameters.GetValue("RibbonTabName");
     
            CreateMenu.CreateRibbon(application, tabName, CurrentComponent.Component.Definition.Id, CurrentComponent.Component.DisplayName);
        }
        /// <summary>
        /// Builds one panel holding one drop-down, fills the drop-down in a fixed order, then
        /// registers the panel with Revit. The order of the Items.Add calls is the order users see.
        /// </summary>
        public static void CreateRibbon(Autodesk.Revit.UI.UIControlledApplication application, string ribbonTabName, string panelId, string panelName)
        {
            // Localization has to be set before any Localization.GetString label below is read, or
            // labels would come from whatever language was active before.
            Core.Core.SetLocalization();

            // Sets the StartUp flags (ProSB, DALDANEXMenu, IncludeSubCategories and the rest) that
            // every conditional block below reads. It must run before the first of them is tested.
            StartUp.ManageInitialSwitches();

            // Every command entry points at this assembly, and the full class names passed below
            // are looked up in it.
            string codeBase = System.Reflection.Assembly.GetExecutingAssembly().Location;

            EvriTra.SmartBrowser.Common.DwfxViewerUtils.DWFViewerFormShutDown();

            var mainPanel = new Ac.Revit.Menu.Panel(panelId, panelName);
            var mainDropDown = new Ac.Revit.Menu.DropDownButton(panelId, panelName);
            // checkforupdate stays false and updateLocation stays empty unless the version check
            // below runs.
            var checkforupdate = false;
            var updateLocation = "";

            (CurrentPackage.InstalledPackage as Ac.Products.Package).FilterToComponentCredentials = false;

            // Copied once so the whole build works from a single value of the static flag.
            var fromRevitStartUp = InitializedFromRevitStartUp;

            // Trial installs and builds not flagged as start-up skip the version check entirely.
            // No update entry is then added, and the main button is drawn without the update
            // state.
            if (fromRevitStartUp && !StartUp.IsTrial)
            {
                var appid = "";

                // The id sent to the version check depends on StartUp.SFC: the component
                // definition id when set, otherwise the AppShortName parameter.
                if (StartUp.SFC)
                {
                    appid = CurrentComponent.Component.Definition.Id;

                }
                else
                {
                    appid = CurrentComponent.Component.Parameters.GetValue("AppShortName");

                }

                // updateLocation is filled through ref. The package is identified by id and
                // version parts; note that the minor version is passed before the major one.
                checkforupdate = EvriTra.Revit.Extentions.AppVerCheckUtils.VersionCheck.IsUpdateRequiredForCurrentBuild(
                      appid,  
                      ref updateLocation,
                      CurrentPackage.Package.Definition.Id,
                      CurrentPackage.Package.VersionMinor, 
                      CurrentPackage.Package.Definition.VersionMajor,
                      CurrentPackage.Package.VersionBuild);
            }

            // Assigned on every build, including when no check ran, so the static UpdateUrl always
            // holds the result of the most recent CreateRibbon call.
            commandUpdate.UpdateUrl = updateLocation;

            // The main button's icon depends on whether an update was found. The returned item is
            // kept so contextual help can be attached after the menu is created.
            Autodesk.Revit.UI.RibbonItem item = CurrentComponent.SetBitmapForMainButton(mainDropDown, checkforupdate);

            // The panel holds only this drop-down; every command below goes into it.
            mainPanel.Items.Add(mainDropDown);

            //Generic
            mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                typeof(CommandCreateXMLDataFileForFamily).FullName, // Reference name.
                Localization.GetString("commandCreateXmlDataFile"), // Label to be displayed on the button panel.
                codeBase,  // Assembly path that contains all commands.
                typeof(CommandCreateXMLDataFileForFamily).FullName, //Full class path
                null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

            // Each group ends with its own separator inside its condition, so a group switched off
            // leaves no extra separator behind.
            mainDropDown.Items.Add(new Ac.Revit.Menu.Separator());

            mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                typeof(CommandInternalSmartBrowser).FullName, // Reference name.
                Localization.GetString("commandInternalFamilyBrowser"), // Label to be displayed on the button panel.
                codeBase,  // Assembly path that contains all commands.
                typeof(CommandInternalSmartBrowser).FullName, //Full class path
                null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)


            mainDropDown.Items.Add(new Ac.Revit.Menu.Separator());

            mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                typeof(CommandProjectFamilyBrowser).FullName,// Reference name.
                Localization.GetString("commandProjectFamilyBrowser"), // Label to be displayed on the button panel.
                codeBase, // Assembly path that contains all commands.
                typeof(CommandProjectFamilyBrowser).FullName, //Full class path
                null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

            mainDropDown.Items.Add(new Ac.Revit.Menu.Separator());

            // Sub-category commands appear with IncludeSubCategories or with ProSB, so ProSB alone
            // is enough to show them.
            if (StartUp.IncludeSubCategories || StartUp.ProSB)
            {
                mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                   typeof(CommandSubCategoriesDataLoadConfiguration).FullName,// Reference name.
                   Localization.GetString("commandSubCategoriesDataLoadConfiguration"), // Label to be displayed on the button panel.
                   codeBase, // Assembly path that contains all commands.
                   typeof(CommandSubCategoriesDataLoadConfiguration).FullName, //Full class path
                   null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                  typeof(CommandCreateSubCategory).FullName,// Reference name.
                  Localization.GetString("commandCreateSubCategory"), // Label to be displayed on the button panel.
                  codeBase, // Assembly path that contains all commands.
                  typeof(CommandCreateSubCategory).FullName, //Full class path
                  null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                mainDropDown.Items.Add(new Ac.Revit.Menu.Separator());
            }

            //Pro
            if (StartUp.ProSB)
            {
                // The Pro commands are split into two ProSB blocks so the family reload entry sits
                // between modify and transfer/upgrade.
                mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                    typeof(CommandModifyFamilies).FullName, // Reference name.
                    Localization.GetString("CommandModifyFamilies"), // Label to be displayed on the button panel.
                    codeBase,  // Assembly path that contains all commands.
                    typeof(CommandModifyFamilies).FullName, //Full class path
                    null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                    typeof(CommandOpenAndModifyFamilies).FullName, // Reference name.
                    Localization.GetString("CommandOpenAndModifyFamilies"), // Label to be displayed on the button panel.
                    codeBase,  // Assembly path that contains all commands.
                    typeof(CommandOpenAndModifyFamilies).FullName, //Full class path
                    null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)


                mainDropDown.Items.Add(new Ac.Revit.Menu.Separator());
            }

            //Generic, but configurable
            if (StartUp.IncludeFamilyReload)
            {
                // Depends only on IncludeFamilyReload, independent of ProSB.
                mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                    typeof(CommandUpdateFamiliesFromModifyForm).FullName, // Reference name.
                    Localization.GetString("CommandUpdateFamiliesFromLibrary"), // Label to be displayed on the button panel.
                    codeBase,  // Assembly path that contains all commands.
                    typeof(CommandUpdateFamiliesFromModifyForm).FullName, //Full class path
                    null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                mainDropDown.Items.Add(new Ac.Revit.Menu.Separator());
            }

            //Pro
            if (StartUp.ProSB)
            {
                // Second Pro group: unit transfer on its own, then family and project upgrade
                // together, each closed by a separator.
                mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                   typeof(CommandTransferUnits).FullName, // Reference name.
                   Localization.GetString("CommandTransferUnits"), // Label to be displayed on the button panel.
                   codeBase, // Assembly path that contains all commands.
                   typeof(CommandTransferUnits).FullName, //Full class path
                   null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                mainDropDown.Items.Add(new Ac.Revit.Menu.Separator());

                mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                    typeof(CommandUpgradeFamilies).FullName, // Reference name.
                    Localization.GetString("CommandUpgradeFamilies"), // Label to be displayed on the button panel.
                    codeBase, // Assembly path that contains all commands.
                    typeof(CommandUpgradeFamilies).FullName, //Full class path
                    null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                    typeof(CommandUpgradeProjects).FullName, // Reference name.
                   Localization.GetString("CommandUpgradeProjects"), // Label to be displayed on the button panel.
                    codeBase, // Assembly path that contains all commands.
                    typeof(CommandUpgradeProjects).FullName, //Full class path
                    null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                mainDropDown.Items.Add(new Ac.Revit.Menu.Separator());
            }

            //Generic but restricted
            if (StartUp.DALDANEXMenu || StartUp.IncludeCreateSharedParameters)
            {
                if (StartUp.DALDANEXMenu || StartUp.IncludeCreateSharedParameters)
                {
                    mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                        typeof(CommandCreateSharedParameters).FullName, // Reference name.
                        Localization.GetString("commandCreateSharedParameters"), // Label to be displayed on the button panel.
                        codeBase,  // Assembly path that contains all commands.
                        typeof(CommandCreateSharedParameters).FullName, //Full class path
                        null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)
                }

                // Added whenever the outer block runs, after shared parameters and before purge.
                mainDropDown.Items.Add(new Ac.Revit.Menu.Separator());

                // Purge needs DALDANEXMenu itself, and HidePurge removes it even then.
                // IncludeCreateSharedParameters alone shows only the shared-parameters entry.
                if (StartUp.DALDANEXMenu && !StartUp.HidePurge)
                {
                    mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                        typeof(CommandPurgeFamily).FullName, // Reference name.
                        Localization.GetString("commandPurgeFamily"), // Label to be displayed on the button panel.
                        codeBase,  // Assembly path that contains all commands.
                        typeof(CommandPurgeFamily).FullName, //Full class path
                        null)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                    mainDropDown.Items.Add(new Ac.Revit.Menu.Separator());
                }
            }

            //Generic
            mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                typeof(EHelpWeb).FullName, // Reference name.
                Localization.GetString("commandHelp"), // Label to be displayed on the button panel.
                codeBase,  // Assembly path that contains all commands.
                typeof(EHelpWeb).FullName, //Full class path
                Resources.icon_16x16_help)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

            // Help and About appear for every edition and are the only entries with icons besides
            // the update entry.
            mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                typeof(About).FullName, // Reference name.
                Localization.GetString("commandAbout"), // Label to be displayed on the button panel.
                codeBase,  // Assembly path that contains all commands.
                typeof(About).FullName, //Full class path
                Resources.icon_16x16_about1)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

            //Generic, but restriced
            if (!StartUp.DALDANEXMenu & checkforupdate)
            {
                // Shown only when the check above found an update and DALDANEXMenu is off. The
                // label is built from the package's component count and display name.
                mainDropDown.Items.Add(new Ac.Revit.Menu.Command(
                    typeof(commandUpdate).FullName, // Reference name.
                   VersionCheck.GetUpdateFunctionName(CurrentPackage.Package.Components.Count,CurrentPackage.Package.DisplayName), // Label to be displayed on the button panel.
                    codeBase,  // Assembly path that contains all commands.
                    typeof(commandUpdate).FullName, //Full class path
                    Resources.RecommendedUpdate)); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)
            }

            // With StartUp.App set, ribbonTabName is not passed, so the tab name resolved in
            // Create has no effect.
            if (StartUp.App)
            {
                Ac.Revit.Menu.MenuCreator.Create(application, mainPanel);
            }
            else
            {
                Ac.Revit.Menu.MenuCreator.Create(application, mainPanel, ribbonTabName);
            }

            //Help

            try
            {
                // Reads mainDropDown.CreatedButton, so this has to follow MenuCreator.Create. Any
                // failure here is swallowed, and the menu built above stays in place.
                Autodesk.Revit.UI.ContextualHelp fChelp1 = new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, EHelpWeb.GetHelpURL());
                item.SetContextualHelp(fChelp1);
                // Every push button in the drop-down gets the same help URL as the main button.
                foreach (Autodesk.Revit.UI.PushButton pb in mainDropDown.CreatedButton.GetItems())
                {
                    pb.SetContextualHelp(fChelp1);
                }   
            }
            catch
            {

            }

        }
    }
}
