using System.Collections.Concurrent;
using System.Configuration;

namespace EvriTra.DataAnalytics.GoogleAnalytics;

/// <summary>
/// Collects the add-ins' usage events and, on SendEvents, posts them to the analytics endpoint.
/// Events are kept until InitializeGA4Tracking has named the user and the measurement.
/// </summary>
public static class Ga4Helper {
    private static readonly ConcurrentQueue<Ga4Event> _events = new();
    private static readonly Dictionary<string, string> _appParameters = new();
    private static IEventsSender _eventsSender;

    /// <summary>
    /// The Measurement Protocol address, from the "Ga4Endpoint" application setting; runs and tests
    /// point it at this machine.
    /// </summary>
    public static string Endpoint { get; set; } =
        ConfigurationManager.AppSettings["Ga4Endpoint"] ?? "https://www.google-analytics.com/mp/collect";

    public static void InitializeGA4Tracking(string userId, string measurementId, string apiSecret, string appVersion, string appName, string appBuild) {
        _appParameters["app_name"] = appName;
        _appParameters["app_version"] = appVersion;
        _appParameters["app_build"] = appBuild;
        _eventsSender = new Ga4EventsSender(Endpoint, measurementId, apiSecret, userId);
    }

    public static void SendSuccessEventToGa(string eventName, string additionalInfo = "None") {
        AddEvent(eventName, "Success", additionalInfo);
    }

    public static void SendFailedEventToGa(string eventName, string additionalInfo = "None") {
        AddEvent(eventName, "Failed", additionalInfo);
    }

    /// <summary>
    /// A command's event is named from its caption by Ga4TrackerHelper.FormatCommandName and
    /// carries the command's result.
    /// </summary>
    public static void SendCommandEventToGa(string commandName, string result, string additionalInfo) {
        AddEvent(Ga4TrackerHelper.FormatCommandName(commandName), result, additionalInfo);
    }

    /// <summary>
    /// Posts the collected events. Analytics never stops the add-in: a failed post drops the batch.
    /// </summary>
    public static void SendEvents() {
        if (_eventsSender == null || _events.IsEmpty) {
            return;
        }

        var batch = new List<Ga4Event>();
        while (_events.TryDequeue(out var ga4Event)) {
            foreach (var parameter in _appParameters) {
                ga4Event.Parameters[parameter.Key] = parameter.Value;
            }
            batch.Add(ga4Event);
        }

        try {
            _eventsSender.Send(batch);
        }
        catch (Exception) {
            // ignored
        }
    }

    private static void AddEvent(string eventName, string result, string additionalInfo) {
        var ga4Event = new Ga4Event { Name = eventName };
        ga4Event.Parameters["result"] = result;
        ga4Event.Parameters["additional_info"] = additionalInfo;
        _events.Enqueue(ga4Event);
    }
}
