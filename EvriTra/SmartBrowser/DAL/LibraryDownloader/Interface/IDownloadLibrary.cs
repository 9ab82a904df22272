/*
 * Declares a single parameterless action that runs a library download.
 */
namespace EvriTra.SmartBrowser.DAL.LibraryDownloader.Interface
{
    public interface IDownloadLibrary
    {
        void ExecuteDownload();
    }
}
