/*
 * A read-only view of the manager's state: commands can read the services, panel and sign-in but
 * cannot set them.
 */
using Panel = Ac.Revit.Menu.Panel;
using EvriTra.Common.Authorization;
using EvriTra.Common.Authorization.IdentityManager;

namespace EvriTra.Common.ExternalApplication.Manager
{
    public interface IApplicationManager<TUser> where TUser : class, IUser
    {
        IServiceProvider ServiceProvider { get; }

        Panel ApplicationPanel { get; }

        Authorization<TUser> Authorization { get; }
    }
}
