using System.IO;
using System.Windows.Forms;

namespace EvriTra.Utilities
{
    public static class FileNameUtils
    {
        /// <summary>
        /// True for a name that is not blank and holds no character a file name cannot hold; with
        /// showMessage the user is told why a name is refused.
        /// </summary>
        public static bool IsFileNameValid(string fileName, bool showMessage = false)
        {
            bool valid = !string.IsNullOrWhiteSpace(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                         && fileName.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) < 0;
            if (!valid && showMessage)
            {
                MessageBox.Show(string.IsNullOrWhiteSpace(fileName) ? Ac.Mui.Localization.GetString("messageEmptyName")
                                                                     : Ac.Mui.Localization.GetString("messageInvalidFileName"),
                                ConfigAppDomainName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return valid;
        }

        private static string ConfigAppDomainName()
        {
            return AppDomainUtils.ConfigAppDomain.GetComponentDisplayName();
        }
    }
}
