// Stand-in for the host's RevitAPIUI: dockable panes. An add-in registers a pane at start-up with the
// provider of its content; the pane is then found by its id, shown and hidden. The session's panes are
// kept in one registry (the host runs one session a process); a pane registered again under the same id
// replaces the earlier one (a new session's start-up).
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public class DockablePaneId
    {
        public DockablePaneId(Guid value)
        {
            Guid = value;
        }

        public Guid Guid { get; }

        public override bool Equals(object obj) => obj is DockablePaneId other && other.Guid == Guid;
        public override int GetHashCode() => Guid.GetHashCode();

        public static bool operator ==(DockablePaneId left, DockablePaneId right) => left is null ? right is null : left.Equals(right);
        public static bool operator !=(DockablePaneId left, DockablePaneId right) => !(left == right);
    }

    public enum DockPosition { Top, Left, Right, Bottom, Floating, Tabbed }

    public class DockablePaneState
    {
        public DockPosition DockPosition { get; set; } = DockPosition.Tabbed;
        public Autodesk.Revit.DB.Rectangle FloatingRectangle { get; private set; }
        public void SetFloatingRectangle(Autodesk.Revit.DB.Rectangle rectangle) => FloatingRectangle = rectangle;
    }

    public class DockablePaneProviderData
    {
        // Held as an object, so the class loads where WPF is absent.
        private object _frameworkElement;
        public System.Windows.FrameworkElement FrameworkElement { get => (System.Windows.FrameworkElement)_frameworkElement; set => _frameworkElement = value; }
        public DockablePaneState InitialState { get; set; } = new DockablePaneState();
        public bool VisibleByDefault { get; set; } = true;
    }

    public interface IDockablePaneProvider
    {
        void SetupDockablePane(DockablePaneProviderData data);
    }

    public class DockablePane
    {
        private static readonly Dictionary<Guid, DockablePane> Registered = new Dictionary<Guid, DockablePane>();
        private readonly UIControlledApplication _application;
        private bool _shown;

        private DockablePane(DockablePaneId id, string title, IDockablePaneProvider provider, UIControlledApplication application)
        {
            Id = id;
            _title = title;
            Provider = provider;
            _application = application;
        }

        private readonly string _title;

        public DockablePaneId Id { get; }

        /// <summary>Stand-in only: the provider the pane was registered with.</summary>
        public IDockablePaneProvider Provider { get; }

        public static bool PaneExists(DockablePaneId id)
        {
            lock (Registered) return id != null && Registered.ContainsKey(id.Guid);
        }

        public string GetTitle() => _title;

        public bool IsShown() => _shown;

        public void Show() => SetShown(true);

        public void Hide() => SetShown(false);

        private void SetShown(bool shown)
        {
            if (_shown == shown)
                return;
            _shown = shown;
            _application.RaiseDockableFrameVisibilityChanged(new DockableFrameVisibilityChangedEventArgs(Id, shown));
        }

        /// <summary>
        /// Registering an id a second time silently replaces the earlier pane in this stub, whereas
        /// Revit throws when a pane with that id is already registered.
        /// </summary>
        internal static DockablePane Register(DockablePaneId id, string title, IDockablePaneProvider provider, UIControlledApplication application)
        {
            if (id == null)
                throw new ArgumentNullException(nameof(id));
            var data = new DockablePaneProviderData();
            provider?.SetupDockablePane(data);
            var pane = new DockablePane(id, title, provider, application) { _shown = data.VisibleByDefault };
            lock (Registered) Registered[id.Guid] = pane;
            return pane;
        }

        internal static DockablePane Get(DockablePaneId id)
        {
            lock (Registered)
            {
                if (id == null || !Registered.TryGetValue(id.Guid, out var pane))
                    throw new ArgumentException("No dockable pane is registered with this id.", nameof(id));
                return pane;
            }
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class DockableFrameVisibilityChangedEventArgs : EventArgs
    {
        public DockableFrameVisibilityChangedEventArgs(DockablePaneId paneId, bool shown)
        {
            PaneId = paneId;
            DockableFrameShown = shown;
        }

        public DockablePaneId PaneId { get; }
        public bool DockableFrameShown { get; }
    }

    public class DockableFrameFocusChangedEventArgs : EventArgs
    {
        public DockableFrameFocusChangedEventArgs(DockablePaneId paneId, bool focusGained)
        {
            PaneId = paneId;
            FocusGained = focusGained;
        }

        public DockablePaneId PaneId { get; }
        public bool FocusGained { get; }
    }
}
