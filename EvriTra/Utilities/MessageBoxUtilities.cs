using System.Windows.Forms;
using EvriTra.Utilities.AppDomainUtils;

namespace EvriTra.Utilities
{
    /// <summary>
    /// Messages titled with the running add-in's name.
    /// </summary>
    public static class MessageBoxUtilities
    {
        public static DialogResult ShowText(string text, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// With topMost the message stays above the host's windows; with showCaption it is titled
        /// with the add-in's name.
        /// </summary>
        public static DialogResult ShowMessage1(string text, MessageBoxIcon icon, bool topMost = false, bool showCaption = true)
        {
            string caption = showCaption ? ConfigAppDomain.GetComponentDisplayName() : string.Empty;
            if (topMost)
            {
                using (Form owner = new Form { TopMost = true })
                {
                    return MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, icon);
                }
            }
            return MessageBox.Show(text, caption, MessageBoxButtons.OK, icon);
        }
    }
}
