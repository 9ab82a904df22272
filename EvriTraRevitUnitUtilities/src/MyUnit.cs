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
    }
}
