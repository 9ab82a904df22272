/*
 * Returns the input unchanged, so a search with it keeps every item.
 */
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching
{
    public class EmptySearcher<T> : ISearcher<T>
    {
        public IEnumerable<T> Search(IEnumerable<T> items)
        {
            return items;
        }
    }
}
