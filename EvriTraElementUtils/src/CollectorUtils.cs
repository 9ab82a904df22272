using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EvriTra.ElementUtils
{
    public static class CollectorUtils
    {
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
