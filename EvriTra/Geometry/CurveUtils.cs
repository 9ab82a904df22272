using Autodesk.Revit.DB;

namespace EvriTra.Geometry
{
    public static class CurveUtils
    {
        /// <summary>
        /// The start (0) or end (1) point of a curve.
        /// </summary>
        public static XYZ GetEndPoint(Curve curve, int index)
        {
            return curve.GetEndPoint(index);
        }
    }
}
