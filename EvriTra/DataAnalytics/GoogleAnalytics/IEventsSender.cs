/*
 * Defines a contract for passing a batch of Ga4Event objects onward.
 */
namespace EvriTra.DataAnalytics.GoogleAnalytics;

internal interface IEventsSender {
    void Send(IEnumerable<Ga4Event> ga4Events);
}
