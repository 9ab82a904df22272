/*
 * Opens a Revit family file and, when a type catalog file sits beside it, also reads that catalog.
 * The provider uses the UI application held by the container it was given. It returns one result
 * object that carries either the opened document with its optional catalog, or the message of any
 * exception that was thrown.
 */
using Autodesk.Revit.DB;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.SmartBrowser.Mui;
using EvriTra.ElementUtils.TypeCatalogUtilities;
using EvriTra.ElementExtentions;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.Utilities;
using static EvriTra.ElementUtils.TypeCatalogUtilities.TypeCatalogInfo;

#pragma warning disable 618

namespace EvriTra.SmartBrowser.DAL.Services
{
    public class FamilyRfaDocumentProviderResult
    {
        public Document Doc { get; private set; }
        public TypeCatalogInfo TypeCatalogInfo { get; private set; }
        public string ErrorMessage { get; set; }

        public FamilyRfaDocumentProviderResult(Document doc, TypeCatalogInfo typeCatalogInfo)
        {
            Doc = doc;
            TypeCatalogInfo = typeCatalogInfo;
        }

        public FamilyRfaDocumentProviderResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }
    }

    public class FamilyRfaDocumentProvider
    {
        private DocumentContainer _docH;

        public FamilyRfaDocumentProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        /// <summary>
        /// Looks for a .txt file with the same name as the family file, e.g. C:\Lib\Door.rfa checks
        /// for C:\Lib\Door.txt. Without it the file is opened directly. With it, FamilyUtility
        /// opens the document, and the catalog is parsed only if the family's category passes the
        /// type catalog check. Returns null when no document was produced, and an error result when
        /// an exception is thrown.
        /// </summary>
        public FamilyRfaDocumentProviderResult Open(string path)
        {
            FamilyRfaDocumentProviderResult resultNew = null;
            try
            {
                Document document = null;

                LoggingUtilities.WriteToLogFileMessage(
                    SmartBrowserMui.GetString("messageOpeningFile", ""), path);

                TypeCatalogInfo typeCatalog = null;
                if (!InputOutputUtilities.FileExists(System.IO.Path.ChangeExtension(path, ".txt")))
                {
                    document = _docH.UiApp.Application.OpenDocumentFile(path);
                }
                else
                {
                    var service = new FamilyUtility
                    {
                        UIApp = _docH.UiApp
                    };

                    document = service.GetFamilyDocumentForFamilyWithTXT(path);

                    if (FamilyUtility.CheckIfCategoryIsValidForTypeCatalogExport(document.OwnerFamily.FamilyCategoryId))
                        typeCatalog = ExtractParameterNamesAndTypeNamesFromTypeCatalogFile(System.IO.Path.ChangeExtension(path, ".txt"));
                }

                if (document != null)
                    resultNew = new FamilyRfaDocumentProviderResult(document, typeCatalog);
            }
            catch (System.Exception e)
            {
                resultNew = new FamilyRfaDocumentProviderResult(e.Message);
            }

            return resultNew;
        }
    }
}
