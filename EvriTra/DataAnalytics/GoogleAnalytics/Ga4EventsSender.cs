using System.Net;
using Newtonsoft.Json;

namespace EvriTra.DataAnalytics.GoogleAnalytics;

/// <summary>
/// Posts events to the Measurement Protocol endpoint, at most 25 events a request (the protocol's
/// limit), for one client and user.
/// </summary>
internal class Ga4EventsSender : IEventsSender {
    private const int MaxEventsPerRequest = 25;
    private readonly string _url;
    private readonly string _clientId;
    private readonly string _userId;

    public Ga4EventsSender(string endpoint, string measurementId, string apiSecret, string userId) {
        _url = $"{endpoint}?measurement_id={Uri.EscapeDataString(measurementId ?? "")}&api_secret={Uri.EscapeDataString(apiSecret ?? "")}";
        // The protocol needs a client id; a user who is not signed in is one anonymous client.
        _clientId = string.IsNullOrEmpty(userId) ? Guid.NewGuid().ToString() : userId;
        _userId = string.IsNullOrEmpty(userId) ? null : userId;
    }

    public void Send(IEnumerable<Ga4Event> ga4Events) {
        var events = ga4Events.ToList();
        for (int i = 0; i < events.Count; i += MaxEventsPerRequest) {
            var body = JsonConvert.SerializeObject(new {
                client_id = _clientId,
                user_id = _userId,
                events = events.Skip(i).Take(MaxEventsPerRequest)
            }, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            using var client = new WebClient();
            client.Headers[HttpRequestHeader.ContentType] = "application/json";
            client.UploadString(_url, body);
        }
    }
}
