// Stand-in for the host's RevitAPIUI: the running host session — its application (documents) and
// the active document — and the dialog-showing event that add-ins subscribe to.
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

        public UIDocument ActiveUIDocument { get; set; }

        public event EventHandler<DialogBoxShowingEventArgs> DialogBoxShowing;

        public UIDocument OpenAndActivateDocument(string fileName)
        {
            ActiveUIDocument = new UIDocument(Application.OpenDocumentFile(fileName));
            return ActiveUIDocument;
        }
    }
}
