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
        /// The element's built-in parameter; null when the element has none.
        /// </summary>
        public static Parameter GetParameter(Element element, BuiltInParameter builtInParameter)
        {
            return element?.get_Parameter(builtInParameter)
                ?? element?.Parameters.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == builtInParameter);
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

        /// <summary>
        /// The built-in parameter that holds an element's classification (OmniClass) number.
        /// </summary>
        public static BuiltInParameter GetClassificationCode()
        {
            return BuiltInParameter.OMNICLASS_CODE;
        }

        /// <summary>
        /// The built-in parameter that holds an element's assembly (Uniformat) code.
        /// </summary>
        public static BuiltInParameter GetAssemblyCode()
        {
            return BuiltInParameter.UNIFORMAT_CODE;
        }

        /// <summary>
        /// The built-in parameter that holds an element's assembly (Uniformat) description.
        /// </summary>
        public static BuiltInParameter GetAssemblyDescription()
        {
            return BuiltInParameter.UNIFORMAT_DESCRIPTION;
        }

        /// <summary>
        /// The element's parameter of that name; null when it has none.
        /// </summary>
        public static Parameter GetParameter(Element element, string name)
        {
            return element?.Parameters.FirstOrDefault(p => p.Definition.Name == name);
        }

        /// <summary>
        /// The group a parameter definition belongs to (Identity Data when it names none).
        /// </summary>
        public static ForgeTypeId GetParameterGroupForgeId(Definition definition)
        {
            return definition?.ParameterGroup ?? GroupTypeId.IdentityData;
        }

        /// <summary>
        /// The parameter groups a user can put a parameter in.
        /// </summary>
        public static List<ForgeTypeId> GetListOfStandardGroupes()
        {
            return new List<ForgeTypeId> { GroupTypeId.Constraints, GroupTypeId.Data, GroupTypeId.Dimensions, GroupTypeId.General,
                                           GroupTypeId.IdentityData, GroupTypeId.Materials, GroupTypeId.Text };
        }

        /// <summary>
        /// The group among the given ones whose label is the text; the default when none is.
        /// </summary>
        public static ForgeTypeId FindParameterBuiltInGroup(List<ForgeTypeId> groups, string label, ForgeTypeId defaultGroup)
        {
            return groups?.FirstOrDefault(g => LabelUtils.GetLabelForGroup(g) == label) ?? defaultGroup;
        }
    }
}
