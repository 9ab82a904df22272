/*
 * Declares an empty public class with no members or behavior.
 */
namespace EvriTra.SmartBrowser.UI
{
    public class SmartBrowserUIHack
    {
    }
}
