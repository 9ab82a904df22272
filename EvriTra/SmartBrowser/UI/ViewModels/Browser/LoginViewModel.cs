/*
 * Holds the email and password from a login form and sends them, with the RememberMe flag, to the
 * cloud API client when the login command runs. Every property change re-checks the command, so it
 * stays disabled until the email matches the pattern and a password is set. Before each login
 * call, the event aggregator is handed to the API client singleton. A success clears the error and
 * password and closes the view. A 401 response shows an invalid-credentials message, and any other
 * failure shows a generic one.
 */
using EvriTra.Wpf.Extensions.Base;
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Mui;
using Prism.Events;
using System;
using System.Net;
using System.Text.RegularExpressions;
using EvriTra.SmartBrowser.Common.Cloud.Misc;
using EvriTra.SmartBrowser.Common.Cloud.Models;
using EvriTra.Common.Events.ExternalApplication;

namespace EvriTra.SmartBrowser.UI.ViewModels.Browser
{
    public class LoginViewModel : ViewModelBase
    {
        private String _emailText;

        public String EmailText
        {
            get { return _emailText; }
            set { SetProperty(ref _emailText, value);  }
        }

        private string _password;

        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); ; }
        }

        public bool RememberMe { get; set; } = true;

        private string _errorMessage;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value); }
        }

        private IEventAggregator _eventAggregator;
        public IEventAggregator EventAggregator
        {
            get { return _eventAggregator; }
            set { _eventAggregator = value; }
        }

        public RelayCommand LoginCommand { get; set; }


        public LoginViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            LoginCommand = new RelayCommand(ExecuteLoginCommand, CanExecuteLoginCommand);

            // Without this handler, edits to EmailText or Password would not enable or disable the
            // command.
            this.PropertyChanged += LoginViewModel_PropertyChanged;
        }

        private void LoginViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            LoginCommand.OnCanExecuteChanged();
        }

        private bool CanExecuteLoginCommand(object? obj)
        {
            if (string.IsNullOrEmpty(EmailText))
                return false;

            if (!Regex.IsMatch(EmailText, "^[a-zA-Z](?:[\\w\\.+-]*[a-zA-Z0-9])?@[a-zA-Z0-9][\\w\\.-]*[a-zA-Z0-9]\\.[a-zA-Z][a-zA-Z\\.]*[a-zA-Z]$"))
                return false;

            if (string.IsNullOrEmpty(Password))
                return false;

            return true;
        }

        private void ExecuteLoginCommand(object? obj)
        {
            var response = ApiClient.GetInstance().SetEventAggregator(_eventAggregator).Login(EmailText, Password, RememberMe);

            if (response.success == true)
            {
                ErrorMessage = null;
                // The password is cleared only after a successful login, so a failed attempt keeps
                // it for a retry.
                Password = null;
                CloseView( true );  
            }
            else if(response.statusCode == HttpStatusCode.Unauthorized)
            {
                ErrorMessage = SmartBrowserMui.GetString("messageInvalidCredentials", "Invalid email or password.");
            }
            else
            {
                ErrorMessage = SmartBrowserMui.GetString("messageSomethingWentWrong", "Something went wrong.");
            }
        }
    }
}
