#region Namespaces

using Ac.Mui;
using Res = EvriTra.Revit.SmartBrowser.Resources.Images.Common;

#endregion

namespace EvriTra.Revit.SmartBrowser.ParameterUtils
{
    /// <summary>
    /// Declares no members.
    /// </summary>
    public class GlobalParameters
    {
        #region Methods

        #endregion
    }
}
