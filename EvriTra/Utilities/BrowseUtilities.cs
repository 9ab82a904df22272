using System.IO;
using System.Windows.Forms;

namespace EvriTra.Utilities
{
    public static class BrowseUtilities
    {
        /// <summary>
        /// Asks for a file (of the filter, starting in the folder of the given path); the given path
        /// when the user cancels.
        /// </summary>
        public static string BrowseForFilePath(string initialFilePath, string filter)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = filter, CheckFileExists = true })
            {
                if (!string.IsNullOrEmpty(initialFilePath))
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(initialFilePath);
                    dialog.FileName = Path.GetFileName(initialFilePath);
                }
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : initialFilePath;
            }
        }
    }
}
