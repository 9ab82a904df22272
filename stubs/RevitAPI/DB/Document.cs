// Stand-in for the host's RevitAPI: a project or family document held in memory.
namespace Autodesk.Revit.DB
{
    public class Document
    {
        private readonly Dictionary<ElementId, Element> _elements = new Dictionary<ElementId, Element>();
        private long _nextId = 1;

        public string Title { get; set; } = "";
        public string PathName { get; set; } = "";
        public bool IsFamilyDocument { get; set; }

        /// <summary>Stand-in only: puts an element into the document and numbers it.</summary>
        public T AddElement<T>(T element) where T : Element
        {
            element.Id = new ElementId(_nextId++);
            element.Document = this;
            _elements[element.Id] = element;
            return element;
        }

        public Element GetElement(ElementId id) =>
            id != null && _elements.TryGetValue(id, out var element) ? element : null;

        internal IEnumerable<Element> Elements => _elements.Values;
    }
}
