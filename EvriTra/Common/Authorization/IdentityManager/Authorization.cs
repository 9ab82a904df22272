using EvriTra.Common.Events.ExternalApplication;
using Prism.Events;

namespace EvriTra.Common.Authorization.IdentityManager
{
    /// <summary>
    /// The sign-in of an add-in: answers a sign-in request (AutheticationHandler) with the login
    /// action, follows the sign-in and sign-out events of the add-in's event aggregator, and tells
    /// whether the signed-in user holds a permission.
    /// </summary>
    public class Authorization<TUser> where TUser : class, IUser
    {
        private Action _loginAction;
        private IRefreshLogin _refreshLogin;

        public IServiceProvider ServiceProvider { get; private set; }

        public TUser User { get; private set; }

        public static Authorization<TNewUser> CreateInstance<TNewUser>() where TNewUser : class, IUser
        {
            return new Authorization<TNewUser>();
        }

        public Authorization<TUser> SetServiceProvider(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            var eventAggregator = (IEventAggregator)serviceProvider.GetService(typeof(IEventAggregator));
            if (eventAggregator != null)
            {
                eventAggregator.GetEvent<AutheticationHandler>().Subscribe(() => _loginAction?.Invoke());
                eventAggregator.GetEvent<OnLoginEvent<TUser>>().Subscribe(user => User = user);
                eventAggregator.GetEvent<OnLogoutEvent>().Subscribe(() => User = null);
            }
            return this;
        }

        public Authorization<TUser> SetLoginAction(Action loginAction)
        {
            _loginAction = loginAction;
            return this;
        }

        public Authorization<TUser> SetRefreshLogin(IRefreshLogin refreshLogin)
        {
            _refreshLogin = refreshLogin;
            return this;
        }

        /// <summary>
        /// Signs in again with what the last sign-in left, if anything.
        /// </summary>
        public Authorization<TUser> RefreshAuth()
        {
            _refreshLogin?.RefreshAuth();
            return this;
        }

        public bool CanHandle(IPermission permission)
        {
            return User != null && User.GetPermissions().Any(p => p.Allowed && p.Name == permission.Name);
        }
    }
}
