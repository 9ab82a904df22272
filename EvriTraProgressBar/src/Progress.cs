using System.Windows.Forms;

namespace EvriTra.ProgressBar
{
    /// <summary>
    /// The one progress window the add-in shows over the host.
    /// </summary>
    public static class Progress
    {
        private static Form _form;

        public static bool IsShown
        {
            get { return _form != null && !_form.IsDisposed && _form.Visible; }
        }

        /// <summary>
        /// Hides the window; with dispose it is also closed, and the next Show makes a new one.
        /// </summary>
        public static void Hide(bool dispose)
        {
            if (_form == null || _form.IsDisposed)
            {
                return;
            }
            _form.Hide();
            if (dispose)
            {
                _form.Dispose();
                _form = null;
            }
        }
    }
}
