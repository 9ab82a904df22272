using Autodesk.Revit.DB;

namespace EvriTra.ElementUtils
{
    public static class HostUtils
    {
        /// <summary>
        /// A null family gives None, so callers need no null check.
        /// </summary>
        public static FamilyHostingBehavior GetFamilyHostingBehavior(Family family)
        {
            return family?.HostingBehavior ?? FamilyHostingBehavior.None;
        }
    }
}
