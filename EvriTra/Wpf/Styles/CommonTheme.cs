using System.Windows;

namespace EvriTra.Wpf.Styles
{
    /// <summary>
    /// The resources common to all themes.
    /// </summary>
    public class CommonTheme : ResourceDictionary, IThemeResources
    {
    }
}
