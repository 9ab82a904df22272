using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EvriTra.ElementUtils.ExtensionMethods
{
    public static class ElementTypeExtensions
    {
        /// <summary>
        /// Asks the host to let the user place an instance of the type.
        /// </summary>
        public static void PostRequestForElementTypePlacement(this ElementType elementType, UIDocument uiDocument)
        {
            uiDocument.PostRequestForElementTypePlacement(elementType);
        }
    }
}
