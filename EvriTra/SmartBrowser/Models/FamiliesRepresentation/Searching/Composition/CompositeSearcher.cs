/*
 * Runs several searchers over the same input and merges their results into one sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Composition
{
    public class CompositeSearcher<T> : ISearcher<T> where T : IEqualityComparer<T>
    {
        private IEnumerable<ISearcher<T>> _searchers;

        public CompositeSearcher(IEnumerable<ISearcher<T>> seachers)
        {
            if(seachers == null)
            {
                throw new ArgumentNullException("searchers");
            }
            _searchers = seachers;
        }

        public IEnumerable<T> Search(IEnumerable<T> items)
        {
            // Starts empty, so an empty searcher list gives an empty result. Union drops repeats
            // under the default equality for T, so an item that two searchers both return appears
            // once. A searcher returning null is skipped.
            IEnumerable<T> result = Enumerable.Empty<T>();

            foreach(ISearcher<T> searcher in _searchers)
            {
                IEnumerable<T> searcherResult = searcher.Search(items);

                if(searcherResult != null)
                {
                    result = result.Union(searcherResult);
                }
            }

            return result;
        }
    }
}
