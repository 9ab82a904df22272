using EvriTra.Wpf.Extensions.Base;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching
{
    /// <summary>
    /// One search: which values of a family are looked at, how they are compared, and with what.
    /// </summary>
    public class SearchModel : BindableBase
    {
        private string _searchCriteria;
        private SearchFilterFactory _searchFilterFactory;
        private FamilyValuesGetterFactory _familyValueGetterFactory;

        public string SearchCriteria
        {
            get => _searchCriteria;
            set => SetProperty(ref _searchCriteria, value);
        }

        public SearchFilterFactory SearchFilterFactory
        {
            get => _searchFilterFactory;
            set => SetProperty(ref _searchFilterFactory, value);
        }

        public FamilyValuesGetterFactory FamilyValueGetterFactory
        {
            get => _familyValueGetterFactory;
            set => SetProperty(ref _familyValueGetterFactory, value);
        }
    }
}
