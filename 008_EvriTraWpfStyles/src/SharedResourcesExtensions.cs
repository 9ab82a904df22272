using System.Collections.Generic;

namespace EvriTra.Wpf.Styles
{
    /// <summary>
    /// The theme's named colours for Windows Forms controls.
    /// </summary>
    public static class SharedResourcesExtensions
    {
        private static readonly Dictionary<ThemeResourceKey, System.Drawing.Color> _colors = new Dictionary<ThemeResourceKey, System.Drawing.Color>
        {
            { ThemeResourceKey.ErrorBrush, System.Drawing.Color.FromArgb(255, 214, 69, 65) },
        };

        public static System.Drawing.Color GetColor(ThemeResourceKey key)
        {
            return _colors.TryGetValue(key, out var color) ? color : System.Drawing.Color.Empty;
        }
    }
}
