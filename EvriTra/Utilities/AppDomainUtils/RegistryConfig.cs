/*
 * Reads and writes string values under a per-application key in the current user's registry hive.
 */
using Microsoft.Win32;

namespace EvriTra.Utilities.AppDomainUtils
{
    /// <summary>
    /// Last-used values of an application, kept under HKEY_CURRENT_USER\Software\&lt;application&gt;.
    /// </summary>
    public static class RegistryConfig
    {
        public static string LoadLastValue(string application, string name, string defaultValue)
        {
            // OpenSubKey returns null for a missing key; key? then yields null, and the default is
            // returned.
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\" + application))
            {
                // A stored value that is not a string also falls back to the default.
                return key?.GetValue(name) as string ?? defaultValue;
            }
        }

        public static void SaveLastValue(string application, string name, string value)
        {
            // CreateSubKey opens the key or creates it when missing.
            using (var key = Registry.CurrentUser.CreateSubKey(@"Software\" + application))
            {
                key.SetValue(name, value);
            }
        }
    }
}
