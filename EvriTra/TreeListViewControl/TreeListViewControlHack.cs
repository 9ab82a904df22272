namespace EvriTra.TreeListViewControl
{
    /// <summary>
    /// Type with no members: creating it makes sure the tree list view control is loaded.
    /// </summary>
    public class TreeListViewControlHack
    {
    }
}
