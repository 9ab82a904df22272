using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EvriTra.ElementUtils.CopyUtils
{
    public static class CopyElementUtils
    {
        /// <summary>
        /// Copies the drafting views into the destination document in a transaction of its own;
        /// returns the ids of the copies.
        /// </summary>
        public static ICollection<ElementId> DuplicateDraftingViews(Document sourceDocument, IEnumerable<ViewDrafting> views, Document destinationDocument)
        {
            using (Transaction transaction = new Transaction(destinationDocument, "Copy drafting views"))
            {
                transaction.Start();
                var copied = TransfferBetweenProjects.DuplicateElementsAcrossDocuments(sourceDocument, views.Select(x => x.Id).ToList(), destinationDocument);
                transaction.Commit();
                return copied;
            }
        }
    }
}
