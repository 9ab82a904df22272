using Prism.Events;

namespace EvriTra.Common.Events.ExternalApplication
{
    /// <summary>
    /// Published with the user once a sign-in has succeeded.
    /// </summary>
    public class OnLoginEvent<TUser> : PubSubEvent<TUser>
    {
    }
}
