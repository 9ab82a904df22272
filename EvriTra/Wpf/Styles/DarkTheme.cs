using System.Windows;

namespace EvriTra.Wpf.Styles
{
    /// <summary>
    /// The dark theme's resources.
    /// </summary>
    public class DarkTheme : ResourceDictionary, IThemeResources
    {
    }
}
