/*
 * Holds one shared set of theme resources plus a lookup of per-theme resources by theme type,
 * filled with light and dark entries when constructed.
 */
using System.Collections.Generic;

namespace EvriTra.Wpf.Styles
{
    internal class AvailableThemeResources
    {
        public IThemeResources CommonResources { get; set; }
        public Dictionary<ThemeType, IThemeResources> ThemesResources { get; set; } = new Dictionary<ThemeType, IThemeResources>();

        public AvailableThemeResources()
        {
            CommonResources = new CommonTheme();

            // Dictionary.Add throws on a duplicate key, so each theme type can be registered only
            // once.
            ThemesResources.Add(ThemeType.Light, new LightTheme());
            ThemesResources.Add(ThemeType.Dark, new DarkTheme());
        }
    }
}
