/*
 * Builds the add-in's Revit ribbon panel and its dockable browser pane, and keeps the login button
 * in step with login and logout. A caller configures an instance through the fluent setters
 * (startup flag, optional service provider) and then calls Create, which needs a
 * UIControlledApplication from the container or from its argument. Create first registers the
 * dockable pane, which sets the pane ids on cSmartBrowserVisibilityToggle that the toggle button
 * needs; buttons are added only if that registration succeeds, and which ones depends on
 * Core.SmartBrowserVersion. One event aggregator is shared by the pane's view model, the toggle
 * command and the login/logout subscriptions. PostLogin and PostLogout look up the login button in
 * the static SmartBrowserPanel and change it through a Revit ExternalEvent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Reflection;
using System.Windows.Media;

using Microsoft.Extensions.DependencyInjection;

using Prism.Events;

using Autodesk.Revit.UI;

using Ac.Products;
using Ac.Revit.Menu;

using EvriTra.Utilities;
using EvriTra.Licensing;
using EvriTra.Common.Events.ExternalApplication;
using EvriTra.Common.UI.RevitMenuItems;
using EvriTra.Common.Excecutors.Implementations;
using EvriTra.DataAnalytics.GoogleAnalytics;
using EvriTra.Revit.Extentions.AppVerCheckUtils;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.TreeListViewControl;
using EvriTra.Wpf.Extensions;

using EvriTra.SmartBrowser.Mui;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.BusinessLogic;
using EvriTra.SmartBrowser.BusinessLogic.SmartBrowserViewProviders;
using EvriTra.SmartBrowser.Properties;
using EvriTra.SmartBrowser.UI;
using EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.SmartBrowser.UI.ViewModels.Browser;
using EvriTra.SmartBrowser.Commands;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Menu.ExternalEventHandlers;

namespace EvriTra.SmartBrowser.Menu
{
    public class CreateMenu
    {
        #region Private fields

        /// <summary>
        /// Used both as the push button text and in the dockable pane name; Create replaces it with
        /// "Family Browser" for the BIM_Server edition before the pane is registered, so that
        /// edition's pane name ends in " - Family Browser".
        /// </summary>
        private string _title = "Smart Family Browser";
        /// <summary>
        /// Holds the most recently raised login/logout ribbon update, so PostLogin and PostLogout
        /// can tell whether an earlier update is still pending.
        /// </summary>
        private ExternalEvent _externalEvent;

        /// <summary>
        /// Gates the update check in Create: when false, CheckForUpdate is not called and the
        /// toggle button never gets the update badge.
        /// </summary>
        private bool _initializedFromRevitStartUp;
        /// <summary>
        /// Starts as a local aggregator so the class also works without a service provider;
        /// SetServices may replace it with the container's instance.
        /// </summary>
        private IEventAggregator _eventAggregator = new EventAggregator();
        private IServiceProvider _serviceProvider;
        /// <summary>
        /// Create returns without doing anything while this is null, so it must be set either by
        /// SetServiceProvider or by Create(UIControlledApplication).
        /// </summary>
        private UIControlledApplication _uiControlledApplication;

        #endregion // Private fields

        #region Public methods

        /// <summary>
        /// Gives a fresh, unconfigured instance to start the fluent chain; the instance does
        /// nothing visible until Create is called.
        /// </summary>
        public static CreateMenu CreateInstance()
        {
            return new CreateMenu();
        }

        #endregion // Public methods

        #region Public properties

        /// <summary>
        /// Static, so the panel built by the last Create call is the one PostLogin and PostLogout
        /// search, and it stays null until Create has registered the pane successfully.
        /// </summary>
        public static Panel SmartBrowserPanel { get; set; }

        #endregion // Public properties


        #region Setters

        /// <summary>
        /// Returns this so the call can be chained with SetServiceProvider and Create.
        /// </summary>
        public CreateMenu SetInitializedFromRevitStartUp(bool initializedFromRevitStartUp)
        {
            _initializedFromRevitStartUp = initializedFromRevitStartUp;
            return this;
        }

        /// <summary>
        /// Call this before Create: RegisterDockablePane hands the current aggregator to the view
        /// model provider and the toggle command, so an aggregator swapped in afterwards would not
        /// reach them.
        /// </summary>
        public CreateMenu SetServiceProvider(IServiceProvider serviceProvider) // optional
        {
            _serviceProvider = serviceProvider;
            SetServices();
            return this;
        }

        #endregion // Setters

        #region Private methods

        /// <summary>
        /// Reads the Revit application and the aggregator from the container and subscribes the
        /// ribbon handlers, so a login or logout event published on that aggregator reaches
        /// PostLogin or PostLogout.
        /// </summary>
        private void SetServices()
        {
            // GetService returns null for an unregistered type, which clears any application set
            // earlier; Create(UIControlledApplication) sets it again.
            _uiControlledApplication = _serviceProvider.GetService<UIControlledApplication>();
            // The container's aggregator can be null; then the local aggregator is kept.
            _eventAggregator = _serviceProvider.GetService<IEventAggregator>() ?? _eventAggregator;

            if (_eventAggregator != null)
            {
                // These handlers search SmartBrowserPanel, so an event that arrives before Create
                // has built the panel fails inside the handler's try block and is only logged.
                _eventAggregator.GetEvent<OnLoginEvent<User>>().Subscribe(PostLogin);
                _eventAggregator.GetEvent<OnLogoutEvent>().Subscribe(PostLogout);
            }
        }

        #endregion // Private methods

        /// <summary>
        /// Overrides any application taken from the service provider, then builds the menu with the
        /// parameterless overload.
        /// </summary>
        public CreateMenu Create(UIControlledApplication application)
        {
            _uiControlledApplication = application;

            Create();

            return this;
        }

        /// <summary>
        /// Builds the whole UI in a fixed order: title, app info and localization, dockable pane,
        /// then ribbon buttons. A failed pane registration skips all ribbon work but still returns
        /// this.
        /// </summary>
        public CreateMenu Create()
        {
            // Without an application nothing can be registered, so the call quietly returns the
            // unchanged instance.
            if (_uiControlledApplication == null)
            {
                return this;
            }

            // This must happen before RegisterDockablePane, which appends _title to the pane name.
            if (Core.SmartBrowserVersion == SmartBrowserType.BIM_Server)
            {
                _title = "Family Browser";
            }

            //Close any Viewer from DwfxViewer
            DwfxViewerUtils.DWFViewerFormShutDown();

            //Set App Info Object
            Core.SetAppInfoAndLocalization(_uiControlledApplication);

            //Create Dockable Panel as First Thing
            if (RegisterDockablePane(_uiControlledApplication))
            {
                // determine whether update is available
                bool updateAvailable = _initializedFromRevitStartUp && CheckForUpdate();

                // Every push button below points Revit at this assembly to load its command class.
                string assemblyPath = Assembly.GetExecutingAssembly().Location;

                SmartBrowserPanel = new Panel(CurrentComponent.Component.Definition.Id, CurrentComponent.Component.DisplayName);
                // The Simple edition uses the overload without tab names; the other editions pass
                // the "RibbonTabName" parameter from both the package and the component. The code
                // below relies on SmartBrowserPanel.CreatedPanel being usable once this returns.
                if (Core.SmartBrowserVersion == SmartBrowserType.Simple)
                {
                    MenuCreator.Create(_uiControlledApplication, SmartBrowserPanel);
                }
                else
                {
                    MenuCreator.Create(_uiControlledApplication, SmartBrowserPanel, CurrentPackage.Package.Parameters.GetValue("RibbonTabName"), CurrentComponent.Component.Parameters.GetValue("RibbonTabName"));
                }


                // The button name is the command's full type name, and the same string is used as
                // the command class, so Revit instantiates cSmartBrowserVisibilityToggle when the
                // button is pressed.
                PushButtonData SmartBrowserData = new PushButtonData(typeof(cSmartBrowserVisibilityToggle).FullName, _title, assemblyPath, typeof(cSmartBrowserVisibilityToggle).FullName);
                SmartBrowserData.LongDescription = SmartBrowserMui.GetString("labelAboutText");

                SmartBrowserData.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, cEHelpWeb.GetHelpURL()));

                // The update badge is drawn only on this toggle button, and only when the startup
                // check found an update; the other buttons pass false.
                SetBitmapForPushData(SmartBrowserData, Resources.SB_32x32, Resources.SB_32x32, updateAvailable);

                // The cast gives null if AddItem returns something other than a RibbonButton; the
                // result is handed to DockablePaneToggleButton below.
                RibbonButton SmartBrowserToggleButton = SmartBrowserPanel.CreatedPanel.AddItem(SmartBrowserData) as RibbonButton;
                string SmartBrowserToggleButtonText = Core.SmartBrowserVersion == SmartBrowserType.BIM_Server ? "Family\nBrowser" : "Smart Family\nBrowser";
                // The toggle command gets the same aggregator as the pane's view model, so both
                // sides exchange events on one channel.
                cSmartBrowserVisibilityToggle.SetEvent(_eventAggregator);
                // SmartBrowserDockDockablePaneId was set by RegisterDockablePane, which is why the
                // pane must be registered before this line. The button starts in the OnHide state
                // with the normal image and swaps to the hidden image according to the pane's
                // visibility.
                cSmartBrowserVisibilityToggle.SmartBorwserDockablePane = new DockablePaneToggleButton(cSmartBrowserVisibilityToggle.SmartBrowserDockDockablePaneId, SmartBrowserToggleButton,
                                                                                                      Resources.SB_32x32, SmartBrowserToggleButtonText,
                                                                                                      Resources.SB_Hiden_32x32, SmartBrowserToggleButtonText,
                                                                                                      ToggleStatus.OnHide);
                // Lets the toggle button follow the pane's visibility through the Revit
                // application's events.
                cSmartBrowserVisibilityToggle.SmartBorwserDockablePane.RegisterEvents(_uiControlledApplication);

                List<string> visibleRibbons = new List<string>();

                // Editions not named in this or any later condition, such as Simple, end up with
                // only the toggle button.
                if (Core.SmartBrowserVersion == SmartBrowserType.BIM_ServerPremium ||
                    Core.SmartBrowserVersion == SmartBrowserType.Team_Member ||
                    Core.SmartBrowserVersion == SmartBrowserType.Team_Leader ||
                    Core.SmartBrowserVersion == SmartBrowserType.Distributor ||
                    Core.SmartBrowserVersion == SmartBrowserType.BIM_Server)
                {
                    //Create Project Panel button
                    PushButtonData SmartBrowserProjectPanelData = new PushButtonData(typeof(cProjectBrowser).FullName,
                        SmartBrowserMui.GetString("commandProjectFamilyBrowser"), assemblyPath, typeof(cProjectBrowser).FullName)
                    {
                        AvailabilityClassName = typeof(cProjectBrowser).FullName
                    };
                    SmartBrowserProjectPanelData.ToolTip = SmartBrowserMui.GetString("commandProjectFamilyBrowserTooltip");
                    SmartBrowserProjectPanelData.LongDescription = SmartBrowserMui.GetString("commandProjectFamilyBrowserTooltipLong");
                    SmartBrowserProjectPanelData.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, cEHelpWeb.GetHelpURL()));
                    SetBitmapForPushData(SmartBrowserProjectPanelData, Resources.SB_Project_32x32, Resources.SB_Project_32x32, false);
                    SmartBrowserPanel.CreatedPanel.AddSeparator();
                    SmartBrowserPanel.CreatedPanel.AddItem(SmartBrowserProjectPanelData);

                    // Team editions get a large update-families button here, while BIM_Server and
                    // BIM_ServerPremium get a small stacked one below. Both use the same button
                    // name, which is allowed only because the two conditions never hold together
                    // and Revit needs names to be unique within a panel.
                    if (Core.SmartBrowserVersion == SmartBrowserType.Team_Member || Core.SmartBrowserVersion == SmartBrowserType.Team_Leader)
                    {
                        //Update Families in Project
                        PushButtonData updateFamiliesInProjectButtonData = new PushButtonData(typeof(cUpdateFamiliesFromLibrary).FullName,
                            SmartBrowserMui.GetString("CommandUpdateFamiliesFromLibrarySplit", SmartBrowserMui.GetString("CommandUpdateFamiliesFromLibrary")), assemblyPath, typeof(cUpdateFamiliesFromLibrary).FullName);
                        updateFamiliesInProjectButtonData.ToolTip = SmartBrowserMui.GetString("CommandUpdateFamiliesFromLibraryTooltip");
                        updateFamiliesInProjectButtonData.LongDescription = SmartBrowserMui.GetString("CommandUpdateFamiliesFromLibraryTooltipLong");
                        SetBitmapForPushData(updateFamiliesInProjectButtonData, Resources.UpdateFamiliesin_Project32, Resources.UpdateFamiliesin_Project32, false);
                        SmartBrowserPanel.CreatedPanel.AddSeparator();
                        SmartBrowserPanel.CreatedPanel.AddItem(updateFamiliesInProjectButtonData);
                    }
                }

                //Core Tools
                if (Core.SmartBrowserVersion == SmartBrowserType.BIM_ServerPremium || Core.SmartBrowserVersion == SmartBrowserType.BIM_Server)
                {
                    // The small core tools are built through GetDataFromCreatedMenuItem, so the
                    // 16-pixel image given to Command is not copied and is set on the result by
                    // SetBitmapForPushData.
                    SmartBrowserPanel.CreatedPanel.AddSeparator();

                    PushButtonData modifyFamiliesData = GetDataFromCreatedMenuItem(
                        new Command(typeof(cModifyFamilies).FullName, SmartBrowserMui.GetString("CommandModifyFamilies"),
                        assemblyPath, typeof(cModifyFamilies).FullName, Resources.ModifyFamilies16)
                        {
                            ToolTip = SmartBrowserMui.GetString("CommandModifyFamiliesTooltip"),
                        });
                    SetBitmapForPushData(modifyFamiliesData, Resources.ModifyFamilies16, Resources.ModifyFamilies16, false);
                    // Pointing AvailabilityClassName at the command class makes Revit ask that
                    // same class whether the button is enabled, so each of these command types
                    // must also provide availability.
                    modifyFamiliesData.AvailabilityClassName = modifyFamiliesData.ClassName;

                    PushButtonData OpenAndModifyFamiliesData = GetDataFromCreatedMenuItem(
                        new Command(typeof(cOpenAndModifyFamilies).FullName, SmartBrowserMui.GetString("CommandOpenAndModifyFamilies"),
                        assemblyPath, typeof(cOpenAndModifyFamilies).FullName, Resources.Browser16)
                        {
                            ToolTip = SmartBrowserMui.GetString("CommandOpenAndModifyFamiliesTooltip"),
                        });
                    SetBitmapForPushData(OpenAndModifyFamiliesData, Resources.Browser16, Resources.Browser16, false);
                    OpenAndModifyFamiliesData.AvailabilityClassName = OpenAndModifyFamiliesData.ClassName;


                    PushButtonData updateFamiliesFromLibraries = GetDataFromCreatedMenuItem(
                        new Command(typeof(cUpdateFamiliesFromLibrary).FullName, SmartBrowserMui.GetString("CommandUpdateFamiliesFromLibrary"),
                        assemblyPath, typeof(cUpdateFamiliesFromLibrary).FullName, Resources.UpdateFamiliesin_Project16)
                        {
                            ToolTip = SmartBrowserMui.GetString("CommandUpdateFamiliesFromLibraryTooltip"),
                            LongDescription = SmartBrowserMui.GetString("CommandUpdateFamiliesFromLibraryTooltipLong"),
                        });
                    SetBitmapForPushData(updateFamiliesFromLibraries, Resources.UpdateFamiliesin_Project16, Resources.UpdateFamiliesin_Project16, false);
                    updateFamiliesFromLibraries.AvailabilityClassName = updateFamiliesFromLibraries.ClassName;

                    // Three items stacked in one column; the call order sets their order from top
                    // to bottom.
                    SmartBrowserPanel.CreatedPanel.AddStackedItems(modifyFamiliesData, OpenAndModifyFamiliesData, updateFamiliesFromLibraries);
                }

                if (Core.SmartBrowserVersion == SmartBrowserType.BIM_Server)
                {
                    SmartBrowserPanel.CreatedPanel.AddSeparator();

                    // The name typeof(cLogin).FullName is how PostLogin and PostLogout find this
                    // button later, so it must not change; only BIM_Server has this button, and
                    // the handlers do nothing in other editions.
                    PushButtonData loginBtnData = GetDataFromCreatedMenuItem(
                        new Command(typeof(cLogin).FullName, SmartBrowserMui.GetString("CommandLogin"),
                        assemblyPath, typeof(cLogin).FullName, Resources.Login)
                        {
                            ToolTip = SmartBrowserMui.GetString("tooltipLoginToPelreliaCloud"),
                        });
                    SetBitmapForPushData(loginBtnData, Resources.Login, Resources.Login, false);
                    SmartBrowserPanel.CreatedPanel.AddItem(loginBtnData);
                }

                // Items added after this call go into the panel's slide-out area rather than the
                // always-visible part.
                SmartBrowserPanel.CreatedPanel.AddSlideOut();

                //Upgrade Panel
                if (Core.SmartBrowserVersion == SmartBrowserType.BIM_ServerPremium ||
                    Core.SmartBrowserVersion == SmartBrowserType.Distributor ||
                    Core.SmartBrowserVersion == SmartBrowserType.BIM_Server)
                {
                    // No image is given, and only the tooltip is copied from the Command, so the
                    // LongDescription set here does not reach the button.
                    PushButtonData UpgradeFamiliesButton = GetDataFromCreatedMenuItem(
                        new Command(typeof(cUpgradeFamilies).FullName, SmartBrowserMui.GetString("CommandUpgradeFamilies"),
                            assemblyPath, typeof(cUpgradeFamilies).FullName)
                        {
                            ToolTip = SmartBrowserMui.GetString("CommandUpgradeFamiliesTooltip"),
                            LongDescription = SmartBrowserMui.GetString("CommandUpgradeFamiliesTooltipLong"),
                        });
                    UpgradeFamiliesButton.AvailabilityClassName = UpgradeFamiliesButton.ClassName;

                    PushButtonData UpgradeProjectsButton = GetDataFromCreatedMenuItem(
                        new Command(typeof(cUpgradeProjects).FullName, SmartBrowserMui.GetString("CommandUpgradeProjects"),
                        assemblyPath, typeof(cUpgradeProjects).FullName)
                        {
                            ToolTip = SmartBrowserMui.GetString("CommandUpgradeProjectsTooltip"),
                            LongDescription = SmartBrowserMui.GetString("CommandUpgradeProjectsTooltipLong"),
                        });
                    UpgradeProjectsButton.AvailabilityClassName = UpgradeProjectsButton.ClassName;

                    SmartBrowserPanel.CreatedPanel.AddStackedItems(UpgradeFamiliesButton, UpgradeProjectsButton);
                    SmartBrowserPanel.CreatedPanel.AddSeparator();
                }

                //Sub DataLoad
                if (Core.SmartBrowserVersion == SmartBrowserType.BIM_ServerPremium ||
                    Core.SmartBrowserVersion == SmartBrowserType.Team_Member ||
                    Core.SmartBrowserVersion == SmartBrowserType.Team_Leader ||
                    Core.SmartBrowserVersion == SmartBrowserType.BIM_Server)
                {
                    // Shown to the BIM_ServerPremium, Team_Member, Team_Leader and BIM_Server
                    // editions; Distributor does not get these two buttons.
                    PushButtonData SubCatDataLoadButton = GetDataFromCreatedMenuItem(
                        new Command(typeof(cSubCategoriesDataLoadConfiguration).FullName, SmartBrowserMui.GetString("commandSubCategoriesDataLoadConfiguration"),
                            assemblyPath, typeof(cSubCategoriesDataLoadConfiguration).FullName)
                        {
                            ToolTip = SmartBrowserMui.GetString("commandSubCategoriesDataLoadConfigurationTooltip"),
                        });
                    SubCatDataLoadButton.AvailabilityClassName = SubCatDataLoadButton.ClassName;

                    PushButtonData CreateSubCategoriesButton = GetDataFromCreatedMenuItem(
                        new Command(typeof(cCreateSubCategory).FullName, SmartBrowserMui.GetString("commandCreateSubCategory"),
                            assemblyPath, typeof(cCreateSubCategory).FullName)
                        {
                            ToolTip = SmartBrowserMui.GetString("commandCreateSubCategoryTooltip"),
                        });
                    CreateSubCategoriesButton.AvailabilityClassName = CreateSubCategoriesButton.ClassName;

                    SmartBrowserPanel.CreatedPanel.AddStackedItems(SubCatDataLoadButton, CreateSubCategoriesButton);
                    SmartBrowserPanel.CreatedPanel.AddSeparator();
                }

                //Tools Panel
                if (Core.SmartBrowserVersion == SmartBrowserType.BIM_ServerPremium ||
                    Core.SmartBrowserVersion == SmartBrowserType.BIM_Server)
                {
                    // Shown only to the BIM_ServerPremium and BIM_Server editions, as two stacked
                    // items followed by a separator.
                    PushButtonData CreateSharedParametersButton = GetDataFromCreatedMenuItem(
                        new Command(typeof(cCreateSharedParameters).FullName, SmartBrowserMui.GetString("commandCreateSharedParameters"),
                        assemblyPath, typeof(cCreateSharedParameters).FullName)
                        {
                            ToolTip = SmartBrowserMui.GetString("commandCreateSharedParametersTooltip")
                        });
                    CreateSharedParametersButton.AvailabilityClassName = CreateSharedParametersButton.ClassName;

                    PushButtonData transferUnits = GetDataFromCreatedMenuItem(
                        new Command(typeof(cTransferUnits).FullName, SmartBrowserMui.GetString("CommandTransferUnits"),
                            assemblyPath, typeof(cTransferUnits).FullName)
                        {
                            ToolTip = SmartBrowserMui.GetString("CommandTransferUnitsTooltip"),
                            LongDescription = SmartBrowserMui.GetString("CommandTransferUnitsTooltipLong"),
                        });
                    transferUnits.AvailabilityClassName = transferUnits.ClassName;
                    SmartBrowserPanel.CreatedPanel.AddStackedItems(CreateSharedParametersButton, transferUnits);
                    SmartBrowserPanel.CreatedPanel.AddSeparator();
                }

                visibleRibbons = new List<string>()
                {
                };


                if (!CollectionUtils.IsNullOrEmptyIList(visibleRibbons))
                {
                    var ribbonItems = SmartBrowserPanel.CreatedPanel.GetItems();
                    if (ribbonItems != null && ribbonItems.Count > 0)
                    {
                        foreach (var item in ribbonItems)
                        {
                            if (item != null && visibleRibbons.Any(x => x == item.Name))
                            {
                                item.Visible = false;
                            }
                        }
                    }
                }
            }

            return this;
        }
        /// <summary>
        /// Registers the browser view as a Revit dockable pane under an edition-specific name and
        /// id, and hooks pane events that publish SmartBrowserHideEvent. Any exception makes it
        /// return false, and Create then adds no ribbon items.
        /// </summary>
        private bool RegisterDockablePane(UIControlledApplication application)
        {
            try
            {
                // bypass user code optimization issues with wpf extensions used
                new WpfStylesPreload();
                new TreeListViewControlHack();
                new SmartBrowserUIHack();

                // Editions not matched below keep this default name and the default id.
                string smartBrowserName = SmartBrowserMui.GetString("labelSmartBrowserFree", "Smart Browser Free");
                Guid smartBrowserId = new Guid("{3EB084D6-E6BF-4FD8-B1BA-0D828D0B36AE}");

                // Each edition gets its own pane id, and its name is built as localized label + "
                // - " + _title; for example, Team_Leader gives "Team Leader - Smart Family
                // Browser" when the resource lookup returns its default.
                if (Core.SmartBrowserVersion == SmartBrowserType.BIM_ServerPremium)
                {
                    smartBrowserName = SmartBrowserMui.GetString("labelSmartBrowserPro", "BIM Manager") + " - " + _title;
                    smartBrowserId = new Guid("{6261D91F-86C8-4C29-89AE-13FB2B23ABF8}");
                }
                else if (Core.SmartBrowserVersion == SmartBrowserType.Team_Leader)
                {
                    smartBrowserName = SmartBrowserMui.GetString("labelSmartBrowserPower", "Team Leader") + " - " + _title;
                    smartBrowserId = new Guid("{F67A59EB-E598-4793-A73C-3EF4DD3062CF}");
                }
                else if (Core.SmartBrowserVersion == SmartBrowserType.Team_Member)
                {
                    smartBrowserName = SmartBrowserMui.GetString("labelSmartBrowserSimple", "Team Member") + " - " + _title;
                    smartBrowserId = new Guid("{9B04A1CA-A411-42FE-832A-B0EE189FBED2}");
                }
                else if (Core.SmartBrowserVersion == SmartBrowserType.Distributor)
                {
                    smartBrowserName = SmartBrowserMui.GetString("labelSmartBrowserDistributor", "Distributor") + " - " + _title;
                    smartBrowserId = new Guid("{9B959331-DF62-4EE4-966C-B3657937D63C}");
                }
                else if (Core.SmartBrowserVersion == SmartBrowserType.BIM_Server)
                {
                    smartBrowserName = SmartBrowserMui.GetString("labelSmartBrowserLibraryManager", "Smart Browser + Cloud") + " - " + _title;
                    smartBrowserId = new Guid("{5045d5c8-dc02-49cd-9382-13b8db1ba45b}");
                }

                // These statics are read later by Create for the toggle button and by the event
                // handlers below, so they must be set before either runs.
                cSmartBrowserVisibilityToggle.SmartBrowserDockPaneId = smartBrowserId;
                cSmartBrowserVisibilityToggle.SmartBrowserDockDockablePaneId = new DockablePaneId(cSmartBrowserVisibilityToggle.SmartBrowserDockPaneId);

                // The view model provider gets the edition, an executor bound to this application
                // and the shared aggregator, so the pane and this class publish and listen on the
                // same events.
                SmartBrowserMainView smartBrowserMainView = new SmartBrowserMainView(
                    new SmartBrowserMainViewModelProvider(Core.SmartBrowserVersion,
                                        new ActionExecutor(application),
                                        _eventAggregator));

                // Tracking is attached using the pane id's GUID string.
                Ga4TrackerHelper.AttachGATrakcingToDockablePane(cSmartBrowserVisibilityToggle.SmartBrowserDockDockablePaneId.Guid.ToString(), smartBrowserMainView, false);

                // Revit shows smartBrowserName as the pane's title.
                application.RegisterDockablePane(cSmartBrowserVisibilityToggle.SmartBrowserDockDockablePaneId, smartBrowserName, smartBrowserMainView);
                // The handler reads the _eventAggregator field when it runs, so it publishes on
                // whichever aggregator the field holds at that time. Only the hiding of this pane
                // triggers SmartBrowserHideEvent; showing it does not.
                application.DockableFrameVisibilityChanged += (sender, e) =>
                {
                    if (e.PaneId == cSmartBrowserVisibilityToggle.SmartBrowserDockDockablePaneId && !e.DockableFrameShown)
                    {
                        _eventAggregator.GetEvent<SmartBrowserHideEvent>().Publish();
                    }
                };
                // The hide event is also published whenever focus moves to any pane other than
                // this one, so subscribers treat leaving the pane like hiding it.
                application.DockableFrameFocusChanged += (sender, e) =>
                {
                    if (e.PaneId != cSmartBrowserVisibilityToggle.SmartBrowserDockDockablePaneId)
                    {
                        _eventAggregator.GetEvent<SmartBrowserHideEvent>().Publish();
                    }
                };

                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        private static void GetSmartBrowserImage(ref System.Drawing.Bitmap sbImg, ref System.Drawing.Bitmap sbImgL)
        {
            try
            {
                string assemblypath = Path.GetDirectoryName(
                    System.Reflection.Assembly.GetExecutingAssembly().Location);

                string imgFileName = CurrentComponent.Component.Parameters.GetValue("ImageFileName");
                if (imgFileName != null)
                {
                    string imgRelativePath = Path.Combine(assemblypath, imgFileName);

                    if (InputOutputUtilities.FileExists(imgRelativePath))
                    {
                        sbImg = new System.Drawing.Bitmap(imgRelativePath);
                        sbImgL = new System.Drawing.Bitmap(imgRelativePath);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only if the version check reports an update for this package; a blank
        /// AppShortName or any exception gives false.
        /// </summary>
        private bool CheckForUpdate()
        {
            bool updateAvailable = false;
            try
            {
                string appShortName = CurrentComponent.Component.Parameters.GetValue("AppShortName");
                if (!String.IsNullOrWhiteSpace(appShortName))
                {
                    string updateUrl = "";
                    // The current package's id and its minor, major and build numbers go to the
                    // check, which also fills updateUrl through ref.
                    updateAvailable =
                        VersionCheck.IsUpdateRequiredForCurrentBuild(appShortName, ref updateUrl, CurrentPackage.Package.Definition.Id,
                                                                               CurrentPackage.Package.VersionMinor, CurrentPackage.Package.Definition.VersionMajor,
                                                                               CurrentPackage.Package.VersionBuild);
                    // The URL is stored on cUpdate even when no update is found, so that command
                    // always sees the result of the last check.
                    cUpdate.UpdateUrl = updateUrl;
                }
            }
            catch
            {
            }
            return updateAvailable;
        }

        /// <summary>
        /// The plain images are set first, so if the badge overlay throws, the button keeps its
        /// unbadged large image.
        /// </summary>
        private static void SetBitmapForPushData(Autodesk.Revit.UI.PushButtonData mainButton, System.Drawing.Bitmap image, System.Drawing.Bitmap imageLarge, bool update)
        {
            mainButton.Image = image.BitmapToImageSource();
            mainButton.LargeImage = imageLarge.BitmapToImageSource();
            if (update)
            {
                try
                {
                    // AddUpdateImage takes the image by ref and may replace it, so the badged
                    // result is read back from imgTemp, not from imageLarge.
                    System.Drawing.Image imgTemp = imageLarge;
                    ImageUtils.AddUpdateImage(ref imgTemp, Resources.RecommendedUpdate32);

                    mainButton.LargeImage = new System.Drawing.Bitmap(imgTemp).BitmapToImageSource();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Only name, text, assembly path, class name and tooltip are copied from the Command; any
        /// image or LongDescription on it is not carried over, and every such button gets the same
        /// contextual help URL.
        /// </summary>
        private PushButtonData GetDataFromCreatedMenuItem(Command command)
        {
            PushButtonData data = new PushButtonData(command.Name, command.Text, command.AssemblyPath, command.ClassName);
            data.ToolTip = command.ToolTip;
            data.SetContextualHelp(new ContextualHelp(ContextualHelpType.Url, cEHelpWeb.GetHelpURL()));
            return data;
        }

        /// <summary>
        /// Runs when a login event is published: it finds the login button by its type-name name
        /// and schedules a change to a logout image, caption and tooltip that shows the user's
        /// email. Exceptions, such as a missing panel, are written to the log file.
        /// </summary>
        private void PostLogin(User user)
        {
            try
            {
                // GetItems covers the slide-out too, so the login button is found even though it
                // sits after AddSlideOut.
                RibbonItem item = SmartBrowserPanel.CreatedPanel.GetItems().Where(w => w.Name == typeof(cLogin).FullName).FirstOrDefault();

                if (item != null)
                {
                    // While an earlier ribbon update is still pending, this login is dropped
                    // rather than queued; for example, a login arriving while a logout update
                    // waits leaves the button as it was.
                    if (_externalEvent != null && _externalEvent.IsPending)
                    {
                        // there is another operation in progress
                    }
                    else
                    {
                        ChangeImageButtonHandler handler = new ChangeImageButtonHandler(item, Resources.Logout.BitmapToImageSource(), SmartBrowserMui.GetString("CommandLogout"),
                        SmartBrowserMui.GetString("tooltipLogoutToPelreliaCloud") + ": " + user.email);
                        // The change runs through an ExternalEvent because Revit calls the handler
                        // later, in a context where the API may be used; the field keeps the event
                        // so the next call can check IsPending.
                        _externalEvent = ExternalEvent.Create(handler);
                        _externalEvent.Raise();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.WriteToLogFile();
            }
        }

        /// <summary>
        /// Mirrors PostLogin: it restores the login image, caption and tooltip on the same button,
        /// and it shares _externalEvent with PostLogin, so either update blocks the other while
        /// pending.
        /// </summary>
        private void PostLogout()
        {
            try
            {
                RibbonItem item = SmartBrowserPanel.CreatedPanel.GetItems().Where(w => w.Name == typeof(cLogin).FullName).FirstOrDefault();

                if (item != null)
                {
                    if (_externalEvent != null && _externalEvent.IsPending)
                    {
                        // there is another operation in progress
                    }
                    else
                    {
                        // The values restored here match the ones Create gave the login button, so
                        // after logout the button looks as it did at startup.
                        ChangeImageButtonHandler handler = new ChangeImageButtonHandler(item, Resources.Login.BitmapToImageSource(), SmartBrowserMui.GetString("CommandLogin"),
                        SmartBrowserMui.GetString("tooltipLoginToPelreliaCloud"));
                        _externalEvent = ExternalEvent.Create(handler);
                        _externalEvent.Raise();
                    }
                }
            }
            catch (Exception ex)
            {
                ex.WriteToLogFile();
            }
        }
    }
}
