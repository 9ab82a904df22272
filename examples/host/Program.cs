// The host's part of a run: reads an .addin manifest, loads the add-in, starts it on the stand-in
// application, prints the dockable panes and the ribbon it built, and idles once. Given a command class (and a document), it opens the
// document and runs the command's Execute as the host does when the button is pressed.
//   host <manifest.addin> [<command class> [<document path>]]
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EvriTra.Examples.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("usage: host <manifest.addin> [<command class> [<document path>]]");
                return 2;
            }

            string manifest = Path.GetFullPath(args[0]);
            var application = new UIControlledApplication();
            var started = new List<IExternalApplication>();
            var assemblies = new List<Assembly>();

            // As the host does: an add-in's own libraries are found in the add-in's folder.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, resolveArgs) =>
            {
                string file = new AssemblyName(resolveArgs.Name).Name + ".dll";
                return assemblies.Select(a => Path.Combine(Path.GetDirectoryName(a.Location), file))
                    .Where(File.Exists).Select(Assembly.LoadFrom).FirstOrDefault();
            };

            foreach (var addIn in XDocument.Load(manifest).Root.Elements("AddIn").Where(a => (string)a.Attribute("Type") == "Application"))
            {
                string assemblyPath = Path.Combine(Path.GetDirectoryName(manifest), addIn.Element("Assembly").Value.Trim());
                string className = addIn.Element("FullClassName").Value.Trim();
                var assembly = Assembly.LoadFrom(assemblyPath);
                assemblies.Add(assembly);
                var addInApplication = (IExternalApplication)Activator.CreateInstance(assembly.GetType(className, true));
                Result result = addInApplication.OnStartup(application);
                Console.WriteLine($"OnStartup {className}: {result}");
                if (result == Result.Succeeded)
                    started.Add(addInApplication);
            }

            PrintRibbon(application);

            // The host idles once it has started: an add-in waiting for the host's session gets it now.
            var uiApp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            application.RaiseIdling(uiApp);

            int exitCode = 0;
            if (args.Length > 1)
                exitCode = RunCommand(assemblies, started, uiApp, ClassOfButton(application, args[1]), args.Length > 2 ? args[2] : null) == Result.Succeeded ? 0 : 1;

            foreach (var addInApplication in started)
                Console.WriteLine($"OnShutdown {addInApplication.GetType().FullName}: {addInApplication.OnShutdown(application)}");
            return exitCode;
        }

        private static void PrintRibbon(UIControlledApplication application)
        {
            foreach (var pane in application.DockablePanes)
                Console.WriteLine($"Dockable pane \"{pane.GetTitle()}\" {pane.Id.Guid:B}" + (pane.IsShown() ? " (shown)" : " (hidden)"));
            foreach (string tab in application.Tabs)
            {
                var panels = application.GetRibbonPanels(tab);
                if (panels.Count == 0)
                    continue;
                Console.WriteLine($"Tab \"{tab}\"");
                foreach (var panel in panels)
                {
                    Console.WriteLine($"  Panel \"{panel.Name}\"");
                    foreach (var item in panel.GetItems())
                    {
                        if (item is PulldownButton pulldown)
                        {
                            Console.WriteLine($"    Drop-down \"{pulldown.ItemText}\"");
                            foreach (var button in pulldown.GetItems())
                                Console.WriteLine($"      Button \"{button.ItemText}\" -> {button.ClassName}");
                        }
                        else if (item is PushButton button)
                        {
                            Console.WriteLine($"    Button \"{button.ItemText}\" -> {button.ClassName}");
                        }
                    }
                }
            }
        }

        /// <summary>The command class of the ribbon button whose class has this full or short name; else the name itself.</summary>
        private static string ClassOfButton(UIControlledApplication application, string name)
        {
            var buttons = application.Tabs.SelectMany(application.GetRibbonPanels).SelectMany(panel => panel.GetItems())
                .SelectMany(item => item is PulldownButton pulldown ? pulldown.GetItems() : new List<PushButton> { item as PushButton })
                .Where(button => button != null);
            return buttons.Select(button => button.ClassName).FirstOrDefault(c => c == name || c.EndsWith("." + name)) ?? name;
        }

        private static Result RunCommand(List<Assembly> assemblies, List<IExternalApplication> started, UIApplication uiApp, string commandClass, string documentPath)
        {
            var type = assemblies.Select(a => a.GetType(commandClass)).FirstOrDefault(t => t != null);
            if (type == null)
            {
                Console.WriteLine($"No command class {commandClass} in the add-in.");
                return Result.Failed;
            }

            foreach (var addInApplication in started)
                uiApp.LoadedApplications.Add(addInApplication);
            if (documentPath != null)
            {
                uiApp.OpenAndActivateDocument(documentPath);
                Console.WriteLine($"Opened {uiApp.ActiveUIDocument.Document.PathName}");
            }

            var command = (IExternalCommand)Activator.CreateInstance(type);
            string message = "";
            Result result = command.Execute(new ExternalCommandData(uiApp), ref message, new ElementSet());
            Console.WriteLine($"Execute {type.FullName}: {result}" + (string.IsNullOrEmpty(message) ? "" : " - " + message));
            // The host is idle again: the external events the command raised run now.
            ExternalEvent.ExecutePending(uiApp);
            return result;
        }
    }
}
