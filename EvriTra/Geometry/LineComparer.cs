/*
 * Lets Revit lines act as keys in hashed collections, with equality passed to
 * LineUtils.AreLinesEqual and hashes built from both endpoints.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EvriTra.Geometry
{
    public class LineComparer : IEqualityComparer<Line>
    {
        public bool Equals(Line x, Line y)
        {
            return LineUtils.AreLinesEqual(x, y);
        }

        public int GetHashCode(Line obj)
        {
            try
            {
                // Joins the text of endpoint 0 and then endpoint 1, so swapping the two ends gives
                // a different string.
                return (CurveUtils.GetEndPoint(obj, 0).ToString() + CurveUtils.GetEndPoint(obj, 1).ToString()).GetHashCode();
            }
            catch
            {

            }
            // Reached only when reading either endpoint throws.
            return obj.GetHashCode();
        }
    }
}
