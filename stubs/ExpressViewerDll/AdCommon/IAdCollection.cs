// Stand-in for the DWF viewer's AdCommon interop: the collection of a document's sections.
using System.Collections;

namespace AdCommon
{
    public interface IAdCollection : IEnumerable
    {
        int Count { get; }
    }

    internal class AdCollection : List<object>, IAdCollection
    {
    }
}
