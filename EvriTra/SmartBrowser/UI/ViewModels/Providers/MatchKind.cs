namespace EvriTra.SmartBrowser.UI.ViewModels.Providers
{
    /// <summary>
    /// Determines how string will be matched to a pattern
    /// </summary>
    public enum MatchKind
    {
        StartsWith,
        Contains,
        EndsWith,
        Exact
    }
}
