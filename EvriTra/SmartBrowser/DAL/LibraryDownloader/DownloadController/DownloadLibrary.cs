/*
 * Downloads the bucket whose id is given at construction into a folder the user picks. A progress
 * window with a cancel button is shown around the download through the shared ApiClient instance.
 */
using System.Windows.Forms;
using EvriTra.Common.UI;
using EvriTra.Revit.SmartBrowser;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.DAL.LibraryDownloader.Interface;
using EvriTra.SmartBrowser.Mui;
using EvriTra.ProgressBar;
using EvriTra.Wpf.Extensions.Base;
using Environment = System.Environment;

namespace EvriTra.SmartBrowser.DAL.LibraryDownloader.DownloadController
{
    /// <summary>
    /// Custom Class.
    /// </summary>
    public class DownloadLibrary : ViewModelBase, IDownloadLibrary
    {
        private string _bucketId;

        private ApiClient ApiClient = ApiClient.GetInstance();

        /// <summary>
        /// Custom constructor.
        /// </summary>
        public DownloadLibrary(string bucketId)
        {
            _bucketId = bucketId;
        }

        /// <summary>
        /// Custom method.
        /// </summary>
        public void ExecuteDownload()
        {
            FolderBrowserDialog folderBrowseDlg = new FolderBrowserDialog();
            folderBrowseDlg.RootFolder = Environment.SpecialFolder.MyComputer;
            // If the dialog is cancelled, nothing is downloaded and no progress window appears.
            if (folderBrowseDlg.ShowDialog() == DialogResult.OK)
            {
                Progress.Show(SmartBrowserMui.GetString("messageDownloadingRFA"), true,
                    new RevitOwnerWindowHandler(), false);
                Progress.ShowCancelButton();
                // The download runs synchronously between showing and hiding the progress window,
                // so the window stays up for its whole duration.
                ApiClient.Buckets().Download(_bucketId, folderBrowseDlg.SelectedPath);
                Progress.HideCancelButton();
                Progress.Hide(true);
            }
        }
    }
}
