namespace EvriTra.SmartBrowser.Common.Properties {
    
    
    /// <summary>
    ///   The settings of the cloud clients: where the cloud library service and its sign-in are
    ///   (application settings: a run points them at the stand-in server on 127.0.0.1 through the
    ///   host's configuration file), and whether the user's refresh token is remembered between
    ///   sessions.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Ac_SmartBrowser_Common_Cloud_RememberMe {
            get {
                return ((bool)(this["Ac_SmartBrowser_Common_Cloud_RememberMe"]));
            }
            set {
                this["Ac_SmartBrowser_Common_Cloud_RememberMe"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Ac_SmartBrowser_Common_Cloud_RefreshToken {
            get {
                return ((string)(this["Ac_SmartBrowser_Common_Cloud_RefreshToken"]));
            }
            set {
                this["Ac_SmartBrowser_Common_Cloud_RefreshToken"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://api.lm.example")]
        public string Ac_SmartBrowser_Common_Cloud_ApiUrl {
            get {
                return ((string)(this["Ac_SmartBrowser_Common_Cloud_ApiUrl"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://api.accounts.example")]
        public string Ac_SmartBrowser_Common_Cloud_AuthApiUrl {
            get {
                return ((string)(this["Ac_SmartBrowser_Common_Cloud_AuthApiUrl"]));
            }
        }
    }
}
