/*
 * Adds a bearer token from a shared AuthCredentials instance to each outgoing request and sends it
 * through an HttpClientHandler. If the server answers 401, the handler asks the credentials to
 * refresh once and, on success, re-sends the same request with the new token. setCredentials swaps
 * the credentials object used by all later sends. Refresh and Logout pass session changes on to
 * the ApiClient singleton.
 */
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace EvriTra.SmartBrowser.Common.Cloud.Handlers
{
    public class SessionHandler: DelegatingHandler
    {
        private AuthCredentials credentials = new AuthCredentials();

        public SessionHandler()
        {
            this.InnerHandler = new HttpClientHandler();
        }

        public void setCredentials(AuthCredentials credentials)
        {
            this.credentials = credentials;
        }

        /// <summary>
        /// ApiClient is notified only when the token exchange succeeds. On failure nothing happens.
        /// </summary>
        public void Refresh()
        {
            if (credentials.Refresh())
            {
                ApiClient.GetInstance().LoggedIn();
            }
        }

        public void Logout()
        {
            // Sends the current refresh token to the auth client. This method does not clear the
            // local credentials.
            ApiClient.GetInstance().Auth().Logout(credentials.refresh_token);
        }

        private void setRequestHeader(HttpRequestMessage request)
        {
            // Removing the header first keeps a single Authorization value when the same request
            // is sent a second time after a refresh.
            request.Headers.Remove("Authorization");
            request.Headers.Add("Authorization", "bearer " + credentials.access_token);
        }

        protected async override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            setRequestHeader(request);

            var response = base.SendAsync(request, cancellationToken).Result;

            // Because of short-circuiting, a refresh is attempted only on a 401. At most one retry
            // follows, and a failed refresh returns the original 401.
            if (response.StatusCode == HttpStatusCode.Unauthorized && this.credentials.Refresh())
            {
                setRequestHeader(request);

                // The rejected response is disposed before it is replaced by the retry's response.
                response.Dispose();

                response = base.SendAsync(request, cancellationToken).Result;
            }

            return response;
        }
    }
}
