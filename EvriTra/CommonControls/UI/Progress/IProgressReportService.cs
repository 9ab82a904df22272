using System.Windows.Forms;

namespace EvriTra.CommonControls.UI.Progress
{
    /// <summary>
    /// A progress window for long work: shown with a message (as a running bar when marquee),
    /// commented step by step, and stopped by the user through its cancel button.
    /// </summary>
    public interface IProgressReportService
    {
        void Show(string message = null, bool isMarquee = false, IWin32Window owner = null);
        void Hide(bool canceledByUser = false);
        void BringToFront();
        void ProgressMarque();
        void ProgressInit(int count);
        void ProgressNext();
        void SetComment(string comment);
        void ShowCancelButton();
        bool IsShown();
        bool WasTerminatedByUser();
    }
}
