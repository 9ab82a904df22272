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
    }
}
