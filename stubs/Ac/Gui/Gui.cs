// Stand-in for the maker's Ac.Gui library: the link launcher (it records and prints the address and
// opens nothing, so nothing leaves the machine) and the exception box (it prints the exception).
namespace Ac.Gui.Controls
{
    public static class HttpLinkLauncher
    {
        /// <summary>Stand-in only: the addresses asked for, in order.</summary>
        public static List<string> OpenedLinks { get; } = new List<string>();

        public static void OpenLink(string url)
        {
            OpenedLinks.Add(url);
            Console.WriteLine("[HttpLinkLauncher] " + url);
        }
    }
}

namespace Ac.Gui.Forms
{
    public static class ExceptionHandler
    {
        public static void Show(Exception exception)
        {
            Console.WriteLine("[ExceptionHandler] " + exception);
        }
    }
}
