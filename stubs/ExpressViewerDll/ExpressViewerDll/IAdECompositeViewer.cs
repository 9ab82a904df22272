// Stand-in for the DWF viewer's ExpressViewerDll interop: the viewer's scripting interface.
namespace ExpressViewerDll
{
    public interface IAdECompositeViewer
    {
        bool ToolbarVisible { get; set; }
        object Section { get; set; }
        object Sections { get; }
        string SourcePath { get; set; }
        object DocumentType { get; }
        void WaitForSectionLoaded();
        void WaitForDocumentLoaded();
        void ExecuteCommand(string command);
        void NavigateToUrl(string url);
    }
}
