/*
 * Keeps one manager per user type, because the static field exists once for each closed generic
 * type. GetInstance builds it on the first call and returns that same object on every later call.
 * Each Set method stores its value and returns the instance, so start-up code can chain the calls.
 * Until the matching setter runs, a property is null.
 */
using Panel = Ac.Revit.Menu.Panel;
using EvriTra.Common.Authorization;
using EvriTra.Common.Authorization.IdentityManager;

namespace EvriTra.Common.ExternalApplication.Manager
{
    /// <summary>
    /// Holds what an add-in sets up at start-up for its commands: its services, its ribbon panel
    /// and its sign-in.
    /// </summary>
    public class ApplicationManager<TUser> : IApplicationManager<TUser> where TUser : class, IUser
    {
        private static ApplicationManager<TUser> _instance;

        public IServiceProvider ServiceProvider { get; private set; }

        public Panel ApplicationPanel { get; private set; }

        public Authorization<TUser> Authorization { get; private set; }

        public static ApplicationManager<TUser> GetInstance()
        {
            return _instance ??= new ApplicationManager<TUser>();
        }

        public ApplicationManager<TUser> SetServiceProvider(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            return this;
        }

        public ApplicationManager<TUser> SetApplicationPanel(Panel applicationPanel)
        {
            ApplicationPanel = applicationPanel;
            return this;
        }

        /// <summary>
        /// Storing the authorization does not pass ServiceProvider to it; its own
        /// SetServiceProvider must be called for it to follow sign-in events.
        /// </summary>
        public ApplicationManager<TUser> SetAuthorization(Authorization<TUser> authorization)
        {
            Authorization = authorization;
            return this;
        }
    }
}
