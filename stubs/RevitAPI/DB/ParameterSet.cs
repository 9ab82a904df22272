// Stand-in for the host's RevitAPI: a set of an element's parameters.
namespace Autodesk.Revit.DB
{
    public class ParameterSet : List<Parameter>
    {
        public ParameterSet(IEnumerable<Parameter> parameters) : base(parameters) { }

        public int Size => Count;
        public bool IsEmpty => Count == 0;
    }
}
