using System.Windows;

namespace EvriTra.Wpf.Styles
{
    /// <summary>
    /// The light theme's resources.
    /// </summary>
    public class LightTheme : ResourceDictionary, IThemeResources
    {
    }
}
