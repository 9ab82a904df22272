using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using EvriTra.Revit.SmartBrowser.Interfaces;

namespace EvriTra.Revit.SmartBrowser.Controllers
{
    /// <summary>
    /// The host's numbered backup copies (e.g. "Door.0001.rfa") in a library's folders and their
    /// sub-folders: count, size and deletion.
    /// </summary>
    public class BackupsController : IBackupsController
    {
        /// <summary>
        /// Deletes the backup copies matching the filter under the folder and returns the log
        /// with a line for each deleted file.
        /// </summary>
        public string DeleteBacupFiles(string rootPath, string filter, string log)
        {
            foreach (var file in GetBackupFiles(new[] { rootPath }, filter))
            {
                File.Delete(file);
                log += file + System.Environment.NewLine;
            }
            return log;
        }

        public string GetBackupsInMB(ObservableCollection<string> rootPath)
        {
            double bytes = GetBackupFiles(rootPath, "*").Sum(file => new FileInfo(file).Length);
            return (bytes / (1024 * 1024)).ToString("0.##", CultureInfo.InvariantCulture);
        }

        public string GetBackupsNumber(ObservableCollection<string> rootPath)
        {
            return GetBackupFiles(rootPath, "*").Count().ToString(CultureInfo.InvariantCulture);
        }

        private static IEnumerable<string> GetBackupFiles(IEnumerable<string> folders, string filter)
        {
            return (folders ?? Enumerable.Empty<string>())
                .Where(folder => !string.IsNullOrWhiteSpace(folder) && Directory.Exists(folder))
                .Distinct()
                .SelectMany(folder => Directory.GetFiles(folder, filter, SearchOption.AllDirectories))
                .Where(CommonFunctions.CommonFunctions.CheckIfFileIsBackupFile)
                .Distinct();
        }
    }
}
