using Autodesk.Revit.DB;

namespace EvriTra.Utilities.Extensions
{
    public static class ElementIdExtensions
    {
        /// <summary>
        /// The id's number, whichever width the host version stores it in.
        /// </summary>
        public static long IntOrLong(this ElementId elementId)
        {
            return elementId.Value;
        }
    }
}
