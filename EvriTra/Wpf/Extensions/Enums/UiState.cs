namespace EvriTra.Wpf.Extensions.Enums
{
    /// <summary>
    /// What a view shows: its content (Normal), or nothing while its view model gets ready (Hidden).
    /// </summary>
    public enum UiState
    {
        Normal,
        Hidden
    }
}
