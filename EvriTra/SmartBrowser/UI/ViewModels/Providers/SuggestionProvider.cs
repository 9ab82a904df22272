using EvriTra.Wpf.Extensions.Base;
using EvriTra.Wpf.Controls.CustomControls.TextBoxes;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;

namespace EvriTra.SmartBrowser.UI.ViewModels.Providers
{
    /// <summary>
    /// Generic suggestion provider that builds suggestions using LINQ functions.
    /// </summary>
    public class SuggestionProvider : BindableBase, ISuggestionProvider
    {
        protected ObservableCollection<string> _suggestions;
        private bool _allowEmptyFilter;

        private bool _ignoreCase;
        private string _lastFilter;
        private int _maxSuggestionCount;
        private MatchKind _matchKind;

        private StringComparison _comparison;

        private Func<string, string, bool> _matchPredicate;

        /// <summary>
        /// Gets or sets the suggestions.
        /// </summary>
        /// <value>
        /// The suggestions.
        /// </value>
        public ObservableCollection<string> Suggestions
        {
            get
            {
                // Every read rebuilds the list through SetSuggestions, so each GetSuggestions call
                // filters the current source.
                SetSuggestions();
                return _suggestions;
            }
            set { SetProperty(ref _suggestions, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether suggestions should be shown when the filter is <c>null</c> or <see cref="string.Empty" />.
        /// </summary>
        /// <value>
        /// <c>true</c> if suggestions should be shown on empty filter; otherwise, <c>false</c>.
        /// </value>
        public bool AllowEmptyFilter
        {
            get { return _allowEmptyFilter; }
            set { SetProperty(ref _allowEmptyFilter, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether suggestions ignore case. Affects the filtering function.
        /// </summary>
        /// <value>
        /// <c>true</c> if suggestions should ignore case; otherwise, <c>false</c>.
        /// </value>
        public bool IgnoreCase
        {
            get { return _ignoreCase; }
            set
            {
                SetProperty(ref _ignoreCase, value);
                // The comparison is refreshed even when the value is unchanged. Because the
                // constructor sets IgnoreCase, the comparison defaults to
                // CurrentCultureIgnoreCase.
                _comparison = (value) ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
            }
        }

        /// <summary>
        /// Gets the last requested filter.
        /// </summary>
        /// <value>
        /// The last filter.
        /// </value>
        public string LastFilter
        {
            get { return _lastFilter; }
            set { SetProperty(ref _lastFilter, value); }
        }

        /// <summary>
        /// Gets or sets the maximum amount of suggestions to be shown.
        /// </summary>
        /// <value>
        /// The amount of suggestions.
        /// </value>
        public int MaxSuggestionCount
        {
            get { return _maxSuggestionCount; }
            set { SetProperty(ref _maxSuggestionCount, value); }
        }

        /// <summary>
        /// Gets or sets the defaulted filtering method.
        /// </summary>
        /// <value>
        /// The match kind.
        /// </value>
        public MatchKind MatchKind
        {
            get { return _matchKind; }
            set
            {
                SetProperty(ref _matchKind, value);
                // Any MatchKind other than the three listed falls back to Contains.
                // _matchPredicate is assigned only here, so MatchKind must be set before
                // GetSuggestions runs.
                switch (value)
                {
                    case MatchKind.StartsWith:
                        _matchPredicate = StartsWith;
                        break;

                    case MatchKind.EndsWith:
                        _matchPredicate = EndsWith;
                        break;

                    case MatchKind.Exact:
                        _matchPredicate = Exact;
                        break;

                    default:
                        _matchPredicate = Contains;
                        break;
                }
            }
        }



        /// <summary>
        /// Defaults are case-insensitive substring matching and at most 10 suggestions.
        /// </summary>
        public SuggestionProvider()
        {
            IgnoreCase = true;
            MatchKind = EvriTra.SmartBrowser.UI.ViewModels.Providers.MatchKind.Contains;
            MaxSuggestionCount = 10;
        }

        public virtual void SetSuggestions()
        {
        }

        /// <summary>
        /// Gets the suggestions.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>Returns suggestions.</returns>
        public IEnumerable GetSuggestions(string filter)
        {
            LastFilter = filter;

            // Whitespace-only filters count as empty. They return null unless AllowEmptyFilter is
            // set, in which case the first MaxSuggestionCount items are returned unfiltered.
            if (string.IsNullOrWhiteSpace(filter))
            {
                return (AllowEmptyFilter)
                    ? Suggestions.Take(MaxSuggestionCount).ToList()
                    : null;
            }


            // Results keep source order and are capped. For example, 25 matches with a maximum of
            // 10 return the first 10.
            return Suggestions.Where(x => _matchPredicate(x, filter)).Take(MaxSuggestionCount).ToList();
        }

        private bool Contains(string source, string value)
        {
            if (source == null || value == null)
            {
                return false;
            }


            // IndexOf returns 0 for a match at the start, so the test is > -1 and not > 0.
            return source.IndexOf(value, _comparison) > -1;
        }

        private bool EndsWith(string source, string value)
        {
            if (source == null || value == null)
            {
                return false;
            }


            return source.EndsWith(value, _comparison);
        }

        /// <summary>
        /// This needs no null guard because string.Equals accepts nulls and treats two nulls as
        /// equal.
        /// </summary>
        private bool Exact(string source, string value)
        {
            return string.Equals(source, value, _comparison);
        }

        private bool StartsWith(string source, string value)
        {
            if (source == null || value == null)
            {
                return false;
            }


            return source.StartsWith(value, _comparison);
        }
    }
}
