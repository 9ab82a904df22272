// Stand-in for the host's RevitAPIUI: what a dockable pane's provider fills in when the host sets the pane up.
using System.Windows;
using Rectangle = Autodesk.Revit.DB.Rectangle;

namespace Autodesk.Revit.UI
{
    public interface IDockablePaneProvider
    {
        void SetupDockablePane(DockablePaneProviderData data);
    }

    public class DockablePaneProviderData
    {
        public FrameworkElement FrameworkElement { get; set; }
        public DockablePaneState InitialState { get; set; } = new DockablePaneState();
        public bool VisibleByDefault { get; set; } = true;
    }

    public class DockablePaneState
    {
        public DockPosition DockPosition { get; set; } = DockPosition.Tabbed;
        public Rectangle FloatingRectangle { get; private set; }

        public void SetFloatingRectangle(Rectangle rectangle) => FloatingRectangle = rectangle;
    }

    public enum DockPosition
    {
        Top,
        Left,
        Right,
        Bottom,
        Floating,
        Tabbed
    }
}
