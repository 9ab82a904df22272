using System;
using EvriTra.CollectionExtensions;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering.Filtering.Filters
{
    /// <summary>
    /// A group keyed by a text value. A null value is the empty text, so families without the
    /// value share one group. It has no super filter and no type searcher.
    /// </summary>
    public class StringFilter<T> : ITreeFilter<T>
    {
        private readonly string _value;

        public StringFilter(string value)
        {
            _value = value ?? string.Empty;
            GUID = Guid.NewGuid().ToString();
        }

        public string GUID { get; set; }

        public ISearcher<oType> TypeSearcher => null;

        public string TextValue => _value;

        public object FilterValue => _value;

        public Maybe<ITreeFilter<T>> GetSuperFilter() => Maybe<ITreeFilter<T>>.None;

        /// <summary>
        /// Equal to another tree filter with the same filter value.
        /// </summary>
        public bool Equals(ITreeFilter<T> other)
        {
            return other != null && Equals(FilterValue, other.FilterValue);
        }

        public override bool Equals(object obj) => Equals(obj as ITreeFilter<T>);

        public override int GetHashCode() => _value.GetHashCode();

        public override string ToString() => _value;
    }
}
