namespace EvriTra.Wpf.Styles
{
    /// <summary>
    /// Constructed only to load the styles before XAML that uses them is parsed (Preloader).
    /// </summary>
    public class WpfStylesPreload
    {
    }
}
