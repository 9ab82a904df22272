using Prism.Events;

namespace EvriTra.Common.Events.ExternalApplication
{
    /// <summary>
    /// Published when a sign-in is requested; the authorization answers it with its login action.
    /// </summary>
    public class AutheticationHandler : PubSubEvent
    {
    }
}
