namespace EvriTra.CommonControls.Filtering.Implementations.Persistance
{
    public enum FilterBooleanOperation
    {
        And,
        Or
    }

    /// <summary>
    /// One persisted filter row: the filter (by its Guid), its criterion (by Guid), the criterion
    /// value, and how the row joins the rows before it.
    /// </summary>
    public class PersistedFilterWithBooleanOperation
    {
        public string FilterGuid { get; set; }

        public string CriteriaGuid { get; set; }

        public string CriteriaValue { get; set; }

        public FilterBooleanOperation BooleanOperation { get; set; }
    }
}
