/*
 * Generic Prism event; each type argument T gives a distinct event type.
 */
using Prism.Events;


namespace EvriTra.SmartBrowser.UI.ViewModels.Events
{
    public class RefreshBucketListEvent<T> : PubSubEvent<T>
    {
        public RefreshBucketListEvent() : base()
        {
        }
    }
}
