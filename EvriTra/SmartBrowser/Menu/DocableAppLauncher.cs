/*
 * Builds the dockable menu description for the SmartBrowser add-in, and each item names a command
 * class by its full type name plus this assembly's path. The family-browsers group is always
 * added. The project browser item, the configuration group and the create/modify group appear only
 * for the YearBased, PublicOnly, PublicAndProjects and CloudPublicOnly editions. Several
 * create/modify commands are further limited to YearBased and CloudPublicOnly. All labels come
 * from localized strings looked up through SmartBrowserMui.
 */
using Ac.AppApi.Controllers.Interfaces;
using Ac.AppApi.Models.Menu;
using EvriTra.SmartBrowser.Commands;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Mui;
using Autodesk.Revit.UI;
using System;
using System.Reflection;

namespace EvriTra.SmartBrowser.Menu
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets a caller in another AppDomain invoke
    /// CreateDocableAplicationMenus through a proxy instead of a serialized copy.
    /// </summary>
    [Serializable]
    public class DocableAppLauncher : MarshalByRefObject, IDocableMenuCreator
    {
        public DocableMenu CreateDocableAplicationMenus(UIApplication uiApp)
        {
            // Done before any label is looked up or the edition is checked below, since both the
            // GetString calls and the Core.SmartBrowserVersion tests follow.
            Core.SetAppInfoAndLocalization();
            // Every item receives this path together with its command's full type name, so each
            // entry points at a class in this same assembly.
            string assemblyLocation = Assembly.GetExecutingAssembly().Location;

            //Root Menu
            DocableMenu docableMenu = new DocableMenu();

            //Item DotNet Framework command

            DockableMenuItem _item_for_cSmartBrowserVisibilityToggle = new DockableMenuItem(typeof(cSmartBrowserVisibilityToggle).FullName, SmartBrowserMui.GetString("commandInternalFamilyBrowser"), assemblyLocation, typeof(cSmartBrowserVisibilityToggle).FullName, null);

            // This group is always part of the menu; the project browser item joins it later, and
            // only for the editions tested below.
            DocableMenuGroup _group_for_cSmartBrowserVisibilityToggle_cProjectBrowser = new DocableMenuGroup();
            _group_for_cSmartBrowserVisibilityToggle_cProjectBrowser.Definition.Text = SmartBrowserMui.GetString("groupFamilyBrowsers");
            _group_for_cSmartBrowserVisibilityToggle_cProjectBrowser.MenuItems.Add(_item_for_cSmartBrowserVisibilityToggle);

            docableMenu.MenuGroups.Add(_group_for_cSmartBrowserVisibilityToggle_cProjectBrowser);

            // For example, a PublicAndProjects edition gets the project browser and the
            // configuration group, but its create/modify group holds only update-from-library and
            // create-subcategory, because the inner checks require YearBased or CloudPublicOnly.
            if (Core.SmartBrowserVersion == Models.SmartBrowserType.YearBased || Core.SmartBrowserVersion == Models.SmartBrowserType.PublicOnly || Core.SmartBrowserVersion == Models.SmartBrowserType.PublicAndProjects || Core.SmartBrowserVersion == Models.SmartBrowserType.CloudPublicOnly)
            {
                DockableMenuItem _item_for_cProjectBrowser = new DockableMenuItem(typeof(cProjectBrowser).FullName, SmartBrowserMui.GetString("commandProjectFamilyBrowser"), assemblyLocation, typeof(cProjectBrowser).FullName, null);
                _group_for_cSmartBrowserVisibilityToggle_cProjectBrowser.MenuItems.Add(_item_for_cProjectBrowser);

                // The configuration group is labelled with the general-configuration string and
                // contains the single subcategories data-load entry.
                DocableMenuGroup _group_for_cSubCategoriesDataLoadConfiguration = new DocableMenuGroup();
                _group_for_cSubCategoriesDataLoadConfiguration.Definition.Text = SmartBrowserMui.GetString("commandGeneralConfiguration");

                DockableMenuItem _item_for_cCreateSubCategoriesDataLoadConfiguration = new DockableMenuItem(typeof(cSubCategoriesDataLoadConfiguration).FullName, SmartBrowserMui.GetString("commandSubCategoriesDataLoadConfiguration"), assemblyLocation, typeof(cSubCategoriesDataLoadConfiguration).FullName, null);
                _group_for_cSubCategoriesDataLoadConfiguration.MenuItems.Add(_item_for_cCreateSubCategoriesDataLoadConfiguration);

                docableMenu.MenuGroups.Add(_group_for_cSubCategoriesDataLoadConfiguration);

                //Item DotNet Framework create/modify
                DocableMenuGroup _group_for_CModifyFamilies = new DocableMenuGroup();
                _group_for_CModifyFamilies.Definition.Text = SmartBrowserMui.GetString("labelCreateModify");
                // Only YearBased and CloudPublicOnly get the modify and open-and-modify commands;
                // PublicOnly and PublicAndProjects skip them.
                if (Core.SmartBrowserVersion == Models.SmartBrowserType.YearBased || Core.SmartBrowserVersion == Models.SmartBrowserType.CloudPublicOnly)
                {

                    DockableMenuItem _item_for_CModifyFamilies = new DockableMenuItem(typeof(cModifyFamilies).FullName, SmartBrowserMui.GetString("CommandModifyFamilies"), assemblyLocation, typeof(cModifyFamilies).FullName, null);
                    _group_for_CModifyFamilies.MenuItems.Add(_item_for_CModifyFamilies);

                    DockableMenuItem _item_for_cOpenAndModifyFamilies = new DockableMenuItem(typeof(cOpenAndModifyFamilies).FullName, SmartBrowserMui.GetString("CommandOpenAndModifyFamilies"), assemblyLocation, typeof(cOpenAndModifyFamilies).FullName, null);
                    _group_for_CModifyFamilies.MenuItems.Add(_item_for_cOpenAndModifyFamilies);
                }

                // Added for every edition that reaches this block, so this is the first entry
                // whenever the two commands above are absent.
                DockableMenuItem _item_for_cUpdateFamiliesFromLibrary = new DockableMenuItem(typeof(cUpdateFamiliesFromLibrary).FullName, SmartBrowserMui.GetString("CommandUpdateFamiliesFromLibrary"), assemblyLocation, typeof(cUpdateFamiliesFromLibrary).FullName, null);
                _group_for_CModifyFamilies.MenuItems.Add(_item_for_cUpdateFamiliesFromLibrary);

                // The same two-edition gate as above guards transfer units, upgrade families and
                // upgrade projects, which are added in that order.
                if (Core.SmartBrowserVersion == Models.SmartBrowserType.YearBased || Core.SmartBrowserVersion == Models.SmartBrowserType.CloudPublicOnly)
                {
                    DockableMenuItem _item_for_TransferUnits = new DockableMenuItem(typeof(cTransferUnits).FullName, SmartBrowserMui.GetString("CommandTransferUnits"), assemblyLocation, typeof(cTransferUnits).FullName, null);
                    _group_for_CModifyFamilies.MenuItems.Add(_item_for_TransferUnits);
                    DockableMenuItem _item_for_cUpgradeFamilies = new DockableMenuItem(typeof(cUpgradeFamilies).FullName, SmartBrowserMui.GetString("CommandUpgradeFamilies"), assemblyLocation, typeof(cUpgradeFamilies).FullName, null);
                    _group_for_CModifyFamilies.MenuItems.Add(_item_for_cUpgradeFamilies);
                    DockableMenuItem _item_for_cUpgradeProjects = new DockableMenuItem(typeof(cUpgradeProjects).FullName, SmartBrowserMui.GetString("CommandUpgradeProjects"), assemblyLocation, typeof(cUpgradeProjects).FullName, null);
                    _group_for_CModifyFamilies.MenuItems.Add(_item_for_cUpgradeProjects);
                }

                // Unconditional within this block, so create-subcategory always follows the
                // library update and any upgrade items.
                DockableMenuItem _item_for_cCreateSubCategory = new DockableMenuItem(typeof(cCreateSubCategory).FullName, SmartBrowserMui.GetString("commandCreateSubCategory"), assemblyLocation, typeof(cCreateSubCategory).FullName, null); ;
                _group_for_CModifyFamilies.MenuItems.Add(_item_for_cCreateSubCategory);

                if (Core.SmartBrowserVersion == Models.SmartBrowserType.YearBased || Core.SmartBrowserVersion == Models.SmartBrowserType.CloudPublicOnly)
                {
                    // The shared-parameters command is the last create/modify entry and is also
                    // limited to YearBased and CloudPublicOnly.
                    DockableMenuItem _item_for_cCreateSharedParameters = new DockableMenuItem(typeof(cCreateSharedParameters).FullName, SmartBrowserMui.GetString("commandCreateSharedParameters"), assemblyLocation, typeof(cCreateSharedParameters).FullName, null); ;
                    _group_for_CModifyFamilies.MenuItems.Add(_item_for_cCreateSharedParameters);
                }

                // Only a non-empty group is added; within this branch it always contains at least
                // the library-update and subcategory entries.
                if (_group_for_CModifyFamilies.MenuItems != null && _group_for_CModifyFamilies.MenuItems.Count > 0)
                { docableMenu.MenuGroups.Add(_group_for_CModifyFamilies); }
            }

            //Item DotNet Framework Help
            DockableMenuItem _item_for_cEHelpWeb = new DockableMenuItem(typeof(cEHelpWeb).FullName, SmartBrowserMui.GetString("commandHelp"), assemblyLocation, typeof(cEHelpWeb).FullName, Properties.Resources.icon_16x16_help);
            // Unlike the command items above, which pass null, the help and about items carry
            // their own 16x16 icons from the resources.
            DockableMenuItem _item_for_cAbout = new DockableMenuItem(typeof(cAbout).FullName, SmartBrowserMui.GetString("commandAbout"), assemblyLocation, typeof(cAbout).FullName, Properties.Resources.icon_16x16_about1);

            DocableMenuGroup _group_for_cHelp = new DocableMenuGroup();
            _group_for_cHelp.Definition.Text = SmartBrowserMui.GetString("labelHelp");
            _group_for_cHelp.MenuItems.Add(_item_for_cEHelpWeb);
            _group_for_cHelp.MenuItems.Add(_item_for_cAbout);

            // The returned root holds one group for editions outside the four listed, or three
            // groups (browsers, configuration, create/modify) for those editions.
            return docableMenu;
        }
    }
}
