namespace EvriTra.Wpf.Styles
{
    /// <summary>
    /// The theme's named colours, as the Windows Forms grids read them.
    /// </summary>
    public static class SharedResources
    {
        public static System.Drawing.Color GetColor(ThemeResourceKey key)
        {
            return SharedResourcesExtensions.GetColor(key);
        }
    }
}
