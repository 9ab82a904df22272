namespace EvriTra.Wpf.Common
{
    /// <summary>
    /// Constructed only to load this library before XAML that uses it is parsed (Preloader).
    /// </summary>
    public class Preload
    {
    }
}
