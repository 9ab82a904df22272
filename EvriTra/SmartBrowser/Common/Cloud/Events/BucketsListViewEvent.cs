/*
 * Declares a Prism pub/sub event that carries no payload at all.
 */
using Prism.Events;

namespace EvriTra.SmartBrowser.Common.Cloud.Events
{
    public class BucketsListViewEvent: PubSubEvent {}
}
