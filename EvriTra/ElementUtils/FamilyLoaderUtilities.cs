using Autodesk.Revit.DB;
using EvriTra.ElementExtentions.FamilyLoaderOptions;
using EvriTra.Revit.SmartBrowser.ParameterUtils;
using EvriTra.Utilities;

namespace EvriTra.ElementUtils
{
    public static class FamilyLoaderUtilities
    {
        /// <summary>
        /// Loads a family file (a cloud one is downloaded first, and the download deleted after)
        /// into the document, overwriting a family of the same name and its parameter values. The
        /// transaction is the caller's.
        /// </summary>
        public static bool LoadOverwriteCloudFamily(Document document, string path, out Family loadedFamily)
        {
            string localRfaPath = path;
            string familyFilePath = string.Empty;
            FamilyUtility.DownloadFamilyFiles(path, ref localRfaPath, ref familyFilePath);
            try
            {
                return document.LoadFamily(localRfaPath, new SBFamilyLoadOptionsOvewrite(), out loadedFamily);
            }
            finally
            {
                if (localRfaPath != path)
                {
                    InputOutputUtilities.DeleteFile(localRfaPath);
                    InputOutputUtilities.DeleteFile(familyFilePath);
                }
            }
        }
    }
}
