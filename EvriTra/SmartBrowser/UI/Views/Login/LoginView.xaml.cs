/*
 * Drives a browser-based sign-in. Opening the window starts an authorization session on the shared
 * ApiClient and opens the login page for that session id in the default browser. A timer then
 * polls the session status every 2000 ms. A 401 Unauthorized response keeps polling; any other
 * status stops it, and a successful response logs the client in and closes the window on the UI
 * thread. If starting the session fails, no page opens and no polling starts.
 */
using System.Diagnostics;
using System.Net;
using System.Windows;
using EvriTra.Common.UI;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Constants;
using Timer = System.Timers.Timer;

namespace EvriTra.SmartBrowser.UI.Views.Login;

/// <summary>
///     Interaction logic for LoginView.xaml
/// </summary>
public partial class LoginView
{
    private ApiClient _client;

    private Timer _timer;

    public LoginView()
    {
        RevitOwnerWindowHandler.SetParent(this);
        WindowStartupLocation = WindowStartupLocation.CenterScreen;
        InitializeComponent();
        _client = ApiClient.GetInstance();
        // Closing the window by any route stops the polling timer.
        Closed += (_, _) => DisposeTimer();
        StartLoginProcess();
    }


    private void CloseView()
    {
        DisposeTimer();
        Close();
    }

    private void StartLoginProcess()
    {
        var authSessionResponse = _client.Auth().StartAuthorizationSession();

        if (!authSessionResponse.success) return;

        string sessionId = authSessionResponse.data.sessionId;

        // Any earlier timer is disposed before a new one replaces it.
        DisposeTimer();

        _timer = new Timer(2000);

        Process.Start(new ProcessStartInfo
        {
            FileName = $"{GlobalConstants.SBApiUrl}/oauth/login?sessionId={sessionId}",
            UseShellExecute = true
        });


        // System.Timers.Timer raises Elapsed on a thread-pool thread, so each status check runs
        // off the UI thread.
        _timer.Elapsed += (sender, e) => { CheckAuthorizationSessionStatus(sessionId); };
        _timer.Start();
    }

    private void CheckAuthorizationSessionStatus(string sessionId)
    {
        var response = _client.Auth().CheckAuthorizationSessionStatus(sessionId);


        // Only a 401 keeps the timer running; every other status, success or error, stops polling.
        if (response.statusCode != HttpStatusCode.Unauthorized) DisposeTimer();

        if (!response.success) return;

        // Login and Close are marshalled to the UI thread because this method runs on the timer's
        // thread.
        Dispatcher.Invoke(() =>
        {
            _client.Login(response.data);
            CloseView();
        });
    }


    private void DisposeTimer()
    {
        if (_timer == null) return;
        _timer.Stop();
        _timer.Dispose();
    }
}
