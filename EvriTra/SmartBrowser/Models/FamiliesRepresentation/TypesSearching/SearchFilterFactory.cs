using System;
using EvriTra.Common.Filtering.Interfaces;
using EvriTra.Repository.Data.Factory.Interfaces;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TypesSearching
{
    /// <summary>
    /// A way of comparing a value with the search text, as the search offers it.
    /// </summary>
    public class SearchFilterFactory
    {
        /// <summary>
        /// Complex marks the comparisons that take any text; the others compare numbers.
        /// </summary>
        [Flags]
        public enum FilterType
        {
            None = 0,
            Complex = 1,
            Contains = Complex | 1 << 1,
            BeginsWith = Complex | 1 << 2,
            EndsWith = Complex | 1 << 3,
            Equal = Complex | 1 << 4,
            NotEqual = Complex | 1 << 5,
            GreaterThan = 1 << 6,
            LessThan = 1 << 7
        }

        public string Name { get; set; }

        public IFactory<ISearchFilter<object>, object> Factory { get; set; }

        public FilterType Type { get; set; }

        public override string ToString() => Name;
    }
}
