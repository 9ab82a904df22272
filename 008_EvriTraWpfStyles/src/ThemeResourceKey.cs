namespace EvriTra.Wpf.Styles
{
    /// <summary>
    /// The named colours of the add-in's theme.
    /// </summary>
    public enum ThemeResourceKey
    {
        ErrorBrush
    }
}
