/*
 * Declares an empty internal class whose only member is a parameterless constructor.
 */
using EvriTra.SmartBrowser.Common.Cloud.Misc;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
    internal class LoginFailure
    {
        public LoginFailure()
        {
        }
    }
}
