/*
 * A node filter in the family tree: a GUID, display text, the value compared, an optional searcher
 * for types, and an optional parent from GetSuperFilter. FilterableTree sorts filters by TextValue
 * and compares parents by FilterValue.
 */
using System;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.SmartBrowser.Models.FamiliesRepresentation.Searching;
using EvriTra.CollectionExtensions;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering
{
    public interface ITreeFilter<T> : IEquatable<ITreeFilter<T>>
    {
        string GUID { get; set; }
        ISearcher<oType> TypeSearcher { get; }
        string TextValue { get; }
        object FilterValue { get; }
        Maybe<ITreeFilter<T>> GetSuperFilter();
    }
}
