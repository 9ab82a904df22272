/*
 * Holds one saved filter entry: its identifier and where the filter came from.
 */
namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Dto
{
    public class TreeFilter
    {
        public string GUID { get; set; }
        public FilterSource Source { get; set; }

        private TreeFilter() { }

        /// <summary>
        /// Source defaults to Predefined when the caller does not pass it.
        /// </summary>
        public TreeFilter(string guid, FilterSource source = FilterSource.Predefined)
        {
            GUID = guid;
            Source = source;
        }
    }
}
