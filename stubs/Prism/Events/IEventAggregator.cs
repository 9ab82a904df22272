// Stand-in for Prism.Events (Prism library): the event aggregator the add-ins share between their parts.
namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
