/*
 * Contract for finding, measuring and deleting the numbered backup copies beneath library folders.
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.Interfaces
{
    public interface IBackupsController
    {
        /// <summary>
        /// Returns the incoming log with any delete failures appended.
        /// </summary>
        string DeleteBacupFiles(string rootPath, string filter, string log);
        string GetBackupsInMB(ObservableCollection<string> rootPath);
        string GetBackupsNumber(ObservableCollection<string> rootPath);
    }
}
