// Stand-in for the host's RevitAPI: a view of a document, and the elements hidden in it. The
// elements a view shows are the document's model elements (not types, not views) it does not hide.
// A family file keeps its views as <Element Class="View3D" .../>; whether a view can be printed is
// modelled too.
namespace Autodesk.Revit.DB
{
    public class View : Element
    {
        private readonly HashSet<ElementId> _hidden = new HashSet<ElementId>();

        public bool CanBePrinted { get; set; } = true;

        /// <summary>Hides the elements in this view; needs a started Transaction.</summary>
        public void HideElements(ICollection<ElementId> elementIds)
        {
            RequireTransaction();
            foreach (var id in elementIds)
                _hidden.Add(id);
        }

        /// <summary>Shows the hidden elements again; needs a started Transaction.</summary>
        public void UnhideElements(ICollection<ElementId> elementIds)
        {
            RequireTransaction();
            foreach (var id in elementIds)
                _hidden.Remove(id);
        }

        internal bool Hides(ElementId id) => _hidden.Contains(id);

        private void RequireTransaction()
        {
            if (Document == null || Document.OpenTransactions == 0)
                throw new InvalidOperationException("Modifying the view needs a started transaction.");
            Document.IsModified = true;
        }
    }

    public class View3D : View
    {
    }
}
