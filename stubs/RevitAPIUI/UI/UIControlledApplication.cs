// Stand-in for the host's RevitAPIUI: the session as an add-in sees it at start-up. It records the
// ribbon tabs and panels it is asked to create, so the host example and the tests can read them back.
namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
        /// <summary>The host's own tab, where panels made without a tab name go.</summary>
        public const string AddInsTabName = "Add-Ins";

        private readonly List<string> _tabs = new List<string> { AddInsTabName };
        private readonly List<RibbonPanel> _panels = new List<RibbonPanel>();

        /// <summary>Stand-in only: the tabs in the order they were created.</summary>
        public IReadOnlyList<string> Tabs => _tabs;

        public void CreateRibbonTab(string tabName)
        {
            if (string.IsNullOrWhiteSpace(tabName))
                throw new ArgumentNullException(nameof(tabName));
            if (_tabs.Contains(tabName))
                throw new ArgumentException("A tab with this name already exists.", nameof(tabName));
            _tabs.Add(tabName);
        }

        public RibbonPanel CreateRibbonPanel(string panelName) => CreateRibbonPanel(AddInsTabName, panelName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!_tabs.Contains(tabName))
                throw new ArgumentException("The tab does not exist.", nameof(tabName));
            if (_panels.Any(panel => panel.TabName == tabName && panel.Name == panelName))
                throw new ArgumentException("A panel with this name already exists on the tab.", nameof(panelName));
            var created = new RibbonPanel(tabName, panelName);
            _panels.Add(created);
            return created;
        }

        private readonly List<DockablePane> _dockablePanes = new List<DockablePane>();

        /// <summary>Stand-in only: the dockable panes registered at start-up, in order.</summary>
        public IReadOnlyList<DockablePane> DockablePanes => _dockablePanes;

        public event EventHandler<Events.DockableFrameVisibilityChangedEventArgs> DockableFrameVisibilityChanged;
        public event EventHandler<Events.DockableFrameFocusChangedEventArgs> DockableFrameFocusChanged;

        /// <summary>Registers the pane and asks its provider for the pane's set-up, as the host does.</summary>
        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider)
        {
            _dockablePanes.Add(DockablePane.Register(id, title, provider, this));
        }

        public DockablePane GetDockablePane(DockablePaneId id) => DockablePane.Get(id);

        internal void RaiseDockableFrameVisibilityChanged(Events.DockableFrameVisibilityChangedEventArgs args) => DockableFrameVisibilityChanged?.Invoke(this, args);

        /// <summary>Stand-in only: the user moves the focus to a dockable pane.</summary>
        public void RaiseDockableFrameFocusChanged(DockablePaneId id, bool focusGained) => DockableFrameFocusChanged?.Invoke(this, new Events.DockableFrameFocusChangedEventArgs(id, focusGained));

        public List<RibbonPanel> GetRibbonPanels() => GetRibbonPanels(AddInsTabName);

        public List<RibbonPanel> GetRibbonPanels(string tabName) => _panels.Where(panel => panel.TabName == tabName).ToList();
    }
}
