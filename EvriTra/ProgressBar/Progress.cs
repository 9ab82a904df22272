using System;
using System.Windows.Forms;

namespace EvriTra.ProgressBar
{
    /// <summary>
    /// The one progress window the add-in shows over the host: a message, a bar (running when
    /// marquee), a comment line for the current step and a cancel button. Long work runs on the
    /// host's thread, so each step lets the window handle its events (a click on cancel).
    /// </summary>
    public static class Progress
    {
        private static Form _form;
        private static Label _message;
        private static Label _comment;
        private static System.Windows.Forms.ProgressBar _bar;
        private static Button _cancel;

        public static bool IsShown
        {
            get { return _form != null && !_form.IsDisposed && _form.Visible; }
        }

        /// <summary>
        /// Whether the window is in front (it is shown and the active window).
        /// </summary>
        public static bool IsVisible
        {
            get { return IsShown && Form.ActiveForm == _form; }
        }

        /// <summary>
        /// Set when the user pressed cancel since the window was last shown.
        /// </summary>
        public static bool WasTerminatedByUser { get; private set; }

        public static void Show(string message, bool isMarquee, bool showCancelButton)
        {
            Show(message, isMarquee, null, showCancelButton);
        }

        public static void Show(string message, bool isMarquee, IWin32Window owner, bool showCancelButton)
        {
            EnsureForm();
            WasTerminatedByUser = false;
            _message.Text = message ?? string.Empty;
            _comment.Text = string.Empty;
            _bar.Style = isMarquee ? ProgressBarStyle.Marquee : ProgressBarStyle.Continuous;
            _cancel.Visible = showCancelButton;
            if (!_form.Visible)
            {
                if (owner != null && owner.Handle != IntPtr.Zero)
                {
                    _form.Show(owner);
                }
                else
                {
                    _form.Show();
                }
            }
            Application.DoEvents();
        }

        public static void Show(bool isMarquee, bool showCancelButton)
        {
            Show(string.Empty, isMarquee, null, showCancelButton);
        }

        public static void ProgressMargue()
        {
            if (_form != null && !_form.IsDisposed)
            {
                _bar.Style = ProgressBarStyle.Marquee;
            }
        }

        public static void ProgressInit(int count)
        {
            EnsureForm();
            _bar.Style = ProgressBarStyle.Continuous;
            _bar.Minimum = 0;
            _bar.Maximum = Math.Max(count, 1);
            _bar.Value = 0;
        }

        public static void ProgressNext()
        {
            if (_form != null && !_form.IsDisposed && _bar.Value < _bar.Maximum)
            {
                _bar.Value++;
                Application.DoEvents();
            }
        }

        public static void SetComment(string comment)
        {
            if (_form != null && !_form.IsDisposed)
            {
                _comment.Text = comment ?? string.Empty;
                Application.DoEvents();
            }
        }

        public static void ShowCancelButton()
        {
            if (_form != null && !_form.IsDisposed)
            {
                _cancel.Visible = true;
            }
        }

        public static void HideCancelButton()
        {
            if (_form != null && !_form.IsDisposed)
            {
                _cancel.Visible = false;
            }
        }

        public static void BringToFront()
        {
            if (IsShown)
            {
                _form.BringToFront();
                _form.Activate();
            }
        }

        public static void Hide()
        {
            Hide(false);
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

        private static void EnsureForm()
        {
            if (_form != null && !_form.IsDisposed)
            {
                return;
            }

            _form = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterScreen,
                ShowInTaskbar = false,
                ControlBox = false,
                Width = 420,
                Height = 160,
            };
            _message = new Label { Left = 12, Top = 10, Width = 380, Height = 20 };
            _bar = new System.Windows.Forms.ProgressBar { Left = 12, Top = 34, Width = 380, Height = 20 };
            _comment = new Label { Left = 12, Top = 60, Width = 380, Height = 40 };
            _cancel = new Button { Text = "Cancel", Left = 312, Top = 100, Width = 80, Visible = false };
            _cancel.Click += (sender, e) => WasTerminatedByUser = true;
            _form.Controls.AddRange(new Control[] { _message, _bar, _comment, _cancel });
        }
    }
}
