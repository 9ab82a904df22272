using System.Linq;

namespace EvriTra.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// The filtering rules a configuration keeps: three filter rows, each joined to the rows
    /// before it by its boolean operation.
    /// </summary>
    public class PersistedFilteringRules
    {
        public PersistedFilterWithBooleanOperation[] Filters { get; set; } =
            { new PersistedFilterWithBooleanOperation(), new PersistedFilterWithBooleanOperation(), new PersistedFilterWithBooleanOperation() };

        /// <summary>
        /// Whether any row names a filter.
        /// </summary>
        public bool HasFilters()
        {
            return Filters?.Any(x => !string.IsNullOrEmpty(x?.FilterGuid)) ?? false;
        }
    }
}
