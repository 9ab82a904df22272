/*
 * Takes a sequence of items and returns the search result.
 */
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching
{
    public interface ISearcher<T>
    {
        IEnumerable<T> Search(IEnumerable<T> items);
    }
}
