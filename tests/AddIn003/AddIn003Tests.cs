/*
 * Drives the add-in's start-up, shutdown, commands, dockable pane and menus against the host API
 * types, and checks the ribbon each edition builds, licence refusals, the dialogs commands open
 * and what they print. Several cases set Core.SmartBrowserVersion, a static setting shared by
 * every case. xUnit builds a new instance for each case, so the field saves the edition at
 * construction and Dispose writes it back. Many cases call StartUp.OnStartup first because their
 * checks read objects that start-up registers, such as CreateMenu.SmartBrowserPanel and the
 * instance returned by ApplicationManager<User>.GetInstance(). Printed captures console output so
 * cases can check what a command wrote.
 */
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;
using Autodesk.Revit.UI;
using EvriTra.BimTreeCore.UI.QuickHide;
using EvriTra.Common.Events.ExternalApplication;
using EvriTra.Common.ExternalApplication.Manager;
using EvriTra.Common.UI.RevitMenuItems;
using EvriTra.Revit.Extentions.Forms.Moddles;
using EvriTra.SmartBrowser.Applications;
using EvriTra.SmartBrowser.Commands;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Menu;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.UI.ViewModels.Events;
using EvriTra.SmartBrowser.UI.Views.FamiliesBrowses;
using Prism.Events;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.AddIn003
{
    /// <summary>
    /// The part 003 add-in as the host runs it, in the test's process: the edition is Core's static
    /// setting, put back after each case.
    /// </summary>
    public class AddIn003Tests : IDisposable
    {
        /// <summary>
        /// Namespace prefix stripped from each button's ClassName, so the expected lists name
        /// commands by their short class name.
        /// </summary>
        private const string Commands = "EvriTra.SmartBrowser.Commands.";
        /// <summary>
        /// Marker put into the read-back item list at the panel's SlideOutStart index, so the
        /// expected lists show where the slide-out begins.
        /// </summary>
        private const string SlideOut = "(slide-out)";
        /// <summary>
        /// Read when xUnit constructs the instance for a case, before the case changes the edition.
        /// </summary>
        private readonly SmartBrowserType _edition = Core.SmartBrowserVersion;

        /// <summary>
        /// Puts the static edition back after each case; without this, a later case would start
        /// with whatever edition the previous case set.
        /// </summary>
        public void Dispose()
        {
            Core.SmartBrowserVersion = _edition;
        }

        /// <summary>
        /// Each row is an edition and the short class names of its panel's buttons in order, with
        /// SlideOut where the slide-out starts. SmartBrowserPro has only the visibility toggle and
        /// no slide-out.
        /// </summary>
        public static IEnumerable<object[]> Editions()
        {
            yield return new object[] { SmartBrowserType.SmartBrowserPro, new[] { "cSmartBrowserVisibilityToggle" } };
            yield return new object[] { SmartBrowserType.Team_Leader, new[]
            {
                "cSmartBrowserVisibilityToggle", "cProjectBrowser", "cUpdateFamiliesFromLibrary",
                SlideOut, "cSubCategoriesDataLoadConfiguration", "cCreateSubCategory",
            } };
            yield return new object[] { SmartBrowserType.Distributor, new[]
            {
                "cSmartBrowserVisibilityToggle", "cProjectBrowser", SlideOut, "cUpgradeFamilies", "cUpgradeProjects",
            } };
            // BIM_Server has the largest list of the four rows: six buttons before the slide-out
            // and six after it.
            yield return new object[] { SmartBrowserType.BIM_Server, new[]
            {
                "cSmartBrowserVisibilityToggle", "cProjectBrowser", "cModifyFamilies", "cOpenAndModifyFamilies", "cUpdateFamiliesFromLibrary", "cLogin",
                SlideOut, "cUpgradeFamilies", "cUpgradeProjects", "cSubCategoriesDataLoadConfiguration", "cCreateSubCategory", "cCreateSharedParameters", "cTransferUnits",
            } };
        }

        [Theory]
        [MemberData(nameof(Editions))]
        public void OnStartup_BuildsTheRibbonOfTheEdition(SmartBrowserType edition, string[] expectedCommands)
        {
            Core.SmartBrowserVersion = edition;
            var application = new UIControlledApplication();

            Assert.Equal(Result.Succeeded, new StartUp().OnStartup(application));

            // Single fails unless start-up made exactly one panel on the EvriTra tab. That tab
            // must be created first, because CreateRibbonPanel throws for an unknown tab.
            RibbonPanel panel = application.GetRibbonPanels("EvriTra").Single();
            // Every item is cast to PushButton, so any other kind of ribbon item fails the case.
            var items = panel.GetItems().Select(item => ((PushButton)item).ClassName.Replace(Commands, "")).ToList();
            // The marker goes in only when SlideOutStart is a valid index below the item count; a
            // negative value adds no marker, as for SmartBrowserPro. For Distributor, an index of
            // 2 puts the marker after cProjectBrowser.
            if (panel.SlideOutStart >= 0 && panel.SlideOutStart < items.Count)
                items.Insert(panel.SlideOutStart, SlideOut);
            Assert.Equal(expectedCommands, items);
            // The panel the menu built must be the same object the application manager holds.
            Assert.Same(CreateMenu.SmartBrowserPanel, ApplicationManager<User>.GetInstance().ApplicationPanel);
            // Exactly one dockable pane must be registered. It has the toggle's ID and the main
            // view as its provider, and it starts hidden.
            DockablePane pane = application.DockablePanes.Single();
            Assert.Equal(cSmartBrowserVisibilityToggle.SmartBrowserDockDockablePaneId, pane.Id);
            Assert.IsType<SmartBrowserMainView>(pane.Provider);
            Assert.False(pane.IsShown());
        }

        [Fact]
        public void OnShutdown_DeletesTheTemplateCopy()
        {
            var application = new UIControlledApplication();
            var startUp = new StartUp();
            startUp.OnStartup(application);
            // The case creates the copy and its folder itself, so the deletion is checked whatever
            // start-up left at that path.
            string copy = EvriTra.Revit.SmartBrowser.SBGlobalConstants.fullPathTemplateToCopy;
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.WriteAllText(copy, "");

            Assert.Equal(Result.Succeeded, startUp.OnShutdown(application));
            Assert.False(File.Exists(copy));
        }

        [Theory]
        [InlineData(SmartBrowserType.SmartBrowserPro)]
        [InlineData(SmartBrowserType.SmartBrowserPower)]
        [InlineData(SmartBrowserType.LibraryLocal)]
        [InlineData(SmartBrowserType.LibraryServer)]
        public void GuardedCommand_TheLicenceStandInRefuses_NothingRuns(SmartBrowserType edition)
        {
            Core.SmartBrowserVersion = edition;
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());

            // Printed redirects Console.Out around the call so the command's output is caught;
            // message is a local because Execute takes it by ref.
            var (result, printed) = Printed(() =>
            {
                string message = "";
                return new cUpgradeFamilies().Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            });

            // For each listed edition the licence check refuses: the command returns Cancelled,
            // prints the refusal and never reaches the job whose title it would print.
            Assert.Equal(Result.Cancelled, result);
            Assert.Contains("No valid licence was found for this product.", printed);
            Assert.DoesNotContain("Upgrade Families", printed);
        }

        /// <summary>Part 002's job opens its first dialog; cancelling it cancels the command.</summary>
        [Theory]
        [InlineData(typeof(cUpgradeFamilies), "Upgrade Families")]
        [InlineData(typeof(cUpgradeProjects), "Upgrade Projects")]
        [InlineData(typeof(cTransferUnits), "Transfer Units")]
        [InlineData(typeof(cSubCategoriesDataLoadConfiguration), "Sub-categories Data Load Configuration")]
        [InlineData(typeof(commandPurgeFamily), "Purge Family")]
        [InlineData(typeof(cCreateSharedParameters), "Create Shared Parameters")]
        public void CommandBehindTheCheck_OpensTheDialogOfPart002sJob(Type commandType, string dialogTitle)
        {
            // Created by reflection because each row names a type. Each listed command must
            // implement ICommandStart and have a settable UiApp property, or the cast or the
            // SetValue call throws.
            var command = (ICommandStart)Activator.CreateInstance(commandType);
            commandType.GetProperty("UiApp").SetValue(command, new UIApplication(new Autodesk.Revit.ApplicationServices.Application()));
            var titles = new List<string>();

            Result result;
            // A Windows Forms timer ticks through this thread's message loop. The modal dialog
            // runs that loop while Start blocks, so each 100 ms tick can close the dialog Start is
            // waiting on.
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, args) =>
                {
                    // Only modal forms that need no cross-thread call are taken. The list is
                    // copied first because closing a form changes OpenForms during the loop.
                    foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal && !f.InvokeRequired).ToList())
                    {
                        // The title is recorded before the form closes. A dialog caught on two
                        // ticks adds its title twice, which is why the assertion uses Distinct.
                        titles.Add(form.Text);
                        form.Close();
                    }
                };
                timer.Start();
                result = command.Start();
            }

            // Exactly one distinct dialog title is expected, the one the row names.
            Assert.Equal(Result.Cancelled, result);
            Assert.Equal(new[] { dialogTitle }, titles.Distinct());
        }

        [Fact]
        public void VisibilityToggle_ShowsAndHidesThePane_AndTellsTheBrowser()
        {
            var application = new UIControlledApplication();
            new StartUp().OnStartup(application);
            // The aggregator comes from the service provider that start-up set up, so the
            // subscriptions below see what the toggle publishes.
            var eventAggregator = (IEventAggregator)ApplicationManager<User>.GetInstance().ServiceProvider.GetService(typeof(IEventAggregator));
            int shown = 0, hidden = 0;
            eventAggregator.GetEvent<MainVisibilityChangedEvent>().Subscribe(() => shown++);
            eventAggregator.GetEvent<SmartBrowserHideEvent>().Subscribe(() => hidden++);
            var toggle = new cSmartBrowserVisibilityToggle { UiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) };
            DockablePane pane = application.GetDockablePane(cSmartBrowserVisibilityToggle.SmartBrowserDockDockablePaneId);

            // The first Start shows the hidden pane, sets ToggleState to On and publishes
            // MainVisibilityChangedEvent once.
            Assert.Equal(Result.Succeeded, toggle.Start());
            Assert.True(pane.IsShown());
            Assert.Equal(ToggleStatus.On, cSmartBrowserVisibilityToggle.SmartBorwserDockablePane.ToggleState);
            Assert.Equal((1, 0), (shown, hidden));

            // The second Start hides the pane, sets OnHide and publishes SmartBrowserHideEvent.
            // The shown count stays at one.
            toggle.Start();
            Assert.False(pane.IsShown());
            Assert.Equal(ToggleStatus.OnHide, cSmartBrowserVisibilityToggle.SmartBorwserDockablePane.ToggleState);
            Assert.Equal((1, 1), (shown, hidden));
        }

        /// <summary>
        /// The start gives the toggle button its large image, marked when a newer build is out (the
        /// stand-in images are blank, so only the object shows it); switching the state keeps it.
        /// </summary>
        [Fact]
        public void VisibilityToggle_KeepsTheLargeImageTheStartGaveTheButton()
        {
            new StartUp().OnStartup(new UIControlledApplication());
            // The button is found on the panel start-up created, by its Name, which equals the
            // toggle's full type name.
            var button = (RibbonButton)CreateMenu.SmartBrowserPanel.CreatedPanel.GetItems().Single(item => item.Name == typeof(cSmartBrowserVisibilityToggle).FullName);
            // Read by reflection: the test builds against no WPF.
            object Image(string name) => typeof(RibbonButton).GetProperty(name).GetValue(button);
            // Kept so the same reference can be compared after the toggle runs.
            object large = Image("LargeImage");

            // Image and LargeImage are different objects, so start-up set a separate large image.
            Assert.NotSame(Image("Image"), large);
            new cSmartBrowserVisibilityToggle { UiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) }.Start();
            // The same reference after Start, so switching the state did not replace the large
            // image.
            Assert.Same(large, Image("LargeImage"));
        }

        [Fact]
        public void Login_AsksTheStartedAddInForASignIn_AndTheLoginButtonTurnsToLogout()
        {
            // BIM_Server is chosen because its ribbon includes cLogin, which the later lookup
            // needs.
            Core.SmartBrowserVersion = SmartBrowserType.BIM_Server;
            var application = new UIControlledApplication();
            var startUp = new StartUp();
            startUp.OnStartup(application);
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            // The started add-in is added to the session's loaded applications, the place where
            // the login command is expected to find the instance whose manager this case
            // subscribes on.
            uiApp.LoadedApplications.Add(startUp);
            var eventAggregator = (IEventAggregator)startUp.ExternalApplicationManager.ServiceProvider.GetService(typeof(IEventAggregator));
            int requests = 0;
            // Counts the sign-in requests that the login command publishes.
            eventAggregator.GetEvent<AutheticationHandler>().Subscribe(() => requests++);

            Assert.Equal(Result.Succeeded, new cLogin { UiApp = uiApp }.Start());
            Assert.Equal(1, requests);

            // A published login event with a user marks a completed sign-in. ExecutePending then
            // runs the pending external events, so the ribbon update has happened before the
            // button is read.
            eventAggregator.GetEvent<OnLoginEvent<User>>().Publish(new User { email = "user@test" });
            ExternalEvent.ExecutePending(uiApp);
            RibbonItem login = CreateMenu.SmartBrowserPanel.CreatedPanel.GetItems().Single(item => item.Name == typeof(cLogin).FullName);
            // The login button now reads Logout, and its tooltip ends with the signed-in user's
            // email.
            Assert.Equal("Logout", login.ItemText);
            Assert.EndsWith(": user@test", login.ToolTip);
        }

        [Fact]
        public void ProjectBrowser_ListsTheProjectsFamiliesByCategory_InOneWindow()
        {
            // One door family with two types, and one annotation family with no types.
            var document = new Document { Title = "Project" };
            var doors = new Category(BuiltInCategory.OST_Doors, "Doors");
            var annotations = new Category(BuiltInCategory.OST_GenericAnnotation, "Generic Annotations") { CategoryType = CategoryType.Annotation };
            var door = document.AddElement(new Family { Name = "Door A", FamilyCategory = doors });
            document.AddElement(new FamilySymbol { Name = "900", Family = door, FamilyName = "Door A" });
            document.AddElement(new FamilySymbol { Name = "800", Family = door, FamilyName = "Door A" });
            document.AddElement(new Family { Name = "North Arrow", FamilyCategory = annotations });
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application()) { ActiveUIDocument = new UIDocument(document) };

            // With GroupAnnotationSymbolsAsInRevit set, the annotation family is listed under
            // Annotation Symbols instead of its category name. Keys come out in name order. Types
            // come out sorted too: 800 is listed before 900 although it was added second.
            var groups = new ModlessProjectBrowserManager(uiApp) { GroupAnnotationSymbolsAsInRevit = true }.GetFamiliesByCategory();
            Assert.Equal(new[] { "Annotation Symbols", "Doors" }, groups.Keys);
            Assert.Equal(new[] { "800", "900" }, groups["Doors"]["Door A"]);

            var command = new cProjectBrowser { UiApp = uiApp };
            try
            {
                // The first Start opens the browser window. The second returns Cancelled while
                // that window is open, so there is only ever one window.
                Assert.Equal(Result.Succeeded, command.Start());
                Assert.Equal(Result.Cancelled, command.Start());
            }
            finally
            {
                // Closes the window whatever the outcome, so it does not stay in OpenForms for
                // later cases.
                foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Name == ModlessProjectBrowserManager.FormName).ToList())
                    form.Close();
            }
        }

        [Fact]
        public void QuickHide_HidesTheChosenCategoryAndFamily_InTheActiveView()
        {
            var document = new Document { Title = "Project" };
            var doors = new Category(BuiltInCategory.OST_Doors, "Doors");
            var walls = new Category(BuiltInCategory.OST_Walls, "Walls");
            var windows = new Category(BuiltInCategory.OST_Windows, "Windows");
            // Adds a type named Type under the given family name; the door families differ only in
            // FamilyName.
            FamilySymbol Symbol(string family) => document.AddElement(new FamilySymbol { Name = "Type", FamilyName = family });
            FamilySymbol doorA = Symbol("Door A"), doorB = Symbol("Door B"), window = Symbol("Window A");
            var doorA1 = document.AddElement(new FamilyInstance { Category = doors, Symbol = doorA });
            var doorB1 = document.AddElement(new FamilyInstance { Category = doors, Symbol = doorB });
            var wall = document.AddElement(new Element { Name = "Basic Wall", Category = walls });
            var window1 = document.AddElement(new FamilyInstance { Category = windows, Symbol = window });
            var view = document.AddElement(new View { Name = "Level 1" });

            var tree = new QuickHideTree(document, view);
            // Categories are listed in name order, and Doors has one child for each family name.
            Assert.Equal(new[] { "Doors", "Walls", "Windows" }, tree.Categories.Select(c => c.Name));
            Assert.Equal(new[] { "Door A", "Door B" }, tree.Categories[0].Children.Select(f => f.Name));
            // Checks the Door B family and the whole Walls category.
            tree.Categories[0].Children[1].IsChecked = true;
            tree.Categories[1].IsChecked = true;

            // HideChecked returns 2, for the Door B instance and the wall; the Door A instance and
            // the window stay visible.
            Assert.Equal(2, tree.HideChecked());
            Assert.Equal(new[] { true, true, false, false }, new Element[] { doorB1, wall, doorA1, window1 }.Select(e => e.IsHidden(view)));
            // A new tree over the same view no longer lists Walls, whose only element is now
            // hidden. It still lists Doors because of Door A.
            Assert.Equal(new[] { "Doors", "Windows" }, new QuickHideTree(document, view).Categories.Select(c => c.Name));
        }

        /// <summary>
        /// Each expected string is one menu group: its items' short class names joined by a comma
        /// and a space.
        /// </summary>
        [Theory]
        [InlineData(SmartBrowserType.SmartBrowserPro, new[] { "cSmartBrowserVisibilityToggle" })]
        [InlineData(SmartBrowserType.PublicOnly, new[]
        {
            "cSmartBrowserVisibilityToggle, cProjectBrowser",
            "cSubCategoriesDataLoadConfiguration",
            "cUpdateFamiliesFromLibrary, cCreateSubCategory",
        })]
        public void DockableMenu_OffersTheGroupsOfTheEdition(SmartBrowserType edition, string[] expectedGroups)
        {
            Core.SmartBrowserVersion = edition;

            var menu = new DocableAppLauncher().CreateDocableAplicationMenus(null);

            Assert.Equal(expectedGroups, menu.MenuGroups.Select(group => string.Join(", ", group.MenuItems.Select(item => item.ClassName.Replace(Commands, "")))));
        }

        [Fact]
        public void HelpAboutUpdate_OpenTheComponentsPages_AndShowTheRefusedLicence()
        {
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());

            var (help, helpPrinted) = Printed(() => new cEHelpWeb().Start(uiApp));
            var (update, updatePrinted) = Printed(() => new cUpdate().Start(uiApp));
            var (about, aboutPrinted) = Printed(() => new cAbout().Start(uiApp));

            Assert.Equal((Result.Succeeded, Result.Succeeded, Result.Succeeded), (help, update, about));
            // The help and update commands print the page they open rather than launching
            // anything, so the checks look for the printed lines.
            Assert.Contains("[HttpLinkLauncher] http://www.vendor.example/products/bim-solutions/smart-browser-manage/e-help", helpPrinted);
            Assert.Contains("[HttpLinkLauncher] http://updates.vendor.example/Smart-Browser-download-page/", updatePrinted);
            // About prints that no licence is held.
            Assert.Contains("[About] licence: none", aboutPrinted);
        }

        /// <summary>
        /// Runs the call with Console.Out sent to a buffer and returns the result together with
        /// everything written. The finally block restores the previous writer even if the call
        /// throws, so later cases print normally.
        /// </summary>
        private static (Result, string) Printed(Func<Result> run)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                return (run(), output.ToString());
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
