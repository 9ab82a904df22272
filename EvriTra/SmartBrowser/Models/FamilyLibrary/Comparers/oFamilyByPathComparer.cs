using System;
using System.Collections.Generic;

namespace EvriTra.SmartBrowser.Models.FamilyLibrary.Comparers
{
    /// <summary>
    /// Library families are the same when they are of the same file (paths compared without case).
    /// </summary>
    public class oFamilyByPathComparer : IEqualityComparer<oFamily>
    {
        public bool Equals(oFamily x, oFamily y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            return string.Equals(x.Path, y.Path, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(oFamily obj)
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(obj?.Path ?? "");
        }
    }
}
