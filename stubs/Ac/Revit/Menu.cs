// Stand-in for the maker's Ac.Revit.Menu library: a ribbon panel described as data (commands,
// drop-downs, separators) and MenuCreator, which builds it on the host's ribbon.
using System.Drawing;
using Autodesk.Revit.UI;

namespace Ac.Revit.Menu
{
    public abstract class MenuItem
    {
    }

    public class Separator : MenuItem
    {
    }

    public class Command : MenuItem
    {
        public Command(string referenceName, string label, string assemblyPath, string className, Image image)
        {
            ReferenceName = referenceName;
            Label = label;
            AssemblyPath = assemblyPath;
            ClassName = className;
            Image = image;
        }

        public Command(string referenceName, string label, string assemblyPath, string className) : this(referenceName, label, assemblyPath, className, null)
        {
        }

        public string ReferenceName { get; }
        public string Label { get; }
        public string AssemblyPath { get; }
        public string ClassName { get; }
        public Image Image { get; set; }
        public string Name => ReferenceName;
        public string Text => Label;
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }

        /// <summary>The button made from this command once the menu is created.</summary>
        public PushButton CreatedButton { get; internal set; }

        internal PushButtonData ToButtonData() => new PushButtonData(ReferenceName, Label, AssemblyPath, ClassName) { ToolTip = ToolTip, LongDescription = LongDescription };
    }

    public class DropDownButton : MenuItem
    {
        public DropDownButton(string id, string name)
        {
            Id = id;
            Name = name;
            CreatedButton = new PulldownButton(id, name);
        }

        public string Id { get; }
        public string Name { get; }
        public List<MenuItem> Items { get; } = new List<MenuItem>();
        public Image Image { get; set; }
        public Image LargeImage { get; set; }

        /// <summary>The host's drop-down; its buttons are there once the menu is created.</summary>
        public PulldownButton CreatedButton { get; }
    }

    public class Panel
    {
        public Panel(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }
        public List<MenuItem> Items { get; } = new List<MenuItem>();

        /// <summary>The host's panel, once the menu is created.</summary>
        public RibbonPanel CreatedPanel { get; internal set; }
    }

    public static class MenuCreator
    {
        /// <summary>Builds the panel on the host's Add-Ins tab.</summary>
        public static void Create(UIControlledApplication application, Panel panel) => Create(application, panel, null);

        /// <summary>Builds the panel on the component's own tab when it names one, else on the package's tab.</summary>
        public static void Create(UIControlledApplication application, Panel panel, string packageTabName, string componentTabName) =>
            Create(application, panel, string.IsNullOrWhiteSpace(componentTabName) ? packageTabName : componentTabName);

        /// <summary>Builds the panel on the named tab, creating the tab when it is not there yet.</summary>
        public static void Create(UIControlledApplication application, Panel panel, string tabName)
        {
            if (string.IsNullOrWhiteSpace(tabName))
            {
                panel.CreatedPanel = application.CreateRibbonPanel(panel.Name);
            }
            else
            {
                try
                {
                    application.CreateRibbonTab(tabName);
                }
                catch (ArgumentException)
                {
                    // The tab is there already: another panel of the package made it.
                }
                panel.CreatedPanel = application.CreateRibbonPanel(tabName, panel.Name);
            }

            foreach (var item in panel.Items)
            {
                switch (item)
                {
                    case Separator _:
                        panel.CreatedPanel.AddSeparator();
                        break;
                    case Command command:
                        command.CreatedButton = (PushButton)panel.CreatedPanel.AddItem(command.ToButtonData());
                        break;
                    case DropDownButton dropDown:
                        foreach (var child in dropDown.Items)
                        {
                            if (child is Command childCommand)
                                childCommand.CreatedButton = dropDown.CreatedButton.AddPushButton(childCommand.ToButtonData());
                            else if (child is Separator)
                                dropDown.CreatedButton.AddSeparator();
                        }
                        panel.CreatedPanel.AddItem(dropDown.CreatedButton);
                        break;
                }
            }
        }
    }
}
