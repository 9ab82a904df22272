using Newtonsoft.Json;

namespace EvriTra.DataAnalytics.GoogleAnalytics;

/// <summary>
/// One usage event as the GA4 Measurement Protocol takes it: a name and its parameters.
/// </summary>
public class Ga4Event {
    [JsonProperty("name")]
    public string Name { get; set; }

    [JsonProperty("params")]
    public Dictionary<string, string> Parameters { get; set; } = new();
}
