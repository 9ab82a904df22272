using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Constants;
using System.Net.Http;

namespace EvriTra.SmartBrowser.Common.Cloud.Clients
{
    /// <summary>
    /// Sign-in service (GlobalConstants.AuthApiUrl): sign-in sessions completed in the browser,
    /// tokens and sign-out. Its requests carry no bearer token.
    /// </summary>
    public class AuthClient
    {
        private static AuthClient _instance;

        public static AuthClient GetInstance()
        {
            return _instance ??= new AuthClient();
        }

        private static string Url(string route) => GlobalConstants.AuthApiUrl + "/oauth/" + route;

        /// <summary>
        /// Starts a session; the user completes it at {SBApiUrl}/oauth/login?sessionId=.
        /// </summary>
        public ApiResponse<AuthorizationSession> StartAuthorizationSession()
        {
            return ApiClient.GetInstance().Send<AuthorizationSession>(HttpMethod.Post, Url("sessions"), new { }, noAuth: true);
        }

        /// <summary>
        /// Unauthorized while the session is not completed; then the tokens it granted.
        /// </summary>
        public ApiResponse<AuthCredentials> CheckAuthorizationSessionStatus(string sessionId)
        {
            return ApiClient.GetInstance().Send<AuthCredentials>(HttpMethod.Get, Url("sessions/" + Uri.EscapeDataString(sessionId)), noAuth: true);
        }

        public ApiResponse<AuthCredentials> Login(string email, string password)
        {
            return ApiClient.GetInstance().Send<AuthCredentials>(HttpMethod.Post, Url("token"), new { email, password }, noAuth: true);
        }

        public ApiResponse<AuthCredentials> Refresh(string refresh_token)
        {
            return ApiClient.GetInstance().Send<AuthCredentials>(HttpMethod.Post, Url("token"), new { refresh_token }, noAuth: true);
        }

        public ApiResponse<string> Logout(string refresh_token)
        {
            return ApiClient.GetInstance().Send<string>(HttpMethod.Post, Url("logout"), new { refresh_token }, noAuth: true);
        }
    }
}
