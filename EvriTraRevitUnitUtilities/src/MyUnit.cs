using Autodesk.Revit.DB;

namespace EvriTra.Revit.UnitUtilities
{
    public static class MyUnit
    {
        /// <summary>
        /// Whether the id is a unit values can be converted from and to.
        /// </summary>
        public static bool IsValidUnitType(ForgeTypeId unitType)
        {
            return UnitUtils.IsUnit(unitType);
        }

        /// <summary>
        /// Whether the spec is a family type (a parameter whose value is a type of a loaded family).
        /// </summary>
        public static bool IsFamilyTypeForgeId(ForgeTypeId specTypeId)
        {
            return specTypeId != null && specTypeId.TypeId.StartsWith("autodesk.revit.category.family");
        }
    }
}
