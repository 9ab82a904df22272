// Stand-in for the host's RevitAPI: unit identifiers and the conversion between a unit and the
// host's internal units (feet, square feet, cubic feet, radians).
namespace Autodesk.Revit.DB
{
    public static class UnitTypeId
    {
        public static ForgeTypeId Feet { get; } = new ForgeTypeId("autodesk.unit.unit:feet-1.0.1");
        public static ForgeTypeId Inches { get; } = new ForgeTypeId("autodesk.unit.unit:inches-1.0.1");
        public static ForgeTypeId Millimeters { get; } = new ForgeTypeId("autodesk.unit.unit:millimeters-1.0.1");
        public static ForgeTypeId Centimeters { get; } = new ForgeTypeId("autodesk.unit.unit:centimeters-1.0.1");
        public static ForgeTypeId Meters { get; } = new ForgeTypeId("autodesk.unit.unit:meters-1.0.1");
        public static ForgeTypeId SquareMeters { get; } = new ForgeTypeId("autodesk.unit.unit:squareMeters-1.0.1");
        public static ForgeTypeId CubicMeters { get; } = new ForgeTypeId("autodesk.unit.unit:cubicMeters-1.0.1");
        public static ForgeTypeId Degrees { get; } = new ForgeTypeId("autodesk.unit.unit:degrees-1.0.1");
        public static ForgeTypeId Radians { get; } = new ForgeTypeId("autodesk.unit.unit:radians-1.0.1");
    }

    /// <summary>
    /// Only the nine units in the table convert here; any other unit that Revit would convert makes
    /// these methods throw ArgumentException, and IsUnit returns false for it.
    /// </summary>
    public static class UnitUtils
    {
        // How many of the unit make one internal unit.
        private static readonly Dictionary<ForgeTypeId, double> UnitsPerInternalUnit = new Dictionary<ForgeTypeId, double>
        {
            { UnitTypeId.Feet, 1.0 },
            { UnitTypeId.Inches, 12.0 },
            { UnitTypeId.Millimeters, 304.8 },
            { UnitTypeId.Centimeters, 30.48 },
            { UnitTypeId.Meters, 0.3048 },
            { UnitTypeId.SquareMeters, 0.3048 * 0.3048 },
            { UnitTypeId.CubicMeters, 0.3048 * 0.3048 * 0.3048 },
            { UnitTypeId.Degrees, 180.0 / Math.PI },
            { UnitTypeId.Radians, 1.0 },
        };

        public static bool IsUnit(ForgeTypeId forgeTypeId) =>
            !(forgeTypeId is null) && UnitsPerInternalUnit.ContainsKey(forgeTypeId);

        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) =>
            value / Factor(unitTypeId);

        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) =>
            value * Factor(unitTypeId);

        private static double Factor(ForgeTypeId unitTypeId)
        {
            if (unitTypeId is null || !UnitsPerInternalUnit.TryGetValue(unitTypeId, out double factor))
                throw new ArgumentException("The unit is not valid: " + unitTypeId);
            return factor;
        }
    }
}
