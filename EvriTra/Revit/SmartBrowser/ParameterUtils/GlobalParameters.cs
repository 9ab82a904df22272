/*
 * Declares an empty class with no members in the parameter utilities namespace.
 */
#region Namespaces

using Ac.Mui;

#endregion

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    public class GlobalParameters
    {
        #region Methods

        #endregion
    }
}
