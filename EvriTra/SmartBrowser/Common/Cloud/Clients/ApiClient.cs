using EvriTra.Common.Authorization;
using EvriTra.Revit.SmartBrowser.LoggerUtilities;
using EvriTra.Common.Events.ExternalApplication;
using EvriTra.SmartBrowser.Common.Cloud.Clients.BucketClients;
using EvriTra.SmartBrowser.Common.Cloud.Handlers;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.SmartBrowser.Common.Constants;
using EvriTra.SmartBrowser.Common.Properties;
using Newtonsoft.Json;
using Prism.Events;
using System.Net.Http;
using System.Text;

namespace EvriTra.SmartBrowser.Common.Cloud.Clients
{
    /// <summary>
    /// The signed-in session with the cloud library service, and the HTTP requests of all its
    /// clients. Requests go to GlobalConstants.SBApiUrl (sign-in to AuthApiUrl) through
    /// RequestErrorHandler and SessionHandler, which adds the bearer token and refreshes it once.
    /// </summary>
    public class ApiClient : IRefreshLogin
    {
        private static ApiClient _instance;

        private readonly AuthCredentials _credentials = new AuthCredentials();
        private readonly SessionHandler _sessionHandler = new SessionHandler();
        private readonly HttpClient _httpClient;
        private readonly HttpClient _anonymousHttpClient = new HttpClient(new RequestErrorHandler(new HttpClientHandler()));
        private IEventAggregator _eventAggregator;
        private Logger _logger;

        public User CurrentUser { get; private set; }

        public bool IsLoggedIn => CurrentUser != null;

        private ApiClient()
        {
            _sessionHandler.setCredentials(_credentials);
            _httpClient = new HttpClient(new RequestErrorHandler(_sessionHandler));
        }

        public static ApiClient GetInstance()
        {
            return _instance ??= new ApiClient();
        }

        /// <summary>
        /// Sign-in and sign-out are published through this aggregator.
        /// </summary>
        public ApiClient SetEventAggregator(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            return this;
        }

        /// <summary>
        /// Signed-in requests the service refuses, or that fail to go through, are written to this
        /// log (not the sign-in service's answers, whose 401 means a session still pending).
        /// </summary>
        public ApiClient SetLogger(Logger logger)
        {
            _logger = logger;
            return this;
        }

        public AuthClient Auth() => AuthClient.GetInstance();

        public BucketClient Buckets() => BucketClient.GetInstance();

        public OrganizationClient Organizations() => OrganizationClient.GetInstance();

        public WorkspaceClient Workspaces() => WorkspaceClient.GetInstance();

        /// <summary>
        /// Signs in with the tokens of a completed sign-in session.
        /// </summary>
        public void Login(AuthCredentials data)
        {
            _credentials.access_token = data.access_token;
            _credentials.refresh_token = data.refresh_token;
            LoggedIn();
        }

        /// <summary>
        /// Signs in with e-mail and password; rememberMe keeps the refresh token for the next start.
        /// </summary>
        public ApiResponse<AuthCredentials> Login(string email, string password, bool rememberMe)
        {
            Settings.Default.Ac_SmartBrowser_Common_Cloud_RememberMe = rememberMe;
            var response = Auth().Login(email, password);
            if (response.success)
            {
                Login(response.data);
            }

            return response;
        }

        /// <summary>
        /// Reads the user the tokens belong to and publishes the sign-in.
        /// </summary>
        public void LoggedIn()
        {
            var response = Send<User>(HttpMethod.Get, GlobalConstants.SBApiUrl + "/user");
            if (!response.success) return;

            CurrentUser = response.data;
            _eventAggregator?.GetEvent<OnLoginEvent<User>>().Publish(CurrentUser);
        }

        /// <summary>
        /// Signs in again with a remembered refresh token, if there is one.
        /// </summary>
        public void RefreshAuth()
        {
            _sessionHandler.Refresh();
        }

        public void Logout()
        {
            _sessionHandler.Logout();
            _credentials.Logout();
            CurrentUser = null;
            _eventAggregator?.GetEvent<OnLogoutEvent>().Publish();
        }

        /// <summary>
        /// Sends a request, signed in unless noAuth, and reads the JSON answer into T (a string
        /// answer as it is). A request that fails to go through answers 408.
        /// </summary>
        internal ApiResponse<T> Send<T>(HttpMethod method, string url, object body = null, bool noAuth = false)
        {
            var content = body == null ? null
                : body as HttpContent ?? new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");

            using (var response = SendRequest(method, url, content, noAuth))
            {
                var apiResponse = new ApiResponse<T> { success = response.IsSuccessStatusCode, statusCode = response.StatusCode };
                if (!apiResponse.success && !noAuth)
                {
                    _logger?.Log($"{method} {url}: {(int)response.StatusCode} {response.ReasonPhrase}");
                }
                if (apiResponse.success && response.Content != null)
                {
                    var text = response.Content.ReadAsStringAsync().Result;
                    apiResponse.data = typeof(T) == typeof(string) ? (T)(object)text : JsonConvert.DeserializeObject<T>(text);
                }

                return apiResponse;
            }
        }

        internal HttpResponseMessage SendRequest(HttpMethod method, string url, HttpContent content = null, bool noAuth = false)
        {
            var request = new HttpRequestMessage(method, url) { Content = content };
            return (noAuth ? _anonymousHttpClient : _httpClient).SendAsync(request).Result;
        }
    }
}
