using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamiliesRepresentation.TreeFiltering
{
    /// <summary>
    /// Tree filters are equal by their own Equals, and hash by their filter value.
    /// </summary>
    public class TreeFilterEqualityComparer<T> : IEqualityComparer<ITreeFilter<T>>
    {
        public bool Equals(ITreeFilter<T> x, ITreeFilter<T> y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return x.Equals(y);
        }

        public int GetHashCode(ITreeFilter<T> obj)
        {
            return obj?.FilterValue?.GetHashCode() ?? 0;
        }
    }
}
