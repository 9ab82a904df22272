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
            return element.get_Parameter(builtInParameter);
        }
    }
}
