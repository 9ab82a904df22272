using Prism.Events;

namespace EvriTra.Common.Events.ExternalApplication
{
    /// <summary>
    /// Published once the user has signed out.
    /// </summary>
    public class OnLogoutEvent : PubSubEvent
    {
    }
}
