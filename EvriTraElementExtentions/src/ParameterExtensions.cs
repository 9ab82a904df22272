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
    }
}
