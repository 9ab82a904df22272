// Stand-in for the host's RevitAPI: filters the elements of an in-memory Document.
using System.Collections;

namespace Autodesk.Revit.DB
{
    public class FilteredElementCollector : IEnumerable<Element>, IDisposable
    {
        private IEnumerable<Element> _elements;

        public FilteredElementCollector(Document document) { _elements = document.Elements; }

        /// <summary>The model elements the view shows: not types, not views, not hidden in it.</summary>
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            var view = (View)document.GetElement(viewId);
            _elements = document.Elements.Where(e => !(e is ElementType) && !(e is View) && !(e is Family) && !view.Hides(e.Id)).ToList();
        }

        public FilteredElementCollector OfClass(Type type) => Where(type.IsInstanceOfType);
        public FilteredElementCollector OfCategory(BuiltInCategory category) =>
            Where(e => e.Category != null && e.Category.BuiltInCategory == category);
        public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);
        public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));

        /// <summary>
        /// Revit throws when elements are read before any filter is applied; this stub returns
        /// every element.
        /// </summary>
        public IList<Element> ToElements() => _elements.ToList();
        public ICollection<ElementId> ToElementIds() => _elements.Select(e => e.Id).ToList();
        public Element FirstElement() => _elements.FirstOrDefault();
        public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesElement);
        public void Dispose() { }
        public FilteredElementIterator GetElementIterator() => new FilteredElementIterator(_elements.ToList());

        public IEnumerator<Element> GetEnumerator() => _elements.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private FilteredElementCollector Where(Func<Element, bool> keep)
        {
            _elements = _elements.Where(keep).ToList();
            return this;
        }
    }

    public class FilteredElementIterator
    {
        private readonly List<Element> _elements;
        private int _index = -1;
        internal FilteredElementIterator(List<Element> elements) { _elements = elements; }
        public void Reset() => _index = -1;
        public bool MoveNext() => ++_index < _elements.Count;
        public Element Current => _elements[_index];
    }
}
