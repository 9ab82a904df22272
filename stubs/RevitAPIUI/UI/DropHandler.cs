// Stand-in for the host's RevitAPIUI: what the host calls when files dragged from an add-in's window are dropped on a view.
namespace Autodesk.Revit.UI
{
    public interface IDropHandler
    {
        void Execute(UIDocument document, object data);
    }
}
