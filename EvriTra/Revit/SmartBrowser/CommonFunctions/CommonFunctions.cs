using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using System.Windows.Forms;
using EvriTra.Revit.SmartBrowser.Properties;
using EvriTra.SmartBrowser.Models.BrowserSettings.Obsolete;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Utilities.AppDomainUtils;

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
        /// The host type of a family as the library shows it: "Wall based" rather than "Wall"; a
        /// point (unhosted) family has none.
        /// </summary>
        public static string CorrectBasedMessage(string hostType)
        {
            if (string.IsNullOrWhiteSpace(hostType) || hostType.Trim() == "Point")
            {
                return string.Empty;
            }
            string text = hostType.Trim();
            return text.EndsWith(" based", StringComparison.OrdinalIgnoreCase) ? text : text + " based";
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

        /// <summary>
        /// The user's library configuration (XMLDataLoadConfiguration.xml); an empty one when none
        /// is saved yet.
        /// </summary>
        public static DataLoadConfigurationFields GetXMLConfiguration()
        {
            var configuration = ReadConfiguration(SBGlobalConstants.File_XMLDataLoadConfigurationFile) ?? new DataLoadConfigurationFields();
            if (configuration.PngDwfxStorageLocations == null)
            {
                configuration.PngDwfxStorageLocations = new List<DataLoadPNGDWFXLocations>();
            }
            return configuration;
        }

        /// <summary>
        /// The company's library configuration (XMLCompanyDataLoadConfiguration.xml); null when
        /// none is saved.
        /// </summary>
        public static DataLoadConfigurationFields GetXMLConfigurationCompany()
        {
            return ReadConfiguration(SBGlobalConstants.File_XMLDataLoadConfigurationCompanyFile);
        }

        private static DataLoadConfigurationFields ReadConfiguration(string fileName)
        {
            try
            {
                var configuration = (DataLoadConfigurationFields)ApplicationData.DeserializeXml(typeof(DataLoadConfigurationFields), fileName,
                    Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90);
                if (configuration != null && configuration.Paths == null)
                {
                    configuration.Paths = new List<string>();
                }
                return configuration;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The library files of the configuration grouped by their folder: folder to file names.
        /// Files that no longer exist are left out, folders keep their place.
        /// </summary>
        public static Dictionary<string, List<string>> GetDirectoryFiles(DataLoadConfigurationFields configuration)
        {
            var directoryFiles = new Dictionary<string, List<string>>();
            if (configuration == null || configuration.Paths == null)
            {
                return directoryFiles;
            }

            foreach (var path in configuration.Paths.Where(p => !string.IsNullOrWhiteSpace(p)))
            {
                var directory = Path.GetDirectoryName(path);
                if (string.IsNullOrEmpty(directory))
                {
                    continue;
                }
                if (!directoryFiles.ContainsKey(directory))
                {
                    directoryFiles.Add(directory, new List<string>());
                }
                var fileName = Path.GetFileName(path);
                if (InputOutputUtilities.FileExists(path) && !directoryFiles[directory].Contains(fileName))
                {
                    directoryFiles[directory].Add(fileName);
                }
            }
            return directoryFiles;
        }

        /// <summary>
        /// Splits the current library path into its folder and file name.
        /// </summary>
        public static void GetCurrentDirectory(string path, ref string currentDirectory, ref string currentFile)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }
            currentDirectory = Path.GetDirectoryName(path);
            currentFile = Path.GetFileName(path);
        }

        public static void GetCurrentDirectoryCompany(string path, ref string currentDirectory, ref string currentFile)
        {
            GetCurrentDirectory(path, ref currentDirectory, ref currentFile);
        }

        /// <summary>
        /// The family files under the root folder (archive folders and backup copies left out) and
        /// their overall size in megabytes. False when there are none.
        /// </summary>
        public static bool CollectRfaFilePathsFromRootPath(string rootPath, ref HashSet<string> rfaFilePaths, ref string overallSize)
        {
            rfaFilePaths = new HashSet<string>(CollectFilesByPattern(new[] { rootPath }, "*.rfa"), StringComparer.OrdinalIgnoreCase);
            if (rfaFilePaths.Count == 0)
            {
                return false;
            }
            long bytes = rfaFilePaths.Sum(f => new FileInfo(f).Length);
            overallSize = (bytes / (1024.0 * 1024.0)).ToString("0.##", CultureInfo.InvariantCulture);
            return true;
        }

        /// <summary>
        /// True when the browser reads the user's libraries, false when the company's
        /// (XMLDataLocationFile.xml, the user's by default).
        /// </summary>
        public static bool DefineIfFamiliesShouldBeReadFromLocalMachine()
        {
            try
            {
                var location = (XMLLocation)ApplicationData.DeserializeXml(typeof(XMLLocation), SBGlobalConstants.File_XMLDataLocationFile,
                    Resources.ApplicationData_ProductG90, Resources.ApplicationData_SubProductG90);
                return location == null || location.FromUserLocations;
            }
            catch
            {
                return true;
            }
        }

        public static string GetCurrentXMLFilePath()
        {
            return GetXMLConfiguration().Path;
        }

        public static string GetCurrentXMLFilePathCompany()
        {
            return GetXMLConfigurationCompany()?.Path ?? string.Empty;
        }

        /// <summary>
        /// The table the parameter grid shows: parameter, value, and whether it is an instance or
        /// shared parameter.
        /// </summary>
        public static void InitializeParametersDT(ref DataTable parametersDT)
        {
            parametersDT = new DataTable("Parameters");
            parametersDT.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderParameterName"), typeof(string));
            parametersDT.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderParameterValue"), typeof(string));
            parametersDT.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderInstance"), typeof(bool));
            parametersDT.Columns.Add(Ac.Mui.Localization.GetString("columnHeaderShared"), typeof(bool));
        }

        /// <summary>
        /// Fills the search combo boxes: what to search in (family name, type, parameter name or
        /// value, version) and how to compare.
        /// </summary>
        public static void PopulateSearchFields(ComboBox comboBoxFilterTerm, ComboBox comboBoxSearchType, ComboBox comboBoxFilterTermAnd, ComboBox comboBoxSearchTypeAnd)
        {
            var searchTypes = new object[] { SBGlobalConstants.FamilyName, SBGlobalConstants.FamilyType, SBGlobalConstants.ParameterName, SBGlobalConstants.ParameterValue, SBGlobalConstants.VersionValue };
            var conditions = new object[]
            {
                SBGlobalConstants.contains, SBGlobalConstants.doesNotContain, SBGlobalConstants.equals, SBGlobalConstants.doesNotEqual,
                SBGlobalConstants.beginsWith, SBGlobalConstants.doesNotBeginWith, SBGlobalConstants.endsWith, SBGlobalConstants.doesNotEndWith,
                SBGlobalConstants.isGreaterThan, SBGlobalConstants.isGreaterThanOrEqualsTo, SBGlobalConstants.isLessThan, SBGlobalConstants.isLessThanOrEqualsTo
            };
            foreach (var comboBox in new[] { comboBoxSearchType, comboBoxSearchTypeAnd })
            {
                comboBox.Items.Clear();
                comboBox.Items.AddRange(searchTypes);
                comboBox.SelectedIndex = 0;
            }
            foreach (var comboBox in new[] { comboBoxFilterTerm, comboBoxFilterTermAnd })
            {
                comboBox.Items.Clear();
                comboBox.Items.AddRange(conditions);
                comboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Shows the parameters of the type chosen in the combo box. In reload mode the rows whose
        /// value differs from the project's family are marked.
        /// </summary>
        public static void PopulateDataGridView(ref DataTable parametersDT, ComboBox comboBoxType, Dictionary<string, List<ParameterData>> typesParameters, DataGridView dataGridView, bool familyReloadMode)
        {
            if (parametersDT == null)
            {
                InitializeParametersDT(ref parametersDT);
            }
            parametersDT.Rows.Clear();
            List<ParameterData> parameters = null;
            if (comboBoxType.SelectedItem != null && typesParameters != null)
            {
                typesParameters.TryGetValue(comboBoxType.SelectedItem.ToString(), out parameters);
            }
            var differentRows = new List<int>();
            if (parameters != null)
            {
                foreach (var parameter in parameters.OrderBy(p => p.ParameterName))
                {
                    parametersDT.Rows.Add(parameter.ParameterName, parameter.ParameterValue, parameter.ParameterIsInstance, parameter.isShared);
                    var comparision = parameter.comparisionResult;
                    if (familyReloadMode && comparision != null && (comparision.differentTypeParameterValue || comparision.differentParameterNotFound
                        || comparision.differentIsInstance || comparision.differentIsShared || comparision.differentParameterGroup || comparision.differentParameterType))
                    {
                        differentRows.Add(parametersDT.Rows.Count - 1);
                    }
                }
            }
            dataGridView.DataSource = parametersDT;
            foreach (var row in differentRows)
            {
                if (row < dataGridView.Rows.Count)
                {
                    dataGridView.Rows[row].DefaultCellStyle.BackColor = EvriTra.Wpf.Styles.SharedResourcesExtensions.GetColor(EvriTra.Wpf.Styles.ThemeResourceKey.ErrorBrush);
                }
            }
        }
    }
}
