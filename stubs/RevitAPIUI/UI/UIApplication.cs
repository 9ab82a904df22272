// Stand-in for the host's RevitAPIUI: the running session as a command sees it, with the document that
// is open and active, and the dialog event the add-ins subscribe to.
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        public UIApplication(Autodesk.Revit.ApplicationServices.Application application)
        {
            Application = application;
        }

        public Autodesk.Revit.ApplicationServices.Application Application { get; }
        /// <summary>The active document; the setter is the stand-in's (a document made in memory).</summary>
        public UIDocument ActiveUIDocument { get; set; }

        public event EventHandler<DialogBoxShowingEventArgs> DialogBoxShowing;

        /// <summary>The external applications the host started.</summary>
        public IList<IExternalApplication> LoadedApplications { get; } = new List<IExternalApplication>();

        public DockablePane GetDockablePane(DockablePaneId id) => DockablePane.Get(id);

        public UIDocument OpenAndActivateDocument(string fileName)
        {
            ActiveUIDocument = new UIDocument(Application.OpenDocumentFile(fileName));
            return ActiveUIDocument;
        }

        /// <summary>Stand-in only: the host shows a dialog; subscribers may answer it.</summary>
        public void RaiseDialogBoxShowing(DialogBoxShowingEventArgs args) => DialogBoxShowing?.Invoke(this, args);
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }

        /// <summary>Stand-in only: the element types the add-in asked the user to place, in order.</summary>
        public List<ElementType> PlacementRequests { get; } = new List<ElementType>();

        public void PostRequestForElementTypePlacement(ElementType elementType) => PlacementRequests.Add(elementType);

        public Autodesk.Revit.DB.View ActiveView => Document.ActiveView;
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class DialogBoxShowingEventArgs : EventArgs
    {
        public DialogBoxShowingEventArgs(string dialogId)
        {
            DialogId = dialogId;
        }

        public string DialogId { get; }

        /// <summary>The answer a subscriber gave; 0 while no one answered.</summary>
        public int OverriddenResult { get; private set; }

        public bool OverrideResult(int resultCode)
        {
            OverriddenResult = resultCode;
            return true;
        }
    }
}
