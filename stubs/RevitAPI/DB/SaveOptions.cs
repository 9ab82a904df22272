// Stand-in for the host's RevitAPI: options of Document.Save and Document.SaveAs, and the
// document's preview settings.
namespace Autodesk.Revit.DB
{
    public class SaveOptions : IDisposable
    {
        public void Dispose() { }

        public bool Compact { get; set; }
        public ElementId PreviewViewId { get; set; } = ElementId.InvalidElementId;
    }

    public class SaveAsOptions
    {
        public bool OverwriteExistingFile { get; set; }
        public bool Compact { get; set; }
        public ElementId PreviewViewId { get; set; } = ElementId.InvalidElementId;
    }

    public class DocumentPreviewSettings
    {
        public ElementId PreviewViewId { get; set; } = ElementId.InvalidElementId;
    }
}
