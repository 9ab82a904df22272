// Stand-in for Prism.Events (Prism library): events with and without a payload.
namespace Prism.Events
{
    public class PubSubEvent : EventBase
    {
        /// <summary>
        /// Unlike Prism, there are no thread, filter or keep-alive overloads.
        /// </summary>
        public SubscriptionToken Subscribe(Action action) => InternalSubscribe(action);

        public void Publish()
        {
            foreach (var subscriber in GetSubscribers()) ((Action)subscriber)();
        }
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => InternalSubscribe(action);

        public void Publish(TPayload payload)
        {
            foreach (var subscriber in GetSubscribers()) ((Action<TPayload>)subscriber)(payload);
        }
    }
}
