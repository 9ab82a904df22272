/*
 * Outcomes of a read: it succeeded, failed, or was canceled.
 */
namespace EvriTra.SmartBrowser.DAL.LibraryReaders.RfaFilesReader
{
    public enum ReadStatus
    {
        Success,
        Failed,
        Canceled
    }
}
