/*
 * Calls Preloader.Load whenever an instance is constructed; the static Load method creates one and
 * discards it.
 */
using EvriTra.Wpf.Preload;

namespace EvriTra.SmartBrowser.Wpf.Styles
{
    public class SmartBrowserWpfStylesHack
    {
        public SmartBrowserWpfStylesHack()
        {
            Preloader.Load();
        }

        public static void Load()
        {
            _ = new SmartBrowserWpfStylesHack();
        }
    }
}
