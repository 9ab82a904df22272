// Stand-in for the host's RevitAPI: bounded curves; only straight lines are modelled.
namespace Autodesk.Revit.DB
{
    public abstract class Curve
    {
        private readonly XYZ[] _ends;

        protected Curve(XYZ start, XYZ end) { _ends = new[] { start, end }; }

        public XYZ GetEndPoint(int index) => _ends[index];
        public virtual double Length => _ends[0].DistanceTo(_ends[1]);
    }

    public class Line : Curve
    {
        private Line(XYZ start, XYZ end) : base(start, end) { }

        public static Line CreateBound(XYZ start, XYZ end)
        {
            // Revit throws ArgumentsInconsistentException here, not ArgumentException.
            if (start.IsAlmostEqualTo(end)) throw new ArgumentException("The end points are too close together.");
            return new Line(start, end);
        }
    }
}
