using Autodesk.Revit.UI;
using EvriTra.Common.Authorization;
using EvriTra.Common.ExternalApplication.Manager;

namespace EvriTra.Common.ExternalApplication
{
    /// <summary>
    /// An add-in whose services, ribbon panel and sign-in are held by an application manager.
    /// </summary>
    public interface IManageableExternalApplication<TUser> : IExternalApplication where TUser : class, IUser
    {
        IApplicationManager<TUser> ExternalApplicationManager { get; }
    }
}
