namespace EvriTra.Wpf.Controls
{
    /// <summary>
    /// Constructed only to load the controls before XAML that uses them is parsed (Preloader).
    /// </summary>
    public class Preload
    {
    }
}
