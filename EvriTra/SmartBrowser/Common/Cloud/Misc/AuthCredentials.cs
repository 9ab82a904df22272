/*
 * Holds session tokens: the access token lives only in memory. Where the refresh token lives
 * depends on the RememberMe setting, which is read on every access. When RememberMe is off, the
 * refresh token stays in a private field. When it is on, the token is DPAPI-encrypted for the
 * current Windows user, Base64-encoded, and saved in application settings. Refresh trades the
 * refresh token with AuthClient for a new token pair. Logout clears both tokens and turns
 * RememberMe off. Changing RememberMe switches storage, so a token kept under one mode is not
 * visible under the other.
 */
using EvriTra.SmartBrowser.Common.Cloud.Clients;
using EvriTra.SmartBrowser.Common.Properties;
using System;
using System.Security.Cryptography;
using System.Text;

namespace EvriTra.SmartBrowser.Common.Cloud.Misc
{
    public class AuthCredentials
    {
        public string access_token;
        private string _refresh_token { get; set; } = null;
        public string refresh_token {

            // With RememberMe on, a null or empty stored value comes back as null, never as an
            // empty string.
            get {
                if(!Settings.Default.Ac_SmartBrowser_Common_Cloud_RememberMe)
                    return _refresh_token;

                var refresh_token = Settings.Default.Ac_SmartBrowser_Common_Cloud_RefreshToken;

                if (!String.IsNullOrEmpty(refresh_token))
                    return Decrypt(refresh_token);

                return null;
            }

            set {
                if (!Settings.Default.Ac_SmartBrowser_Common_Cloud_RememberMe)
                {
                    _refresh_token = value;
                    return;
                }

                // Null or empty values are saved as they are, without encryption, so assigning
                // null erases the persisted token.
                value = String.IsNullOrEmpty(value) ? value : Encrypt(value);

                Settings.Default.Ac_SmartBrowser_Common_Cloud_RefreshToken = value;
                Settings.Default.Save();
            }
        }

        public bool Refresh()
        {
            // With no refresh token, the method returns false without any network call.
            if (refresh_token is null) return false;

            var response = AuthClient.GetInstance().Refresh(refresh_token);

            if (response.success)
            {
                this.access_token = response.data.access_token;
                // This goes through the property setter, so the new refresh token is persisted
                // whenever RememberMe is on.
                this.refresh_token = response.data.refresh_token;
            }

            return response.success;
        }

        public void Logout()
        {
            // The tokens are cleared while RememberMe still holds, so the persisted refresh token
            // is removed too.
            this.refresh_token = null;
            this.access_token = null;

            // Once RememberMe is off, later refresh tokens are kept only in memory.
            Settings.Default.Ac_SmartBrowser_Common_Cloud_RememberMe = false;

            Settings.Default.Save();
        }

        private string Encrypt(string refreshToken)
        {
            // DataProtectionScope.CurrentUser means only the same Windows user account can decrypt
            // the saved value.
            return Convert.ToBase64String(
                ProtectedData.Protect(
                    Encoding.ASCII.GetBytes(refreshToken),
                    null,
                    DataProtectionScope.CurrentUser
                )
            );
        }

        /// <summary>
        /// Reverses Encrypt. Text that is not valid Base64 makes FromBase64String throw, and a blob
        /// from another user makes Unprotect throw.
        /// </summary>
        private string Decrypt(string refreshToken) {
            return Encoding.ASCII.GetString(
                ProtectedData.Unprotect(
                    Convert.FromBase64String(refreshToken),
                    null,
                    DataProtectionScope.CurrentUser
                )
            );
        }
    }
}
