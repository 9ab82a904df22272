// Stand-in for the host's RevitAPI: a point or vector in feet.
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only a few of Revit's XYZ members exist here; arithmetic such as Add, Subtract, Normalize
    /// and CrossProduct is absent.
    /// </summary>
    public class XYZ
    {
        public static readonly XYZ Zero = new XYZ(0, 0, 0);

        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double DistanceTo(XYZ other)
        {
            double dx = X - other.X, dy = Y - other.Y, dz = Z - other.Z;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public bool IsAlmostEqualTo(XYZ other) => IsAlmostEqualTo(other, 1e-9);
        public bool IsAlmostEqualTo(XYZ other, double tolerance) => DistanceTo(other) <= tolerance;

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000}, {2:0.000000000})", X, Y, Z);
    }
}
