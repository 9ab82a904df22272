/*
 * Orders values by their ToString text, splitting each text into alternating runs of digits and
 * non-digits and comparing the runs pairwise.
 */
using System;
using System.Collections.Generic;

namespace EvriTra.Utilities.Comparers
{
    /// <summary>
    /// Compares the texts of two values so that runs of digits compare as numbers:
    /// "Door 2" comes before "Door 10". Letters compare ignoring case unless caseSensitive.
    /// </summary>
    public class AlphanumComparatorFast<T> : IComparer<T>
    {
        private readonly StringComparison _comparison;

        public AlphanumComparatorFast(bool caseSensitive = false)
        {
            _comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
        }

        protected AlphanumComparatorFast(StringComparison comparison)
        {
            _comparison = comparison;
        }

        public int Compare(T x, T y)
        {
            string s1 = x?.ToString();
            string s2 = y?.ToString();
            // A null text sorts first: x null, y not gives 0 - 1 = -1.
            if (s1 == null || s2 == null)
                return (s1 == null ? 0 : 1) - (s2 == null ? 0 : 1);

            int i1 = 0, i2 = 0;
            while (i1 < s1.Length && i2 < s2.Length)
            {
                string chunk1 = NextChunk(s1, ref i1);
                string chunk2 = NextChunk(s2, ref i2);
                int result;
                // Both runs numeric: leading zeros are dropped, then the shorter run is smaller.
                // "7" against "10" gives -1 from lengths 1 and 2. Equal lengths compare digit by
                // digit, and no number is parsed, so long runs cannot overflow.
                if (char.IsDigit(chunk1[0]) && char.IsDigit(chunk2[0]))
                {
                    string n1 = chunk1.TrimStart('0'), n2 = chunk2.TrimStart('0');
                    result = n1.Length != n2.Length ? n1.Length.CompareTo(n2.Length) : string.CompareOrdinal(n1, n2);
                }
                else
                {
                    result = string.Compare(chunk1, chunk2, _comparison);
                }
                if (result != 0)
                    return result;
            }
            // When one text runs out, the one with more left is larger: "Door" against "Door 2"
            // leaves 0 and 2, giving -1.
            return (s1.Length - i1).CompareTo(s2.Length - i2);
        }

        private static string NextChunk(string s, ref int index)
        {
            int start = index;
            // The loop condition guarantees index < s.Length, so each chunk has at least one
            // character.
            bool digits = char.IsDigit(s[index]);
            while (index < s.Length && char.IsDigit(s[index]) == digits)
                index++;
            return s.Substring(start, index - start);
        }
    }
}
