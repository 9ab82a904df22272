using System.Collections.Generic;
using System.Globalization;
using Autodesk.Revit.DB;

namespace EvriTra.Revit.UnitUtilities
{
    public static class MyUnit
    {
        // The unit a spec's values are shown in, and the symbols of the units.
        private static readonly Dictionary<ForgeTypeId, ForgeTypeId> DisplayUnitOfSpec = new Dictionary<ForgeTypeId, ForgeTypeId>
        {
            { SpecTypeId.Length, UnitTypeId.Millimeters },
            { SpecTypeId.Area, UnitTypeId.SquareMeters },
            { SpecTypeId.Volume, UnitTypeId.CubicMeters },
            { SpecTypeId.Angle, UnitTypeId.Degrees },
        };

        private static readonly Dictionary<ForgeTypeId, string> UnitSymbols = new Dictionary<ForgeTypeId, string>
        {
            { UnitTypeId.Feet, "'" },
            { UnitTypeId.Inches, "\"" },
            { UnitTypeId.Millimeters, "mm" },
            { UnitTypeId.Centimeters, "cm" },
            { UnitTypeId.Meters, "m" },
            { UnitTypeId.SquareMeters, "m²" },
            { UnitTypeId.CubicMeters, "m³" },
            { UnitTypeId.Degrees, "°" },
            { UnitTypeId.Radians, "rad" },
        };

        /// <summary>
        /// Whether the id is a unit values can be converted from and to.
        /// </summary>
        public static bool IsValidUnitType(ForgeTypeId unitType)
        {
            return UnitUtils.IsUnit(unitType);
        }

        /// <summary>
        /// Whether the data type is that of a family type parameter, whose data type is the
        /// category of the family.
        /// </summary>
        public static bool IsFamilyTypeForgeId(ForgeTypeId dataType)
        {
            return !(dataType is null) && dataType.TypeId.StartsWith("autodesk.revit.category.family");
        }

        /// <summary>
        /// The text a value in the host's internal units is shown as: converted to the given unit,
        /// or to the display unit of the given spec, with the unit's symbol when asked and not for
        /// editing. converted tells whether a conversion was made; without one the value is
        /// given as it is.
        /// </summary>
        public static string ConvertFromApiToVisibleStringValue(double apiValue, Document document, ForgeTypeId unitOrSpec, ref bool converted,
            bool addUnitSymbol = false, string format = null, bool forEditing = false)
        {
            ForgeTypeId unit = null;
            if (IsValidUnitType(unitOrSpec))
                unit = unitOrSpec;
            else if (!(unitOrSpec is null))
                DisplayUnitOfSpec.TryGetValue(unitOrSpec, out unit);

            converted = unit != null;
            if (!converted)
                return apiValue.ToString(format ?? "0.######", CultureInfo.InvariantCulture);

            string text = UnitUtils.ConvertFromInternalUnits(apiValue, unit).ToString(format ?? "0.######", CultureInfo.InvariantCulture);
            if (addUnitSymbol && !forEditing && UnitSymbols.TryGetValue(unit, out string symbol))
                text += " " + symbol;
            return text;
        }
    }
}
