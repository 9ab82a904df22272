using System.IO;
using EvriTra.Utilities;
using EvriTra.Utilities.WebUtils;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils;

public partial class FamilyUtility
{
    /// <summary>
    /// For a family in a cloud library (a URL): downloads the family file into the temp folder
    /// (localRfaPath) and its type catalog beside it when there is one (familyFilePath). A local
    /// file, or a failed download, leaves localRfaPath as it was.
    /// </summary>
    public static void DownloadFamilyFiles(string url, ref string localRfaPath, ref string familyFilePath)
    {
        if (string.IsNullOrEmpty(url) || InputOutputUtilities.FileExists(url) || !URLUtils.IsValidURL(url))
        {
            return;
        }
        string localPath = InputOutputUtilities.GetTempPath() + URLUtils.LastPart(url);
        if (!URLUtils.DownloadFile(url, localPath))
        {
            return;
        }
        localRfaPath = localPath;
        string catalogUrl = url.Substring(0, url.Length - Path.GetExtension(url).Length) + ".txt";
        string catalogPath = Path.ChangeExtension(localPath, ".txt");
        if (URLUtils.FileExists(catalogUrl) && URLUtils.DownloadFile(catalogUrl, catalogPath))
        {
            familyFilePath = catalogPath;
        }
    }
}
