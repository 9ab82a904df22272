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

        /// <summary>The element's type; invalid for an element without one.</summary>
        internal ElementId TypeId { get; set; } = ElementId.InvalidElementId;

        /// <summary>Built-in parameters, by the parameter they are.</summary>
        internal readonly Dictionary<BuiltInParameter, Parameter> BuiltInParameters = new Dictionary<BuiltInParameter, Parameter>();

        public ElementId GetTypeId() => TypeId;

        /// <summary>The materials the element's parameters refer to.</summary>
        public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials) =>
            BuiltInParameters.Values.Where(p => p.StorageType == StorageType.ElementId && Document?.GetElement(p.AsElementId()) is Material)
                .Select(p => p.AsElementId()).Distinct().ToList();

        public Parameter get_Parameter(BuiltInParameter builtInParameter) =>
            BuiltInParameters.TryGetValue(builtInParameter, out var parameter) ? parameter : null;

        public bool IsHidden(View view) => view.Hides(Id);

        /// <summary>The element's parameters.</summary>
        public List<Parameter> Parameters { get; } = new List<Parameter>();

        public ParameterSet ParametersSet() => new ParameterSet(Parameters.Concat(BuiltInParameters.Values).ToList());
    }

    public class ElementType : Element
    {
        public string FamilyName { get; set; } = "";
    }
}
