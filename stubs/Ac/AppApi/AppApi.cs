// Stand-in for the maker's Ac.AppApi library: the command interface its hosts call, and the dockable
// menu an add-in describes for them.
using System.Drawing;
using Autodesk.Revit.UI;

namespace Ac.AppApi.Controllers.Interfaces
{
    public interface ISmartRevitAppWithResult
    {
        Result Start(UIApplication uiApp);
    }

    public interface IDocableMenuCreator
    {
        Ac.AppApi.Models.Menu.DocableMenu CreateDocableAplicationMenus(UIApplication uiApp);
    }
}

namespace Ac.AppApi.Models.Menu
{
    [Serializable]
    public class DocableMenu
    {
        public List<DocableMenuGroup> MenuGroups { get; } = new List<DocableMenuGroup>();
    }

    [Serializable]
    public class DocableMenuGroupDefinition
    {
        public string Text { get; set; }
    }

    [Serializable]
    public class DocableMenuGroup
    {
        public DocableMenuGroupDefinition Definition { get; } = new DocableMenuGroupDefinition();
        public List<DockableMenuItem> MenuItems { get; } = new List<DockableMenuItem>();
    }

    [Serializable]
    public class DockableMenuItem
    {
        public DockableMenuItem(string referenceName, string label, string assemblyPath, string className, Image image)
        {
            ReferenceName = referenceName;
            Label = label;
            AssemblyPath = assemblyPath;
            ClassName = className;
            Image = image;
        }

        public string ReferenceName { get; }
        public string Label { get; }
        public string AssemblyPath { get; }
        public string ClassName { get; }
        public Image Image { get; }
    }
}
