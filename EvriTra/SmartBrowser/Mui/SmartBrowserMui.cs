/*
 * Routes localization lookups and control-text updates for this assembly through the Ac.Mui
 * Localization helper.
 */
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;

using System.IO.Compression;
using System.Windows;
using System.Windows.Forms;
using Ac.Mui;


namespace EvriTra.SmartBrowser.Mui
{
    public static class SmartBrowserMui
    {
        /// <summary>
        /// Blocking inlining keeps GetExecutingAssembly resolving to this assembly, not to a
        /// caller's assembly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetString(string mlCode, string defaultValue = "")
        {
            return Localization.GetString(Assembly.GetExecutingAssembly(), mlCode, defaultValue);
        }

        public static void SetControlsText(Control container)
        {
            // The container is passed unchanged to Localization.SetControlsText.
            Localization.SetControlsText(container);
        }
    }

    public class SmartBrowserMuiHack { }
}
