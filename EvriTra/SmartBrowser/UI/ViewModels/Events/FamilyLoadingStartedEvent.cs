/*
 * Prism event published with no payload.
 */
using Prism.Events;


namespace EvriTra.SmartBrowser.UI.ViewModels.Events
{
    public class FamilyLoadingStartedEvent : PubSubEvent
    {
    }
}
