// Stand-in for the host's RevitAPI: views of a document (a family file keeps them as <Element
// Class="View3D" .../>); only whether a view can be printed is modelled.
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        public bool CanBePrinted { get; set; } = true;
    }

    public class View3D : View
    {
    }
}
