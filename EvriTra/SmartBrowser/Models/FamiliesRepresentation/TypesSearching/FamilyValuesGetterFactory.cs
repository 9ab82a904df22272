using EvriTra.Repository.Data.Factory.Interfaces;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching
{
    /// <summary>
    /// Which values of a family (and of its types) a search looks at. The factories take the
    /// value the outer search found, so an inner search can look at that parameter's values.
    /// </summary>
    public class FamilyValuesGetterFactory
    {
        public enum ValueGetterType
        {
            /// <summary>
            /// Offered for the search itself.
            /// </summary>
            Simple,
            /// <summary>
            /// Offered for the inner search of a parameter name.
            /// </summary>
            Inner,
            Type_ParameterValue
        }

        public string Name { get; set; }

        public IFactory<IManyFactory<object, oFamily>, object> FamilyValueGetterFactory { get; set; }

        /// <summary>
        /// Null when the search does not pick single types.
        /// </summary>
        public IFactory<IManyFactory<object, oType>, object> TypeValueGetterFactory { get; set; }

        public ValueGetterType Type { get; set; }

        /// <summary>
        /// A search on the values of what this search found, e.g. on the values of the found
        /// parameters.
        /// </summary>
        public SearchModel InnerSearch { get; set; }

        public override string ToString() => Name;
    }
}
