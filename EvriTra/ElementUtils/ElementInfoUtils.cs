using Autodesk.Revit.DB;

namespace EvriTra.ElementUtils
{
    public static class ElementInfoUtils
    {
        /// <summary>
        /// The types (symbols) of a family loaded in a document.
        /// </summary>
        public static List<FamilySymbol> Symbols(Family family)
        {
            if (family?.Document == null)
            {
                return new List<FamilySymbol>();
            }
            return new FilteredElementCollector(family.Document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Where(s => s.Family != null && s.Family.Id.Value == family.Id.Value).ToList();
        }
    }
}
