/*
 * Kinds of browser library: local, company, or one at a file location.
 */
namespace EvriTra.SmartBrowser.Models
{
    public enum BrowserLibraryType
    {
        Local,
        Company,
        FileLocation
    }
}
