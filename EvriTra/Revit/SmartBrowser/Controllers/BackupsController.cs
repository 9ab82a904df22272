using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using EvriTra.Revit.SmartBrowser.Interfaces;

namespace EvriTra.Revit.SmartBrowser.Controllers
{
    /// <summary>
    /// The host's numbered backup copies (e.g. "Door.0001.rfa") under the library folders: how many,
    /// how large, and deleting them.
    /// </summary>
    public class BackupsController : IBackupsController
    {
        /// <summary>
        /// Deletes the backup copies of the files that the filter names ("*.rfa", or several joined
        /// by '|', e.g. "*.rvt|*.rte") under rootPath and its sub-folders. Each file that cannot be
        /// deleted is added to the log, which is returned.
        /// </summary>
        public string DeleteBacupFiles(string rootPath, string filter, string log)
        {
            foreach (string file in GetBackupFiles(rootPath, filter))
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    log += string.Format("Backup file '{0}' delete error\r\n", file) + ex.Message + "\r\n";
                }
            }
            return log;
        }

        public string GetBackupsInMB(ObservableCollection<string> rootPath)
        {
            long bytes = rootPath.SelectMany(path => GetBackupFiles(path, "*.rfa")).Sum(file => new FileInfo(file).Length);
            return (bytes / (1024.0 * 1024.0)).ToString("0.00", CultureInfo.CurrentCulture);
        }

        public string GetBackupsNumber(ObservableCollection<string> rootPath)
        {
            return rootPath.SelectMany(path => GetBackupFiles(path, "*.rfa")).Count().ToString(CultureInfo.CurrentCulture);
        }

        private static IEnumerable<string> GetBackupFiles(string rootPath, string filter)
        {
            if (string.IsNullOrEmpty(rootPath) || !Directory.Exists(rootPath))
            {
                return Enumerable.Empty<string>();
            }
            return filter.Split('|')
                .SelectMany(pattern => Directory.GetFiles(rootPath, pattern.Trim(), SearchOption.AllDirectories))
                .Distinct()
                .Where(CommonFunctions.CommonFunctions.CheckIfFileIsBackupFile)
                .ToList();
        }
    }
}
