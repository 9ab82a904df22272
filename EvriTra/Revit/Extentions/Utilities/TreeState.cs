namespace EvriTra.Revit.Extentions.Utilities
{
    /// <summary>
    /// Whether a tree node (kept by its full path) was expanded and selected.
    /// </summary>
    public class TreeState
    {
        public bool IsExpanded;

        public bool IsSelected;
    }
}
