using System;
using System.IO;
using System.Net;
using EvriTra.Utilities.WebUtils;

namespace EvriTra.Revit.SmartBrowser.ParameterUtils;

public partial class FamilyUtility
{
    /// <summary>
    /// A family of a cloud library (a web address) is downloaded into the temporary folder:
    /// localPath becomes the downloaded family and typeCatalogPath its type catalog (.txt), when the
    /// library has one. A local family is left as it is.
    /// </summary>
    public static void DownloadFamilyFiles(string url, ref string localPath, ref string typeCatalogPath)
    {
        if (!URLUtils.IsValidURL(url))
        {
            return;
        }
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        string fileName = Uri.UnescapeDataString(Path.GetFileName(new Uri(url).AbsolutePath));
        using (WebClient client = new WebClient())
        {
            localPath = Path.Combine(folder, fileName);
            client.DownloadFile(url, localPath);
            string catalogUrl = Path.ChangeExtension(url, ".txt");
            string catalogPath = Path.ChangeExtension(localPath, ".txt");
            try
            {
                client.DownloadFile(catalogUrl, catalogPath);
                typeCatalogPath = catalogPath;
            }
            catch (WebException)
            {
            }
        }
    }
}
