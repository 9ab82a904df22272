using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.CommonFunctions
{
    /// <summary>
    /// File collection and library-version checks shared by the library readers.
    /// </summary>
    public static class CommonFunctions
    {
        private static readonly Regex _backupFilePattern = new Regex(@"\.\d{4}\.(rfa|rvt|rte|rft)$", RegexOptions.IgnoreCase);

        /// <summary>
        /// The files matching the pattern in the folders and all their sub-folders, each once,
        /// leaving out archive folders and the host's backup copies. Missing folders are skipped.
        /// </summary>
        public static List<string> CollectFilesByPattern(IEnumerable<string> folders, string pattern)
        {
            var files = new List<string>();
            if (folders == null)
            {
                return files;
            }

            foreach (var folder in folders.Where(f => !string.IsNullOrWhiteSpace(f) && Directory.Exists(f)).Distinct())
            {
                foreach (var file in Directory.GetFiles(folder, pattern, SearchOption.AllDirectories))
                {
                    if (!IsFromArchiveFolder(file) && !CheckIfFileIsBackupFile(file) && !files.Contains(file))
                    {
                        files.Add(file);
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// True when a folder on the file's path is an archive folder (its name contains "archive").
        /// </summary>
        public static bool IsFromArchiveFolder(string filePath)
        {
            var directory = Path.GetDirectoryName(filePath) ?? string.Empty;
            return directory.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries)
                .Any(folder => folder.IndexOf("archive", StringComparison.OrdinalIgnoreCase) >= 0);
        }

        /// <summary>
        /// True for the host's numbered backup copies, e.g. "Door.0001.rfa".
        /// </summary>
        public static bool CheckIfFileIsBackupFile(string filePath)
        {
            return !string.IsNullOrEmpty(filePath) && _backupFilePattern.IsMatch(filePath);
        }

        /// <summary>
        /// True when the library information is missing or written by an older library format
        /// than SBGlobalConstants.XML_Version.
        /// </summary>
        public static bool CheckIfXmlIsOldVersion(XmlInformation xmlInformation)
        {
            if (xmlInformation == null || string.IsNullOrWhiteSpace(xmlInformation.Version))
            {
                return true;
            }

            if (double.TryParse(xmlInformation.Version, NumberStyles.Float, CultureInfo.InvariantCulture, out var version)
                && double.TryParse(SBGlobalConstants.XML_Version, NumberStyles.Float, CultureInfo.InvariantCulture, out var current))
            {
                return version < current;
            }
            return xmlInformation.Version != SBGlobalConstants.XML_Version;
        }
    }
}
