namespace EvriTra.SmartBrowser.Common.Cloud.Models
{
    /// <summary>
    /// A sign-in session started by the add-in and completed in the browser.
    /// </summary>
    public class AuthorizationSession
    {
        public string sessionId;
    }
}
