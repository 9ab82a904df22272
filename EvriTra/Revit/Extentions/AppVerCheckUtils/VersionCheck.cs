using System;
using System.IO;
using System.Net;

namespace EvriTra.Revit.Extentions.AppVerCheckUtils
{
    /// <summary>
    /// Asks the update service whether a newer build of a package is out. The service address is the
    /// setting EVRITRA_UPDATE_SERVICE_URL (an environment variable); with no address set no check is
    /// made. The service answers with the latest version ("major.minor.build") on its first line and
    /// the download page on its second.
    /// </summary>
    public static class VersionCheck
    {
        public const string UpdateServiceSetting = "EVRITRA_UPDATE_SERVICE_URL";

        public static bool IsUpdateRequiredForCurrentBuild(string appId, ref string updateLocation, string packageId, int versionMinor, int versionMajor, int versionBuild)
        {
            string service = Environment.GetEnvironmentVariable(UpdateServiceSetting);
            if (string.IsNullOrWhiteSpace(service))
            {
                return false;
            }

            try
            {
                var current = new Version(versionMajor, versionMinor, versionBuild);
                string address = service + (service.Contains("?") ? "&" : "?")
                    + "app=" + Uri.EscapeDataString(appId ?? "")
                    + "&package=" + Uri.EscapeDataString(packageId ?? "")
                    + "&version=" + current;

                var request = WebRequest.Create(address);
                request.Timeout = 5000;
                string[] answer;
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    answer = reader.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                }

                if (answer.Length > 0 && Version.TryParse(answer[0].Trim(), out Version latest) && latest > current)
                {
                    if (answer.Length > 1)
                    {
                        updateLocation = answer[1].Trim();
                    }
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// The label of the update command; a package of several components names itself.
        /// </summary>
        public static string GetUpdateFunctionName(int componentCount, string packageDisplayName)
        {
            string update = Ac.Mui.Localization.GetString("commandUpdate", "Update");
            return componentCount > 1 ? update + " " + packageDisplayName : update;
        }
    }
}
