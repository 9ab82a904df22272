namespace EvriTra.DataAnalytics.GoogleAnalytics;

/// <summary>
/// The usage-event settings a window may hold; Ga4Helper.InitializeGA4Tracking takes them.
/// </summary>
public class Ga4Config {
}
