// Stand-in for the host's RevitAPIUI: a document as open in the host's window.
namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        public UIDocument(Autodesk.Revit.DB.Document document)
        {
            Document = document;
        }

        public Autodesk.Revit.DB.Document Document { get; }
    }
}
