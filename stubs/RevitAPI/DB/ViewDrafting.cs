// Stand-in for the host's RevitAPI: a drafting view.
namespace Autodesk.Revit.DB
{
    public class ViewDrafting : View
    {
    }
}
