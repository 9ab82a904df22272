// Stand-in for Prism.Events (Prism library): the subscriptions of one event, called in the
// publisher's thread in the order they were made.
namespace Prism.Events
{
    public abstract class EventBase
    {
        /// <summary>
        /// Each action is held by a strong reference here, while Prism's default Subscribe keeps
        /// only a weak one.
        /// </summary>
        private readonly List<KeyValuePair<SubscriptionToken, Delegate>> _subscriptions =
            new List<KeyValuePair<SubscriptionToken, Delegate>>();

        protected SubscriptionToken InternalSubscribe(Delegate action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            var token = new SubscriptionToken();
            lock (_subscriptions) _subscriptions.Add(new KeyValuePair<SubscriptionToken, Delegate>(token, action));
            return token;
        }

        protected void InternalUnsubscribe(Func<KeyValuePair<SubscriptionToken, Delegate>, bool> match)
        {
            lock (_subscriptions) _subscriptions.RemoveAll(s => match(s));
        }

        protected IEnumerable<Delegate> GetSubscribers()
        {
            lock (_subscriptions) return _subscriptions.Select(s => s.Value).ToList();
        }

        public void Unsubscribe(SubscriptionToken token) => InternalUnsubscribe(s => s.Key == token);
    }

    public sealed class SubscriptionToken
    {
    }
}
