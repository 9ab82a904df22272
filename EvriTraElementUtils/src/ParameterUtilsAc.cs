using Autodesk.Revit.DB;

namespace EvriTra.ElementUtils
{
    public static class ParameterUtilsAc
    {
        /// <summary>
        /// The built-in parameter that holds an element's classification title.
        /// </summary>
        public static BuiltInParameter GetClassificationDescription()
        {
            return BuiltInParameter.OMNICLASS_DESCRIPTION;
        }

        /// <summary>
        /// The family's parameter of that built-in parameter; null when it has none.
        /// </summary>
        public static FamilyParameter GetParameter(this FamilyManager familyManager, BuiltInParameter builtInParameter)
        {
            return familyManager.get_Parameter(builtInParameter);
        }

        /// <summary>
        /// The family's parameter of that name, matched exactly or, without caseSensitive, in any
        /// letter case; null when it has none.
        /// </summary>
        public static FamilyParameter GetParameter(this FamilyManager familyManager, string name, bool caseSensitive)
        {
            var comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            return familyManager.GetParameters().FirstOrDefault(p => string.Equals(p.Definition.Name, name, comparison));
        }
    }
}
