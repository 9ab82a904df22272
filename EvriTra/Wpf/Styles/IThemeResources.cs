namespace EvriTra.Wpf.Styles
{
    /// <summary>
    /// A set of theme resources (AvailableThemeResources keeps the common set and one per theme).
    /// </summary>
    public interface IThemeResources
    {
    }
}
