using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching
{
    /// <summary>
    /// A search as it is sent to the views: the searcher and the settings it runs with.
    /// </summary>
    public class SearchData<T>
    {
        public SearchData(SearchSettings settings, ISearcher<T> searcher)
        {
            Settings = settings;
            Searcher = searcher;
        }

        public SearchSettings Settings { get; }

        public ISearcher<T> Searcher { get; }
    }
}
