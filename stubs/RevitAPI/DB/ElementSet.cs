// Stand-in for the host's RevitAPI: the element and category sets handed to external commands.
namespace Autodesk.Revit.DB
{
    public class ElementSet : List<Element>
    {
    }

    public class CategorySet : List<Category>
    {
    }
}
