namespace EvriTra.Revit.Extentions.Common.Controls.Modify2.Controllers
{
    /// <summary>
    /// A browser's saved sort order and row filters (of its data view and of its grid).
    /// </summary>
    public class SortFilterSerialization2
    {
        public string Sort;

        public string RowFilter;

        public string RowFilterGrid;
    }
}
