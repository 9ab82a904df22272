using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EvriTra.Utilities.Extensions;

namespace EvriTra.ElementUtils
{
    public static class CollectorUtils
    {
        /// <summary>
        /// Whether a family of the name is loaded in the document.
        /// </summary>
        public static bool IsFamilyLoaded(Document doc, string familyName)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(Family)).Any(f => f.Name == familyName);
        }

        /// <summary>
        /// The types of the named family loaded in the document.
        /// </summary>
        public static List<FamilySymbol> GetFamilySymbols(Document doc, string familyName)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().Where(s => s.Family?.Name == familyName).ToList();
        }

        /// <summary>
        /// The first type of the name; an empty family name or a null category does not narrow the search.
        /// </summary>
        public static FamilySymbol GetFamilySymbolBySymbolNameFamilyNameAndCategory(Document doc, string symbolName, string familyName, Category category)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.Name == symbolName
                    && (string.IsNullOrEmpty(familyName) || s.Family?.Name == familyName)
                    && (category == null || s.Category?.Id == category.Id));
        }

        /// <summary>
        /// All elements of the document that are of the given element class.
        /// </summary>
        public static List<Element> GetElementsOfCategoryClass(Document doc, Type type)
        {
            return new FilteredElementCollector(doc).OfClass(type).ToElements().ToList();
        }

        /// <summary>
        /// The element of the id in the document; null for a null or unknown id.
        /// </summary>
        public static Element GetElement(Document doc, ElementId id)
        {
            return id == null ? null : doc.GetElement(id);
        }

        /// <summary>
        /// The element of the unique id (or of the id number) in the document; null when it has none.
        /// </summary>
        public static Element GetElement(Document doc, string uniqueId)
        {
            return string.IsNullOrEmpty(uniqueId) ? null : doc.GetElement(uniqueId);
        }

        public static Element GetElement(Document doc, long id)
        {
            return doc.GetElement(new ElementId(id));
        }

        /// <summary>
        /// The category (or sub-category) of the id in the document; null when it has none.
        /// </summary>
        public static Category GetCategory(Document doc, long categoryId)
        {
            return doc.Settings.Categories.SelectMany(c => new[] { c }.Concat(c.SubCategories)).FirstOrDefault(c => c.Id.IntOrLong() == categoryId);
        }

        /// <summary>
        /// The materials of the document.
        /// </summary>
        public static List<Material> GetMaterials(Document doc)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(Material)).Cast<Material>().ToList();
        }

        /// <summary>
        /// The type element of the element; null for an element without a type.
        /// </summary>
        public static Element GetObjectType(Element element)
        {
            return element.Document.GetElement(element.GetTypeId());
        }

        /// <summary>
        /// The materials the element uses.
        /// </summary>
        public static List<Material> GetMaterials(Element element)
        {
            return element.GetMaterialIds(false).Select(id => element.Document.GetElement(id)).OfType<Material>().ToList();
        }
    }
}
