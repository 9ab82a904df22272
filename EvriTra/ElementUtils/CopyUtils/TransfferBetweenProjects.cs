using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EvriTra.ElementUtils.CopyUtils
{
    public static class TransfferBetweenProjects
    {
        /// <summary>
        /// Copies the elements into the destination document (inside the caller's transaction);
        /// returns the ids of the copies.
        /// </summary>
        public static ICollection<ElementId> DuplicateElementsAcrossDocuments(Document sourceDocument, ICollection<ElementId> elementIds, Document destinationDocument)
        {
            return ElementTransformUtils.CopyElements(sourceDocument, elementIds, destinationDocument, Transform.Identity, new CopyPasteOptions());
        }
    }
}
