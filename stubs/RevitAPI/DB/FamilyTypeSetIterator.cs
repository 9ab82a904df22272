// Stand-in for the host's RevitAPI: walks the types of a family (FamilyTypeSet.ForwardIterator).
namespace Autodesk.Revit.DB
{
    public class FamilyTypeSetIterator : IDisposable
    {
        private readonly List<FamilyType> _types;
        private int _index = -1;

        internal FamilyTypeSetIterator(List<FamilyType> types) { _types = types; }

        public object Current => _index >= 0 && _index < _types.Count ? _types[_index] : null;
        public bool MoveNext() => ++_index < _types.Count;
        public void Reset() => _index = -1;
        public void Dispose() { }
    }
}
