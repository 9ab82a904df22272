using System.ComponentModel;
using System.Windows;
using Autodesk.Revit.UI;

namespace EvriTra.BimTreeCore.UI.QuickHide.Windows
{
    /// <summary>
    /// The one quick-hide window: the active view's elements in a tree by category and family; Hide
    /// hides the checked ones in the view (through an external event, where the host allows changes).
    /// </summary>
    public partial class QuickHideTreeWindow : IExternalEventHandler
    {
        private static QuickHideTreeWindow _instance;
        private readonly ExternalEvent _hideEvent;
        private QuickHideTree _tree;

        private QuickHideTreeWindow()
        {
            InitializeComponent();
            _hideEvent = ExternalEvent.Create(this);
            Closing += WindowClosing;
        }

        public static QuickHideTreeWindow GetInstance()
        {
            return _instance ??= new QuickHideTreeWindow();
        }

        /// <summary>Hides the window when it is shown; otherwise fills the tree from the active view and shows it.</summary>
        public void ShowHide(UIApplication uiApp)
        {
            if (IsVisible)
            {
                Hide();
                return;
            }
            UIDocument uiDocument = uiApp.ActiveUIDocument;
            _tree = new QuickHideTree(uiDocument.Document, uiDocument.ActiveView);
            ElementsTree.ItemsSource = _tree.Categories;
            Show();
        }

        private void HideClick(object sender, RoutedEventArgs e)
        {
            _hideEvent.Raise();
        }

        public void Execute(UIApplication app)
        {
            _tree.HideChecked();
            UIDocument uiDocument = app.ActiveUIDocument;
            _tree = new QuickHideTree(uiDocument.Document, uiDocument.ActiveView);
            ElementsTree.ItemsSource = _tree.Categories;
        }

        public string GetName()
        {
            return "Quick Hide";
        }

        // Closing only hides the window, so the one instance can be shown again.
        private void WindowClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
