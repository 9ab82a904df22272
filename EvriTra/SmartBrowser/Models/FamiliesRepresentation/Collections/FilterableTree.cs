using EvriTra.CollectionExtensions;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching.Composition;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities.Comparers;
using System.Collections.Generic;
using System.Linq;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.Collections
{
    /// <summary>
    /// Each node holds its own items plus child trees keyed by filter; _filter is the key this node
    /// sits under and stays null for a root.
    /// </summary>
    public class FilterableTree<T> where T : oFamily
    {
        private IDictionary<ITreeFilter<T>, FilterableTree<T>> _innerTrees;
        private ITreeFilter<T> _filter;
        private IEqualityComparer<ITreeFilter<T>> _filterEqualityComparer;
        private List<T> _items;
        public int InnerTreeCount { get => _innerTrees.Count; }
        public FilterableTree() : this(new TreeFilterEqualityComparer<T>()) { }
        public FilterableTree(IEqualityComparer<ITreeFilter<T>> filterEqualityComparer)
        {
            _filterEqualityComparer = filterEqualityComparer;
            _innerTrees = new Dictionary<ITreeFilter<T>, FilterableTree<T>>(filterEqualityComparer);
            _items = new List<T>();
        }
        public bool ContainsFilter(ITreeFilter<T> filter) => _innerTrees.ContainsKey(filter);
        public void AddItem(T item) => _items.Add(item);
        public void AddItems(IEnumerable<T> items) => _items.AddRange(items);
        public void AddFilter(ITreeFilter<T> filter, FilterableTree<T> tree)
        {
            // The passed tree gets its filter even when the key already exists; in that case it is
            // not stored and the first tree for that filter is kept.
            tree._filter= filter;
            if (!_innerTrees.ContainsKey(filter))
                _innerTrees.Add(filter, tree);
        }
        public void AddFilters(IEnumerable<KeyValuePair<ITreeFilter<T>, FilterableTree<T>>> kvpOfFiltersAndTrees) =>
            kvpOfFiltersAndTrees.ForEachExt(kvp => AddFilter(kvp.Key, kvp.Value));

        /// <summary>
        /// Adds an item to the required tree by chaining the necessary filters. If there is no typeSearcher provided,
        /// then the model is going to be added directly, otherwise a complete clone of it is going to be added.
        /// </summary>
        /// <param name="typeSearcher">
        /// A searcher that is assigned to the added model; the searchers of the filters along the chain are
        /// combined with it on the way down
        /// </param>
        public void AddItemToTheEnd(T model, FilterFactoryChain<T> filterFactoriesChain, ISearcher<oType> typeSearcher = null)
        {
            // End of the chain: the item is stored at this depth instead of going further down.
            if (filterFactoriesChain.Current == null)
            {
                T valueToAdd = model;
                // Construct can return several filters, so one model may reach several leaves; a
                // clone gives each leaf its own TypeSearcher instead of the last assignment
                // overwriting the others.
                if (typeSearcher != null)
                    valueToAdd = (T)model.CloneByObject();

                valueToAdd.TypeSearcher= typeSearcher;
                AddItem(valueToAdd);
                return;
            }
            var currentFilters = filterFactoriesChain.Current.Construct(model);
            foreach (var currentFilter in currentFilters)
            {
                if (!ContainsFilter(currentFilter))
                    AddFilter(currentFilter, new FilterableTree<T>());

                // Searchers build up along the path: the parent's searcher and this filter's
                // searcher are wrapped together, so at depth 3 the composites nest three deep. It
                // stays null when neither exists.
                ISearcher<oType> itemsAdditionSearcher = null;
                var searchersToBeCombined = new List<ISearcher<oType>>();
                if (typeSearcher != null)
                    searchersToBeCombined.Add(typeSearcher);
                if (currentFilter.TypeSearcher != null)
                    searchersToBeCombined.Add(currentFilter.TypeSearcher);

                if (searchersToBeCombined.Count > 0)
                    itemsAdditionSearcher = new CompositeSearcher<oType>(searchersToBeCombined);

                GetInnerTree(currentFilter).AddItemToTheEnd(model, filterFactoriesChain.Next, itemsAdditionSearcher);
            }
        }

        private ISearcher<oType> CombineSearchers(ISearcher<oType> s1, ISearcher<oType> s2) =>
            new CompositeSearcher<oType>(new List<ISearcher<oType>> { s1, s2 });

        /// <summary>
        /// Joins 2 trees that have the same root it they do not have the whole subtree, otherwise it searches for the right 
        /// child of the current root to join that child with it's respective counterpart and so on recursivelly for all the
        /// other children
        /// </summary>
        /// <returns>True if the trees were joined without any problems, otherwise false</returns>
        public bool Join(FilterableTree<T> otherTree)
        {
            // An unknown filter takes the other tree as it is, by reference, with all its children
            // and items.
            if (!ContainsFilter(otherTree._filter))
            {
                AddFilter(otherTree._filter, otherTree);
                return true;
            }
            var innerTree = GetInnerTree(otherTree._filter);
            // The other node is a leaf, so its items are appended to the existing node; duplicates
            // are not removed.
            if (otherTree.InnerTreeCount == 0)
            {
                innerTree.AddItems(otherTree.GetItems());
                return false;
            }
            bool mergedCorrectly = false;
            foreach (var otherInnerTree in otherTree.GetInnerTrees())
            {
                // The non-short-circuit | makes every child join run even after one has returned
                // true.
                mergedCorrectly = innerTree.Join(otherInnerTree) | mergedCorrectly;
            }

            return mergedCorrectly;
        }
        public void RemoveFilter(ITreeFilter<T> filter) =>_innerTrees.Remove(filter);
        public IEnumerable<ITreeFilter<T>> Filters => _innerTrees.Keys;
        public FilterableTree<T> GetInnerTree(ITreeFilter<T> filter) => _innerTrees[filter];
        public IEnumerable<FilterableTree<T>> GetInnerTrees() => _innerTrees.Values;
        public IEnumerable<FilterTree<T>> GetFilterTree() => GetFilterTree(null);

        public IEnumerable<ITreeFilter<T>> GetFilters() => _innerTrees.Keys;
        public IEnumerable<T> GetItems() => _items;
        public IList<T> GetAllItems()
        {
            // Order is this node's items first, then each child's items depth-first in dictionary
            // order.
            var allItems = new List<T>(_items);
            foreach (var tree in _innerTrees.Values)
                allItems.AddRange(tree.GetAllItems());

            return allItems;
        }
        /// <summary>
        /// Assuming that there is already an ordered chain of filters, the given filters are applied in sequence if 
        /// they exist otherwise the last filter that was found is used to display the items and do not check if all the
        /// filters are in the branch
        /// </summary>
        public IList<T> GetFilteredItems(IEnumerable<ITreeFilter<T>> filters)
        {
            // Example: filters [A, B, X] where X is missing under B returns every item below A/B,
            // nested ones included. An empty sequence returns everything under this node.
            var curFilter = filters.FirstOrDefault();
            if (curFilter == null || !ContainsFilter(curFilter))
                return GetAllItems();

            var innerFilters = filters.Skip(1);
            return GetInnerTree(curFilter).GetFilteredItems(innerFilters);
        }

        public bool NormalizeTree(FilterableTree<T> parent = null)
        {
            bool hadToJoin = false;
            try
            {
                // Siblings are reordered by TextValue with an alphanumeric comparer, so "Door 2"
                // sorts before "Door 10".
                _innerTrees = _innerTrees.OrderBy(x => x.Key.TextValue, new AlphanumComparatorFast<string>(false))
                   .ToDictionary(x => x.Key, y => y.Value, _filterEqualityComparer);

                hadToJoin = false;
                if (parent != null)
                {
                    // When this node's super filter differs from the parent's filter, the node is
                    // moved under a new intermediate node for that super filter, and the
                    // intermediate node is joined into the parent.
                    _filter.GetSuperFilter().Do(superFilter =>
                    {
                        if (parent._filter != null && superFilter.FilterValue.Equals(parent._filter.FilterValue))
                        {
                            return;
                        }
                        else
                        {
                            parent.RemoveFilter(_filter);
                            var newParent = new FilterableTree<T>();
                            newParent._filter = superFilter;
                            newParent.AddFilter(_filter, this);
                            hadToJoin = parent.Join(newParent);
                        }
                    });
                }
                // Returning false tells the caller its children changed, so the caller's loop
                // scans them again.
                if (hadToJoin) return false;
                bool allCorrect = true;
                do
                {
                    allCorrect = true;
                    // A snapshot is needed because a child's NormalizeTree can remove and add
                    // entries in this dictionary during the pass.
                    foreach (var innerTree in GetInnerTrees().ToList())
                    {
                        allCorrect = innerTree.NormalizeTree(this) && allCorrect;
                    }
                }
                while (allCorrect == false);
            }
            catch
            {
            }
            return true;
        }

        /// <summary>
        /// Mirrors only the filter structure with parent links. The outer sequence is lazy, while
        /// each node's InnerFilters are filled eagerly.
        /// </summary>
        private IEnumerable<FilterTree<T>> GetFilterTree(FilterTree<T> parent)
        {
            foreach (var filter in GetFilters())
            {
                var ft = new FilterTree<T>(filter, parent);
                ft.InnerFilters.AddRange(GetInnerTree(filter).GetFilterTree(ft));
                yield return ft;
            }
        }
    }
}
