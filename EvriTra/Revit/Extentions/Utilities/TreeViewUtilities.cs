/*
 * Records each node's expanded and selected state in a dictionary keyed by its FullPath. It then
 * walks a rebuilt tree and reapplies the state to nodes whose path matches. Both walks are depth
 * first, visiting parents before children.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace EvriTra.Revit.Extentions.Utilities
{
    /// <summary>
    /// Keeps which nodes of a tree are expanded and selected across a rebuild of the tree.
    /// </summary>
    public static class TreeViewUtilities
    {
        public static Dictionary<string, TreeState> SaveTreeState(TreeView treeView)
        {
            Dictionary<string, TreeState> states = new Dictionary<string, TreeState>();
            if (treeView != null)
            {
                SaveNodes(treeView, treeView.Nodes, states);
            }
            return states;
        }

        private static void SaveNodes(TreeView treeView, TreeNodeCollection nodes, Dictionary<string, TreeState> states)
        {
            foreach (TreeNode node in nodes)
            {
                // Nodes with the same path, such as two siblings with equal text, share one entry,
                // and the later one overwrites it.
                states[node.FullPath] = new TreeState { IsExpanded = node.IsExpanded, IsSelected = node == treeView.SelectedNode };
                SaveNodes(treeView, node.Nodes, states);
            }
        }

        public static void RestoreTreeState(TreeView treeView, Dictionary<string, TreeState> states)
        {
            if (treeView != null && states != null)
            {
                RestoreNodes(treeView, treeView.Nodes, states);
            }
        }

        private static void RestoreNodes(TreeView treeView, TreeNodeCollection nodes, Dictionary<string, TreeState> states)
        {
            foreach (TreeNode node in nodes)
            {
                TreeState state;
                // Nodes added since the save have no entry and are left as they are.
                if (states.TryGetValue(node.FullPath, out state))
                {
                    if (state.IsExpanded)
                    {
                        node.Expand();
                    }
                    if (state.IsSelected)
                    {
                        // If several entries are marked selected, the last one visited stays
                        // selected.
                        treeView.SelectedNode = node;
                    }
                }
                RestoreNodes(treeView, node.Nodes, states);
            }
        }
    }
}
