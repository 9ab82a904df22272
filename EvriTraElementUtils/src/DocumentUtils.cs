using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace EvriTra.ElementUtils
{
    public static class DocumentUtils
    {
        /// <summary>
        /// The document of the path if the application has it open (opened is then true), else the
        /// document opened from the file.
        /// </summary>
        public static Document FindOrOpenDocument(string filePath, Application application, ref bool opened)
        {
            Document document = application.Documents.FirstOrDefault(d => string.Equals(d.PathName, filePath, StringComparison.OrdinalIgnoreCase));
            opened = document != null;
            return document ?? application.OpenDocumentFile(filePath);
        }

        public static void DeleteElement(Document document, ElementId elementId)
        {
            document.Delete(elementId);
        }
    }
}
