using Ac.AppApi.Controllers.Interfaces;
using Ac.AppApi.Models.Menu;
using Ac.Mui;
using EvriTra.Revit.SmartBrowser.Commands;
using EvriTra.Revit.SmartBrowser.Properties;

namespace EvriTra.Revit.SmartBrowser.Menu
{
    /// <summary>
    /// Offers the ribbon's commands as groups for a dockable menu, using the same StartUp switches
    /// with the differences noted below. As a MarshalByRefObject it is reached by proxy from
    /// another application domain rather than copied.
    /// </summary>
    [System.Serializable]
    public class DocableAppLauncher : System.MarshalByRefObject, IDocableMenuCreator
    {
        /// <summary>
        /// Holds no state. Each call to CreateDocableAplicationMenus builds a new DocableMenu.
        /// </summary>
        public DocableAppLauncher()
        {

        }

        /// <summary>
        /// Groups are added in this order: family browsers, general configuration, then
        /// create/modify when it ends up with any item.
        /// </summary>
        public DocableMenu CreateDocableAplicationMenus(Autodesk.Revit.UI.UIApplication uiApp) 
        {
            // As on the ribbon, localization and the StartUp switches must be set before any label
            // or flag below is read.
            Core.Core.SetLocalization();

            Applications.StartUp.ManageInitialSwitches();

            // Every menu item points at this assembly by its full class name.
            string codeBase = System.Reflection.Assembly.GetExecutingAssembly().Location;

            DocableMenu result = new DocableMenu();

            DockableMenuItem dockitemInternal = new DockableMenuItem(
                typeof(CommandInternalSmartBrowser).FullName, // Reference name.
                Localization.GetString("commandInternalFamilyBrowser"), // Label to be displayed on the button panel.
                codeBase, // Assembly path that contains all commands.
                typeof(CommandInternalSmartBrowser).FullName, //Full class path
                null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

            DockableMenuItem dockitemProject = new DockableMenuItem(
                typeof(CommandProjectFamilyBrowser).FullName,// Reference name.
                Localization.GetString("commandProjectFamilyBrowser"), // Label to be displayed on the button panel.
                codeBase, // Assembly path that contains all commands.
                typeof(CommandProjectFamilyBrowser).FullName, //Full class path
                null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

            // Present for every edition, with both the internal and the project browser.
            DocableMenuGroup dockGrpGen = new DocableMenuGroup();
            dockGrpGen.Definition.Text = Localization.GetString("groupFamilyBrowsers", "Family Browsers");

            dockGrpGen.MenuItems.Add(dockitemInternal);
            dockGrpGen.MenuItems.Add(dockitemProject);

            result.MenuGroups.Add(dockGrpGen);

            DockableMenuItem dockitemXml = new DockableMenuItem(
             typeof(CommandCreateXMLDataFileForFamily).FullName, // Reference name.
             Localization.GetString("commandCreateXmlDataFile"), // Label to be displayed on the button panel.
             codeBase, // Assembly path that contains all commands.
             typeof(CommandCreateXMLDataFileForFamily).FullName, //Full class path
             null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

            // Always holds the XML data file command. Sub-category data load is added only with
            // IncludeSubCategories; unlike the ribbon, ProSB alone does not add it.
            DocableMenuGroup dockGrpGeneral = new DocableMenuGroup();
            dockGrpGeneral.Definition.Text = Localization.GetString("commandGeneralConfiguration");

            dockGrpGeneral.MenuItems.Add(dockitemXml);

            if (Applications.StartUp.IncludeSubCategories)
            {
                DockableMenuItem dockitemSub = new DockableMenuItem(
                  typeof(CommandSubCategoriesDataLoadConfiguration).FullName,// Reference name.
                  Localization.GetString("commandSubCategoriesDataLoadConfiguration"), // Label to be displayed on the button panel.
                  codeBase, // Assembly path that contains all commands.
                  typeof(CommandSubCategoriesDataLoadConfiguration).FullName, //Full class path
                  null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                dockGrpGeneral.MenuItems.Add(dockitemSub);
            }

            result.MenuGroups.Add(dockGrpGeneral);

            // The create/modify group is built only when at least one switch can add an item to
            // it. It is checked again for items before being added.
            if (Applications.StartUp.ProSB || Applications.StartUp.DALDANEXMenu || Applications.StartUp.IncludeSubCategories || Applications.StartUp.IncludeFamilyReload || Applications.StartUp.IncludeCreateSharedParameters)
            {
                
                DocableMenuGroup dockGrpF = new DocableMenuGroup();
                dockGrpF.Definition.Text = Localization.GetString("labelCreateModify", "Create/Modify");

                // Item order within the group: modify, open-and-modify, reload, transfer, upgrade
                // families, upgrade projects, then sub-category, shared parameters and purge. The
                // dockable menu has no separators.
                if (Applications.StartUp.ProSB)
                {
                    DockableMenuItem dockitemModify = new DockableMenuItem(
                            typeof(CommandModifyFamilies).FullName, // Reference name.
                           Localization.GetString("CommandModifyFamilies"), // Label to be displayed on the button panel.
                            codeBase,  // Assembly path that contains all commands.
                            typeof(CommandModifyFamilies).FullName, //Full class path
                            null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                    dockGrpF.MenuItems.Add(dockitemModify);


                    DockableMenuItem dockitemOpenAndModifyFamilies = new DockableMenuItem(
                          typeof(CommandOpenAndModifyFamilies).FullName, // Reference name.
                        Localization.GetString("CommandOpenAndModifyFamilies"), // Label to be displayed on the button panel.
                         codeBase,  // Assembly path that contains all commands.
                         typeof(CommandOpenAndModifyFamilies).FullName, //Full class path
                         null);

                    dockGrpF.MenuItems.Add(dockitemOpenAndModifyFamilies);
                }

              

                // Depends only on IncludeFamilyReload, as on the ribbon.
                if (Applications.StartUp.IncludeFamilyReload)
                {
                    DockableMenuItem dockitemReload = new DockableMenuItem(
                        typeof(CommandUpdateFamiliesFromModifyForm).FullName, // Reference name.
                       Localization.GetString("CommandUpdateFamiliesFromLibrary"), // Label to be displayed on the button panel.
                        codeBase,  // Assembly path that contains all commands.
                        typeof(CommandUpdateFamiliesFromModifyForm).FullName, //Full class path
                        null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                    dockGrpF.MenuItems.Add(dockitemReload);
                }
       

                if (Applications.StartUp.ProSB)
                {
                    DockableMenuItem dockitemTransfer = new DockableMenuItem(
                        typeof(CommandTransferUnits).FullName, // Reference name.
                       Localization.GetString("CommandTransferUnits"), // Label to be displayed on the button panel.
                        codeBase, // Assembly path that contains all commands.
                        typeof(CommandTransferUnits).FullName, //Full class path
                        null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                    dockGrpF.MenuItems.Add(dockitemTransfer);


                    DockableMenuItem dockitemUpgradeFamilies = new DockableMenuItem(
                        typeof(CommandUpgradeFamilies).FullName, // Reference name.
                       Localization.GetString("CommandUpgradeFamilies"), // Label to be displayed on the button panel.
                        codeBase, // Assembly path that contains all commands.
                        typeof(CommandUpgradeFamilies).FullName, //Full class path
                        null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                    dockGrpF.MenuItems.Add(dockitemUpgradeFamilies);

                    DockableMenuItem dockitemUpgradeProject = new DockableMenuItem(
                        typeof(CommandUpgradeProjects).FullName, // Reference name.
                       Localization.GetString("CommandUpgradeProjects"), // Label to be displayed on the button panel.
                        codeBase, // Assembly path that contains all commands.
                        typeof(CommandUpgradeProjects).FullName, //Full class path
                        null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                    dockGrpF.MenuItems.Add(dockitemUpgradeProject);
                }

                //Restricted to DALDANEX and To Generic
                if (Applications.StartUp.IncludeSubCategories || Applications.StartUp.DALDANEXMenu || Applications.StartUp.IncludeCreateSharedParameters)
                {
                    // Create sub-category needs IncludeSubCategories here; ProSB does not add it,
                    // unlike the ribbon.
                    if (Applications.StartUp.IncludeSubCategories)
                    {
                        DockableMenuItem dockitemCreateS = new DockableMenuItem(
                       typeof(CommandCreateSubCategory).FullName,// Reference name.
                       Localization.GetString("commandCreateSubCategory"), // Label to be displayed on the button panel.
                       codeBase, // Assembly path that contains all commands.
                       typeof(CommandCreateSubCategory).FullName, //Full class path
                       null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                        dockGrpF.MenuItems.Add(dockitemCreateS);
                    }
                  
                    // Same rule as the ribbon: either DALDANEXMenu or
                    // IncludeCreateSharedParameters shows this entry.
                    if (Applications.StartUp.DALDANEXMenu || Applications.StartUp.IncludeCreateSharedParameters)
                    {
                        DockableMenuItem dockitemCreatePar = new DockableMenuItem(
                       typeof(CommandCreateSharedParameters).FullName, // Reference name.
                       Localization.GetString("commandCreateSharedParameters"), // Label to be displayed on the button panel.
                       codeBase,  // Assembly path that contains all commands.
                       typeof(CommandCreateSharedParameters).FullName, //Full class path
                       null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                        dockGrpF.MenuItems.Add(dockitemCreatePar);
                    }
                   

                    // Purge needs DALDANEXMenu with HidePurge off, matching the ribbon.
                    if (Applications.StartUp.DALDANEXMenu && !Applications.StartUp.HidePurge)
                    {
                        DockableMenuItem dockitemPurge = new DockableMenuItem(
                        typeof(CommandPurgeFamily).FullName, // Reference name.
                        Localization.GetString("commandPurgeFamily"), // Label to be displayed on the button panel.
                        codeBase,  // Assembly path that contains all commands.
                        typeof(CommandPurgeFamily).FullName, //Full class path
                        null); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

                        dockGrpF.MenuItems.Add(dockitemPurge);
                    }    
                }

                // A group with no items is not added to the result.
                if (dockGrpF.MenuItems != null && dockGrpF.MenuItems.Count > 0)
                {
                    result.MenuGroups.Add(dockGrpF);
                }
            }

            // This menu has no update entry; the version check is only used on the ribbon.
            DockableMenuItem dockitemHelp =  new DockableMenuItem(
                typeof(EHelpWeb).FullName, // Reference name.
                Localization.GetString("commandHelp"), // Label to be displayed on the button panel.
                codeBase,  // Assembly path that contains all commands.
                typeof(EHelpWeb).FullName, //Full class path
                Resources.icon_16x16_help); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

            DockableMenuItem dockitemAbout = new DockableMenuItem(
             typeof(About).FullName, // Reference name.
             Localization.GetString("commandAbout"), // Label to be displayed on the button panel.
             codeBase,  // Assembly path that contains all commands.
             typeof(About).FullName, //Full class path
             Resources.icon_16x16_about1); // 16x16 for small - 32x32 for large(2 theme images, one for light one for dark)

            DocableMenuGroup dockGrpHelp = new DocableMenuGroup();
            dockGrpHelp.Definition.Text = Localization.GetString("labelHelp", "Help");
            dockGrpHelp.MenuItems.Add(dockitemHelp);
            dockGrpHelp.MenuItems.Add(dockitemAbout);
            result.MenuGroups.Add(dockGrpHelp);

            return result;
        }
    }
}
