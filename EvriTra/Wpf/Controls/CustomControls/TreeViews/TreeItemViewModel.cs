using System.Collections.Generic;
using System.Linq;
using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.Wpf.Controls.CustomControls.TreeViews
{
    /// <summary>
    /// One node of a bound tree view: the item it shows, its text, its parent and children, and
    /// whether it is expanded and selected.
    /// </summary>
    public class TreeItemViewModel<T> : BindableBase
    {
        private List<TreeItemViewModel<T>> _children;
        private bool _isExpanded;
        private bool _isSelected;

        public TreeItemViewModel(string displayName, T nodeItem, TreeItemViewModel<T> parent)
        {
            DisplayName = displayName;
            NodeItem = nodeItem;
            Parent = parent;
        }

        public string DisplayName { get; }

        public T NodeItem { get; }

        public TreeItemViewModel<T> Parent { get; }

        public List<TreeItemViewModel<T>> Children
        {
            get => _children;
            set => SetProperty(ref _children, value);
        }

        public bool IsExpanded
        {
            get => _isExpanded;
            set => SetProperty(ref _isExpanded, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// The nodes of the list that have no ancestor in the list, in the list's order.
        /// </summary>
        public static List<TreeItemViewModel<T>> CollectDistinctTopNodes(List<TreeItemViewModel<T>> nodes)
        {
            var set = new HashSet<TreeItemViewModel<T>>(nodes);
            return nodes.Where(node =>
            {
                for (var parent = node.Parent; parent != null; parent = parent.Parent)
                {
                    if (set.Contains(parent))
                    {
                        return false;
                    }
                }
                return true;
            }).Distinct().ToList();
        }
    }
}
