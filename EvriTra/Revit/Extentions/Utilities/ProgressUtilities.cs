/*
 * Thin static wrappers over one shared progress window that show it, set its step count, update
 * its text, advance it and hide it.
 */
using EvriTra.ProgressBar;

namespace EvriTra.Revit.Extentions.Utilities
{
    /// <summary>
    /// A counted progress over the add-in's progress window: a title, a status line for the whole
    /// run and a comment for the current step.
    /// </summary>
    public static class ProgressUtilities
    {
        public static void ShowProgressWithInit(string title, int count, bool showCancelButton, bool bringToFront)
        {
            // The window is shown before its counter is set to count.
            Progress.Show(title, false, showCancelButton);
            Progress.ProgressInit(count);
            if (bringToFront)
            {
                Progress.BringToFront();
            }
        }

        public static void Show(string title)
        {
            Progress.Show(title, false, false);
        }

        public static void InitCounter(int count)
        {
            Progress.ProgressInit(count);
        }

        /// <summary>
        /// Writes through the same call as SetComment, so status and comment land in one place.
        /// </summary>
        public static void SetStatus(string status)
        {
            Progress.SetComment(status);
        }

        public static void SetComment(string comment, bool bringToFront = false)
        {
            Progress.SetComment(comment);
            if (bringToFront)
            {
                Progress.BringToFront();
            }
        }

        /// <summary>
        /// Advances the counter by one of the steps set by InitCounter or ShowProgressWithInit;
        /// bringToFront also raises the window.
        /// </summary>
        public static void IncrementProgressCounter(bool bringToFront = false)
        {
            Progress.ProgressNext();
            if (bringToFront)
            {
                Progress.BringToFront();
            }
        }

        public static void Hide()
        {
            Progress.Hide();
        }
    }
}
