using System.Windows.Forms;

namespace EvriTra.CommonControls.UI.Progress
{
    /// <summary>
    /// The progress service over the add-in's one progress window (EvriTra.ProgressBar.Progress).
    /// </summary>
    public class ProgressDialogService : IProgressReportService
    {
        public void Show(string message = null, bool isMarquee = false, IWin32Window owner = null)
        {
            EvriTra.ProgressBar.Progress.Show(message, isMarquee, owner, false);
        }

        public void Hide(bool canceledByUser = false)
        {
            EvriTra.ProgressBar.Progress.Hide();
        }

        public void BringToFront()
        {
            EvriTra.ProgressBar.Progress.BringToFront();
        }

        public void ProgressMarque()
        {
            EvriTra.ProgressBar.Progress.ProgressMargue();
        }

        public void ProgressInit(int count)
        {
            EvriTra.ProgressBar.Progress.ProgressInit(count);
        }

        public void ProgressNext()
        {
            EvriTra.ProgressBar.Progress.ProgressNext();
        }

        public void SetComment(string comment)
        {
            EvriTra.ProgressBar.Progress.SetComment(comment);
        }

        public void ShowCancelButton()
        {
            EvriTra.ProgressBar.Progress.ShowCancelButton();
        }

        public bool IsShown()
        {
            return EvriTra.ProgressBar.Progress.IsShown;
        }

        public bool WasTerminatedByUser()
        {
            return EvriTra.ProgressBar.Progress.WasTerminatedByUser;
        }
    }
}
