using System.Windows.Forms;

namespace EvriTra.Revit.Extentions.Utilities
{
    public static class FamilySymbolUtilities
    {
        /// <summary>
        /// The characters the host refuses in family, type and parameter names.
        /// </summary>
        public static readonly char[] ProhibitedCharacters = { '\\', ':', '{', '}', '[', ']', '|', ';', '<', '>', '?', '`', '~' };

        /// <summary>
        /// True for a name the host accepts: not blank and without a prohibited character. With
        /// showMessage the user is told why a name is refused (the messages given).
        /// </summary>
        public static bool CheckForValidName(string name, bool showMessage, string emptyNameMessage, string invalidSymbolsMessage)
        {
            string message = null;
            if (string.IsNullOrWhiteSpace(name))
            {
                message = emptyNameMessage;
            }
            else if (name.IndexOfAny(ProhibitedCharacters) >= 0)
            {
                message = invalidSymbolsMessage + " " + new string(ProhibitedCharacters);
            }
            if (message != null && showMessage)
            {
                MessageBox.Show(message, EvriTra.Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return message == null;
        }
    }
}
