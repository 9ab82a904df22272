namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching
{
    public class SearchSettings
    {
        /// <summary>
        /// Search the whole library instead of the families of the selected tree nodes.
        /// </summary>
        public bool SearchInAllCatalogs { get; set; }
    }
}
