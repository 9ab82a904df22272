using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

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

        /// <summary>
        /// Loads one type of a family file into the document (the transaction is the caller's).
        /// </summary>
        public static bool LoadFamilySymbol(Document document, string filePath, string symbolName, IFamilyLoadOptions familyLoadOptions, out FamilySymbol familySymbol)
        {
            return document.LoadFamilySymbol(filePath, symbolName, familyLoadOptions, out familySymbol);
        }

        /// <summary>
        /// Opens the file in the host and makes it the active document.
        /// </summary>
        public static UIDocument OpenAndActivateDocument(UIApplication uiApplication, string filePath)
        {
            return uiApplication.OpenAndActivateDocument(filePath);
        }
    }
}
