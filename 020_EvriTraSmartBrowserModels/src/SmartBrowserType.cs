namespace EvriTra.SmartBrowser.Models
{
    public enum SmartBrowserType
    {
        /// <summary>
        /// App is zero, so it is the value of any unset SmartBrowserType.
        /// </summary>
        App,
        Free,
        Simple,
        Distributor,
        Power,
        Pro,
        LibraryManager
    }
}
