// Stand-in for the host's RevitAPI (Autodesk.Revit.DB.Events): the arguments of the events a
// document raises around saving.
namespace Autodesk.Revit.DB.Events
{
    public class DocumentSavedAsEventArgs : EventArgs
    {
        public DocumentSavedAsEventArgs(Document document, string originalPath)
        {
            Document = document;
            OriginalPath = originalPath;
        }

        public Document Document { get; }
        public string OriginalPath { get; }
    }

    public class DocumentSavingEventArgs : EventArgs
    {
        public DocumentSavingEventArgs(Document document) { Document = document; }

        public Document Document { get; }
    }
}
