using System;

namespace EvriTra.Utilities.Comparers
{
    /// <summary>
    /// The alphanumeric order ("Door 2" before "Door 10") with letters compared by the invariant
    /// culture, ignoring case.
    /// </summary>
    public class AlphanumComparatorIvariantCultureInfo<T> : AlphanumComparatorFast<T>
    {
        public AlphanumComparatorIvariantCultureInfo() : base(StringComparison.InvariantCultureIgnoreCase)
        {
        }
    }
}
