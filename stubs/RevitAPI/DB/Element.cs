// Stand-in for the host's RevitAPI (Autodesk.Revit.DB.Element): an element held by an in-memory Document.
namespace Autodesk.Revit.DB
{
    public class Element
    {
        public Document Document { get; internal set; }
        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
        public string UniqueId { get; set; } = Guid.NewGuid().ToString();
        public virtual string Name { get; set; } = "";
        public Category Category { get; set; }
        public bool IsValidObject => Document != null;
        /// <summary>The element's parameters.</summary>
        public List<Parameter> Parameters { get; } = new List<Parameter>();

        public ParameterSet ParametersSet() => new ParameterSet(Parameters);
    }

    public class ElementType : Element
    {
        public string FamilyName { get; set; } = "";
    }
}
