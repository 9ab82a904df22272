/*
 * Extension on FamilyManager that finds the family parameter described by a ParameterData. It
 * tries the built-in parameter first, unless that is INVALID, and falls back to a lookup by name
 * when nothing is found.
 */
using Autodesk.Revit.DB;
using EvriTra.ElementUtils;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.SmartBrowser.DAL.ExtensionMethods
{
    /// <summary>
    /// Custom Class.
    /// </summary>
    public static class FamilyDocumentExtensions
    {
        /// <summary>
        /// Custom extender method.
        /// </summary>
        public static FamilyParameter GetParameter(this FamilyManager familyManager, ParameterData pd)
        {
            FamilyParameter fp = null;
            try
            {
                if (pd.BuiltInParam != BuiltInParameter.INVALID)
                {
                    fp = familyManager.GetParameter(pd.BuiltInParam);
                }

                // This also runs when the built-in lookup returns null, not only when BuiltInParam
                // is INVALID.
                if (fp == null)
                {
                    fp = familyManager.GetParameter(pd.ParameterName, true);
                }
            }
            catch
            {
                
            }

            // Any exception is swallowed, and since fp is only set after a lookup returns, the
            // result is then null. Null is also returned when neither lookup matches.
            return fp;
        }
    }
}
