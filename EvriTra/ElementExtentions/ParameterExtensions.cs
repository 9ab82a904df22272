using Autodesk.Revit.DB;

namespace EvriTra.ElementExtentions
{
    public static class ParameterExtensions
    {
        /// <summary>
        /// The built-in parameter a parameter stands for; INVALID for a user parameter.
        /// </summary>
        public static BuiltInParameter GetBuiltInParameterEnum(this Parameter parameter)
        {
            return (parameter?.Definition as InternalDefinition)?.BuiltInParameter ?? BuiltInParameter.INVALID;
        }

        /// <summary>
        /// The element's parameter of the built-in parameter (or of the name); null when it has none.
        /// </summary>
        public static Parameter GetParameter(this Element element, BuiltInParameter builtInParameter)
        {
            return EvriTra.ElementUtils.ParameterUtilsAc.GetParameter(element, builtInParameter);
        }

        public static Parameter GetParameter(this Element element, string name)
        {
            return EvriTra.ElementUtils.ParameterUtilsAc.GetParameter(element, name);
        }
    }
}
