// Stand-in for the host's RevitAPI: a family (in a project, or the owner family of a family
// document) and its types (symbols).
namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        public Category FamilyCategory { get; set; }
        public ElementId FamilyCategoryId => FamilyCategory?.Id ?? ElementId.InvalidElementId;
        public bool IsEditable { get; set; } = true;
        public FamilyHostingBehavior HostingBehavior { get; set; } = FamilyHostingBehavior.None;

        /// <summary>The family's own document as its file form (a nested family's content), if the file gave one.</summary>
        internal System.Xml.Linq.XElement Content { get; set; }
    }

    public class FamilySymbol : ElementType
    {
        public Family Family { get; set; }
    }
}
