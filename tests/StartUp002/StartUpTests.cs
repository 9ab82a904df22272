/*
 * Integration tests that run the add-in's start-up, shutdown, ribbon commands and core actions as
 * the host would. Each case creates an InstalledAddIn, which copies the test output folder to a
 * fresh temp folder, writes a package file from the installation type and the component
 * parameters, and creates an AppDomain rooted there. HostRunner is created inside that domain and
 * reached through a MarshalByRefObject proxy, so every call crosses the domain boundary and
 * returns only string arrays. Most cases call Start before any other runner method. Some cases
 * also change state outside the domain: a per-user settings folder, an environment variable and a
 * local HTTP listener.
 */
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EvriTra.Revit.SmartBrowser.Applications;
using EvriTra.Revit.SmartBrowser.Commands;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.StartUp002
{
    /// <summary>
    /// The part 002 add-in as the host runs it. The package data is read once per process, so each
    /// case installs the add-in in its own folder, with its own package file, and runs it in its own
    /// application domain.
    /// </summary>
    public class StartUpTests
    {
        /// <summary>
        /// Written as the Id of the Component element in every package file.
        /// </summary>
        private const string ComponentId = "45D782EA-5000-4DD6-98C7-FF7EF36E8D9A";
        /// <summary>
        /// Namespace prefix of the command classes, internal so that HostRunner can build full
        /// class names from it.
        /// </summary>
        internal const string Commands = "EvriTra.Revit.SmartBrowser.Commands.";

        /// <summary>
        /// The three lists are joined per edition in Editions. Their order matters, because the
        /// ribbon lines are compared in sequence.
        /// </summary>
        private static readonly string[] Browsers =
            { "CommandCreateXMLDataFileForFamily", "CommandInternalSmartBrowser", "CommandProjectFamilyBrowser" };
        private static readonly string[] SubCategories =
            { "CommandSubCategoriesDataLoadConfiguration", "CommandCreateSubCategory" };
        private static readonly string[] HelpAndAbout = { "EHelpWeb", "About" };

        /// <summary>
        /// Each row holds an installation type and the expected drop-down classes in order. Free
        /// gets only the shared groups, Corporative adds the update-from-modify command, and Power
        /// adds seven commands.
        /// </summary>
        public static IEnumerable<object[]> Editions()
        {
            yield return new object[] { "Free", Browsers.Concat(SubCategories).Concat(HelpAndAbout).ToArray() };
            yield return new object[] { "Corporative", Browsers.Concat(SubCategories).Concat(new[] { "CommandUpdateFamiliesFromModifyForm" }).Concat(HelpAndAbout).ToArray() };
            yield return new object[] { "Power", Browsers.Concat(SubCategories).Concat(new[]
            {
                "CommandModifyFamilies", "CommandOpenAndModifyFamilies", "CommandUpdateFamiliesFromModifyForm",
                "CommandTransferUnits", "CommandUpgradeFamilies", "CommandUpgradeProjects", "CommandCreateSharedParameters",
            }).Concat(HelpAndAbout).ToArray() };
            // Unreadable installation type: the start-up falls back to the Corporative edition.
            yield return new object[] { "Platinum", Browsers.Concat(SubCategories).Concat(new[] { "CommandUpdateFamiliesFromModifyForm" }).Concat(HelpAndAbout).ToArray() };
        }

        [Theory]
        [MemberData(nameof(Editions))]
        public void OnStartup_BuildsTheDropDownOfTheEdition(string installationType, string[] expectedCommands)
        {
            // The RibbonTabName component parameter names the tab that the expected lines begin
            // with.
            using (var addIn = new InstalledAddIn(installationType, ("RibbonTabName", "EvriTra Tools")))
            {
                var ribbon = addIn.Runner.Start();

                // The first element is the result of OnStartup; the rest are the buttons in the
                // order Start walks tabs, panels and pull-down items.
                Assert.Equal("Succeeded", ribbon[0]);
                Assert.Equal(expectedCommands.Select(c => "EvriTra Tools|Smart Browser|" + Commands + c), ribbon.Skip(1));
            }
        }

        [Fact]
        public void OnShutdown_DeletesTheTemplateCopy()
        {
            using (var addIn = new InstalledAddIn("Power"))
            {
                addIn.Runner.Start();

                // "False" is File.Exists after OnShutdown, so the template copy written just
                // before shutdown must have been deleted.
                Assert.Equal(new[] { "Succeeded", "False" }, addIn.Runner.ShutdownWithTemplateCopy());
            }
        }

        [Fact]
        public void OnStartup_AppComponent_GoesOnTheAddInsTab()
        {
            // With App set to true the buttons are expected on the host's Add-Ins tab, even though
            // RibbonTabName is also given.
            using (var addIn = new InstalledAddIn("Free", ("RibbonTabName", "EvriTra Tools"), ("App", "true")))
            {
                var ribbon = addIn.Runner.Start();

                Assert.All(ribbon.Skip(1), line => Assert.StartsWith(UIControlledApplication.AddInsTabName + "|Smart Browser|", line));
            }
        }

        [Fact]
        public void OnStartup_WithoutPackageData_FailsAndBuildsNoRibbon()
        {
            // A null type leaves the folder without any package file. The start-up fails and Start
            // appends no button lines.
            using (var addIn = new InstalledAddIn(null))
            {
                var ribbon = addIn.Runner.Start();

                Assert.Equal(new[] { "Failed" }, ribbon);
            }
        }

        [Fact]
        public void DockableMenu_OffersTheGroupsOfTheEdition_EndingWithHelp()
        {
            using (var addIn = new InstalledAddIn("Free"))
            {
                // Start is not called first, so the menu groups depend only on the package and the
                // edition.
                var groups = addIn.Runner.DockableMenu();

                Assert.Equal(new[]
                {
                    "Family Browsers: CommandInternalSmartBrowser, CommandProjectFamilyBrowser",
                    "General Configuration: CommandCreateXMLDataFileForFamily, CommandSubCategoriesDataLoadConfiguration",
                    "Create/Modify: CommandCreateSubCategory",
                    "Help: EHelpWeb, About",
                }, groups);
            }
        }

        [Theory]
        [InlineData("Free", null, "http://www.vendor.example/products/tools4revit/smart-browser-free/e-help")]
        [InlineData("Corporative", null, "http://www.vendor.example/products/tools4revit/smart-browser-simple/e-help")]
        [InlineData("Power", null, "http://www.vendor.example/products/bim-solutions/smart-browser-manage/e-help")]
        [InlineData("Free", "http://help.test/sb", "http://help.test/sb")]
        public void Help_OpensTheComponentAddress_ElseTheEditionPage(string installationType, string helpUrl, string expected)
        {
            // When no help address is given, no EHelpUrl parameter is written and the address
            // falls back to the edition's page.
            var parameters = helpUrl == null ? new (string, string)[0] : new[] { ("EHelpUrl", helpUrl) };
            using (var addIn = new InstalledAddIn(installationType, parameters))
            {
                addIn.Runner.Start();
                // The command is created by its full type name inside the add-in's domain.
                var run = addIn.Runner.Run(typeof(EHelpWeb).FullName);

                Assert.Equal("Succeeded", run[0]);
                // The launcher's output is the console text captured by Printed, prefixed with its
                // tag.
                Assert.Contains("[HttpLinkLauncher] " + expected, run[1]);
            }
        }

        [Fact]
        public void Update_OpensTheComponentAddress()
        {
            using (var addIn = new InstalledAddIn("Power", ("UpdateUrl", "http://updates.test/sb")))
            {
                addIn.Runner.Start();
                var run = addIn.Runner.Run(typeof(commandUpdate).FullName);

                Assert.Equal("Succeeded", run[0]);
                Assert.Contains("[HttpLinkLauncher] http://updates.test/sb", run[1]);
            }
        }

        [Fact]
        public void Update_NewerBuildOnTheUpdateService_AddsTheUpdateButtonThatOpensItsPage()
        {
            // Binding to port 0 lets the system pick a free port. The listener is stopped at once
            // so that HttpListener can take that port.
            var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            port.Start();
            string service = $"http://127.0.0.1:{((System.Net.IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            using (var listener = new System.Net.HttpListener())
            using (var addIn = new InstalledAddIn("Free", ("RibbonTabName", "EvriTra Tools")))
            {
                listener.Prefixes.Add(service);
                listener.Start();
                // BeginGetContext serves a single request. The answer has two lines: a version,
                // then a download address.
                listener.BeginGetContext(result =>
                {
                    var context = listener.EndGetContext(result);
                    byte[] answer = System.Text.Encoding.UTF8.GetBytes("1.2.0\nhttp://127.0.0.1/download\n");
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }, null);
                // The environment is shared by the whole process, so the add-in's domain sees the
                // variable. It is cleared in finally so that other cases do not reach this
                // service.
                Environment.SetEnvironmentVariable("EVRITRA_UPDATE_SERVICE_URL", service);
                try
                {
                    var ribbon = addIn.Runner.Start();
                    var run = addIn.Runner.Run(typeof(commandUpdate).FullName);

                    // The update button is expected as the last drop-down line, after the Free
                    // edition's usual buttons.
                    Assert.Equal("EvriTra Tools|Smart Browser|" + typeof(commandUpdate).FullName, ribbon.Last());
                    // Running the update command opens the download address that came from the
                    // service's answer.
                    Assert.Contains("[HttpLinkLauncher] http://127.0.0.1/download", run[1]);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("EVRITRA_UPDATE_SERVICE_URL", null);
                }
            }
        }

        [Fact]
        public void About_ShowsTheComponentAndRefusesTheLicence()
        {
            using (var addIn = new InstalledAddIn("Power"))
            {
                addIn.Runner.Start();
                var run = addIn.Runner.Run(typeof(About).FullName);

                Assert.Equal("Succeeded", run[0]);
                // "Smart Browser Test" is the package DisplayName written by InstalledAddIn.
                Assert.Contains("[About] Smart Browser Test", run[1]);
                Assert.Contains("[About] licence: none", run[1]);
            }
        }

        [Theory]
        // Without an open project both jobs refuse to start.
        [InlineData(nameof(CommandProjectFamilyBrowser), "Open a project first.")]
        [InlineData(nameof(CommandUpdateFamiliesFromLibrary), "Open a project first.")]
        public void Core_RoutesTheCommandsActionToItsJob(string command, string job)
        {
            using (var addIn = new InstalledAddIn("Power"))
            {
                addIn.Runner.Start();
                // The class name is built from the namespace prefix and nameof, so a renamed
                // command fails to compile here.
                var run = addIn.Runner.Run(Commands + command);

                Assert.Equal("Failed", run[0]);
                Assert.Contains(job, run[1]);
            }
        }

        [Fact]
        public void Core_UnknownAction_Fails()
        {
            using (var addIn = new InstalledAddIn("Power"))
            {
                // Start is not called. The core is driven directly with an action name it does not
                // know.
                var run = addIn.Runner.RunCore("NoSuchAction");

                Assert.Equal("Failed", run[0]);
                Assert.Contains("Unknown action: NoSuchAction", run[1]);
            }
        }

        [Fact]
        public void Core_OnItsOwn_KeepsItsLogInTheSettingsFolder_AndTitlesItsMessages()
        {
            // The log lives in a per-user settings folder that every run shares. It is deleted
            // first so that the check below reads only this run's entries.
            string log = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "G90", "SmartBrowser", "Log.txt");
            File.Delete(log);
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // A family file that cannot be opened: the update logs it.
            File.WriteAllText(Path.Combine(folder, "Broken.rfa"), "not a family");
            using (var addIn = new InstalledAddIn("Power"))
            {
                addIn.Runner.Start();

                // RunUpdateFamily returns the titles of the windows it closed, and one of them is
                // expected to carry the add-in's name.
                Assert.Contains("Smart Browser", addIn.Runner.RunUpdateFamily(folder));
                Assert.Contains("Broken.rfa", File.ReadAllText(log));
            }
            // The temp folder is removed only after the add-in's domain has been unloaded by
            // Dispose.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void OnStartup_WithTheOptionSet_OpensTheExternalBrowserOnTheFirstIdlingOnly()
        {
            // The general configuration file with the auto-start option goes into the shared
            // settings folder, and finally deletes it again so that other cases start without the
            // option.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "G90", "SmartBrowser");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "GeneralConfigurationFile.xml"),
                "<DataLoadConfigurationFields><StartExternalSmartBrowserAutomaticaly>true</StartExternalSmartBrowserAutomaticaly></DataLoadConfigurationFields>");
            try
            {
                using (var addIn = new InstalledAddIn("Power"))
                {
                    addIn.Runner.Start();

                    // The first idle opens the browser form. After the form is shut down, the
                    // second idle opens none.
                    Assert.Equal(new[] { "InternalFamilyLoadAndSearchForm", "none" }, addIn.Runner.IdleTwice());
                }
            }
            finally
            {
                File.Delete(Path.Combine(folder, "GeneralConfigurationFile.xml"));
            }
        }

        /// <summary>The add-in copied into a folder of its own, with a package file, in its own domain.</summary>
        private sealed class InstalledAddIn : IDisposable
        {
            /// <summary>
            /// A unique folder per instance, so that no two cases share package data or loaded
            /// assemblies.
            /// </summary>
            private readonly string _folder = Path.Combine(Path.GetTempPath(), "sb002-" + Guid.NewGuid().ToString("N"));
            private readonly AppDomain _domain;

            public InstalledAddIn(string installationType, params (string Name, string Value)[] componentParameters)
            {
                // Only the top-level files of the test output folder are copied; subfolders are
                // not.
                string source = Path.GetDirectoryName(typeof(StartUpTests).Assembly.Location);
                Directory.CreateDirectory(_folder);
                foreach (string file in Directory.GetFiles(source))
                    File.Copy(file, Path.Combine(_folder, Path.GetFileName(file)));
                string package = Path.Combine(_folder, "EvriTra.SmartBrowser.package.xml");
                // Removes any package file that came along with the copy, so that only the file
                // written here, or none at all, is present.
                File.Delete(package);
                if (installationType != null)
                {
                    // Each component parameter becomes a Parameter element inside the single
                    // Component element.
                    File.WriteAllText(package,
                        "<Package Id=\"SB.Test\" DisplayName=\"Smart Browser Test\" VersionMajor=\"1\">" +
                        $"<Parameter Name=\"InstallationType\" Value=\"{installationType}\" />" +
                        $"<Component Id=\"{ComponentId}\" DisplayName=\"Smart Browser\">" +
                        string.Concat(componentParameters.Select(p => $"<Parameter Name=\"{p.Name}\" Value=\"{p.Value}\" />")) +
                        "</Component></Package>");
                }

                // ApplicationBase makes the new domain resolve the add-in's assemblies and files
                // from the copied folder. The configuration file is the copied one of the test
                // assembly.
                _domain = AppDomain.CreateDomain(Path.GetFileName(_folder), null, new AppDomainSetup
                {
                    ApplicationBase = _folder,
                    ConfigurationFile = Path.Combine(_folder, Path.GetFileName(typeof(StartUpTests).Assembly.Location) + ".config"),
                });
                // HostRunner derives from MarshalByRefObject, so this returns a proxy and every
                // later call runs inside the new domain.
                Runner = (HostRunner)_domain.CreateInstanceAndUnwrap(typeof(HostRunner).Assembly.FullName, typeof(HostRunner).FullName);
            }

            public HostRunner Runner { get; }

            public void Dispose()
            {
                // Unloading the domain releases the assemblies loaded from the folder before it is
                // deleted. An IOException is ignored so that a locked file does not fail the test.
                AppDomain.Unload(_domain);
                try { Directory.Delete(_folder, true); } catch (IOException) { }
            }
        }
    }

    /// <summary>Plays the host inside the add-in's domain: starts it, then presses buttons.</summary>
    public class HostRunner : MarshalByRefObject
    {
        /// <summary>
        /// One application object per runner, shared by Start, IdleTwice and
        /// ShutdownWithTemplateCopy, so later calls see the buttons and Idling handlers that the
        /// start-up registered.
        /// </summary>
        private readonly UIControlledApplication _application = new UIControlledApplication();

        /// <summary>The start-up's result, then "tab|panel|command class" for each button it built.</summary>
        public string[] Start()
        {
            // WithoutDialogs closes forms that open while OnStartup runs.
            Result result = WithoutDialogs(() => new StartUp().OnStartup(_application));
            var lines = new List<string> { result.ToString() };
            // Only PulldownButton items are listed; other kinds of ribbon item are skipped.
            foreach (string tab in _application.Tabs)
                foreach (var panel in _application.GetRibbonPanels(tab))
                    foreach (var item in panel.GetItems().OfType<PulldownButton>())
                        lines.AddRange(item.GetItems().Select(button => $"{tab}|{panel.Name}|{button.ClassName}"));
            return lines.ToArray();
        }

        /// <summary>Runs the command's Execute as the host does: its result, then what it printed.</summary>
        public string[] Run(string commandClass)
        {
            // throwOnError is true, so a class name that does not exist fails at once with an
            // exception.
            var command = (IExternalCommand)Activator.CreateInstance(typeof(StartUp).Assembly.GetType(commandClass, true));
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            return Printed(() =>
            {
                // The message is passed by ref and then discarded; only the Result and the console
                // text are returned.
                string message = "";
                return command.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            });
        }

        /// <summary>Runs the update of a folder's families from its command, the options confirmed: the titles of the windows closed.</summary>
        public string[] RunUpdateFamily(string folder)
        {
            var closed = new List<string>();
            // The callback returns true when it has handled a form. The resave options form gets
            // the folder and an OK click. Any other form returns false and is left to Dialogs.Run,
            // which records titles in closed.
            Ops002.Dialogs.Run(() => Run(StartUpTests.Commands + "CommandUpdateFamilyWithParameter"), form =>
            {
                if (!(form is EvriTra.Revit.SmartBrowser.Forms.FormResaveOptions options))
                    return false;
                options.RootPath = folder;
                Ops002.Dialogs.Control<System.Windows.Forms.Button>(form, "buttonOK").PerformClick();
                return true;
            }, closed);
            return closed.ToArray();
        }

        /// <summary>The host idles twice, the user closing the external browser in between: the browser open after each.</summary>
        public string[] IdleTwice()
        {
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            var opened = new List<string>();
            for (int i = 0; i < 2; i++)
            {
                // The browser's messages about the empty library are closed.
                Ops002.Dialogs.Run(() => { _application.RaiseIdling(uiApp); return 0; }, form => false);
                // Records which browser form is open after this idle, or "none" when there is
                // none.
                opened.Add(EvriTra.Revit.SmartBrowser.Applications.Utilities.FamilyBrowserForm?.GetType().Name ?? "none");
                // Shutting the form between the two idles plays the user closing it, so the second
                // idle shows whether the start-up opens it again.
                EvriTra.Revit.SmartBrowser.Applications.Utilities.FamilyBrowserFormShutDown();
            }
            return opened.ToArray();
        }

        /// <summary>Leaves a template copy behind, shuts down: the result, then whether the copy is still there.</summary>
        public string[] ShutdownWithTemplateCopy()
        {
            // Writing an empty file at the path from the global constants creates the copy that
            // the shutdown is expected to remove.
            string copy = EvriTra.Revit.SmartBrowser.SBGlobalConstants.fullPathTemplateToCopy;
            File.WriteAllText(copy, "");
            Result result = new StartUp().OnShutdown(_application);
            return new[] { result.ToString(), File.Exists(copy).ToString() };
        }

        /// <summary>"group: command classes" for each group of the dockable menu.</summary>
        public string[] DockableMenu()
        {
            // The menu is built without an argument, from the package alone.
            var menu = new EvriTra.Revit.SmartBrowser.Menu.DocableAppLauncher().CreateDocableAplicationMenus(null);
            // Each class name is cut to the text after its last dot.
            return menu.MenuGroups.Select(group => group.Definition.Text + ": " +
                string.Join(", ", group.MenuItems.Select(item => item.ClassName.Substring(item.ClassName.LastIndexOf('.') + 1)))).ToArray();
        }

        public string[] RunCore(string action)
        {
            // actionParam is set to an empty string and only the action varies; Result is read
            // after Start returns.
            var core = new EvriTra.Revit.SmartBrowser.Core.Core { action = action, actionParam = "" };
            return Printed(() => { core.Start(); return core.Result; });
        }

        /// <summary>
        /// Swaps Console.Out for a StringWriter and restores it in finally even if run throws. It
        /// returns the result and all the text written meanwhile.
        /// </summary>
        private static string[] Printed(Func<Result> run)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                Result result = run();
                return new[] { result.ToString(), output.ToString() };
            }
            finally
            {
                Console.SetOut(console);
            }
        }

        /// <summary>The package check's message box would wait for a click: the test presses OK.</summary>
        private static Result WithoutDialogs(Func<Result> run)
        {
            // A Windows Forms timer ticks only while a message loop runs on this thread. Every 200
            // ms it closes each open form created on this thread, that is, each form with
            // InvokeRequired false. The using block disposes the timer once run returns.
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (sender, args) =>
                {
                    foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => !f.InvokeRequired).ToList())
                        form.Close();
                };
                timer.Start();
                return run();
            }
        }
    }
}
