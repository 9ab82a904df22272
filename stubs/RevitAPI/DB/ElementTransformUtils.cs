// Stand-in for the host's RevitAPI: copying elements from one document into another (element
// class, name, category and family name are copied), and the transform and options it takes.
namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument, Transform transform, CopyPasteOptions options)
        {
            destinationDocument.CheckModifiable();
            var copied = new List<ElementId>();
            foreach (var source in elementsToCopy.Select(sourceDocument.GetElement).Where(e => e != null))
            {
                var copy = (Element)Activator.CreateInstance(source.GetType(), true);
                copy.Name = source.Name;
                copy.Category = source.Category;
                if (copy is ElementType type) type.FamilyName = ((ElementType)source).FamilyName;
                copied.Add(destinationDocument.AddElement(copy).Id);
            }
            return copied;
        }
    }

    public class Transform
    {
        public static Transform Identity { get; } = new Transform();
    }

    public class CopyPasteOptions
    {
    }
}
