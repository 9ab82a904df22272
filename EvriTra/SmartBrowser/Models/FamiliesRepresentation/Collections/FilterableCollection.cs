/*
 * Groups items into a tree of filters and answers queries against it. Filter throws away the
 * previous tree, builds a chain from the given filter factories and adds each item through that
 * chain, then normalizes the tree once all items are in. GetFiltered looks items up in the current
 * tree, and enumeration walks the tree's top-level nodes. Filters, GetFiltered and enumeration all
 * read the one tree that Filter last built, or an empty tree before the first call.
 */
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using System.Collections;
using System.Collections.Generic;
using EvriTra.Utilities;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Collections
{
    public class FilterableCollection<T> : IEnumerable<FilterTree<T>> where T : oFamily
    {
        /// <summary>
        /// Replaced on every Filter call, so results from earlier calls are not kept.
        /// </summary>
        private FilterableTree<T> _filterableTree;

        public IEnumerable<ITreeFilter<T>> Filters
        {
            get
            {
                return _filterableTree.GetFilters();
            }
        }

        public FilterableCollection()
        {
            _filterableTree = new FilterableTree<T>();
        }

        public void Filter(IEnumerable<T> items, IEnumerable<IFilterFactory<T>> filterFactories)
        {
            _filterableTree = new FilterableTree<T>();

            FilterFactoryChain<T> filterFactoryChain = new FilterFactoryChain<T>(filterFactories);

            foreach(T item in items)
            {
                // Each item is placed at the end of the tree by running it through the whole
                // factory chain.
                _filterableTree.AddItemToTheEnd(item, filterFactoryChain);
            }

            // Runs once after all items are added rather than after each one.
            _filterableTree.NormalizeTree();
        }

        /// <summary>
        /// Runs each filter set separately and appends its matches in the order of the sets; a set
        /// that returns an empty list adds nothing.
        /// </summary>
        public IList<T> GetFiltered(IList<IEnumerable<ITreeFilter<T>>> filtersCollection)
        {
            List<T> filteredItems = new List<T>();

            foreach(IEnumerable<ITreeFilter<T>> filters in filtersCollection)
            {
                IList<T> resultForSingleFilters = _filterableTree.GetFilteredItems(filters);

                if (!CollectionUtils.IsEmptyIList(resultForSingleFilters))
                {
                    filteredItems.AddRange(resultForSingleFilters);
                }
            }

            return filteredItems;
        }

        public IList<T> GetFiltered(IEnumerable<ITreeFilter<T>> filters)
        {
            return _filterableTree.GetFilteredItems(filters);
        }

        /// <summary>
        /// Yields the tree's nodes, not the items themselves.
        /// </summary>
        public IEnumerator<FilterTree<T>> GetEnumerator()
        {
            return _filterableTree.GetFilterTree().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
