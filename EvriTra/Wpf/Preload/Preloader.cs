/*
 * Loads several assemblies up front by constructing one object from each and discarding it, so
 * their types are ready before first real use.
 */
namespace EvriTra.Wpf.Preload
{
    /// <summary>
    /// Предзагрузка .NET сборок.
    /// </summary>
    public static class Preloader
    {
        /// <summary>
        /// Предзагрузка .NET сборок.
        /// </summary>
        public static void Load()
        {
            // No reference is kept to these objects; a constructor that throws stops the remaining
            // loads.
            new EvriTra.Wpf.Extensions.WpfStylesPreload();
            new EvriTra.Wpf.Styles.WpfStylesPreload();
            new EvriTra.Wpf.Controls.Preload();
            new EvriTra.Wpf.Common.Preload();
            new Ac.WpfControls.IntegerUpDown();
            new EvriTra.TreeListViewControl.TreeListViewCustom.TextChangedBehavior();
            new EvriTra.HelpWindow.ToolTipModlessWindow.HelpItem();
            new Microsoft.Xaml.Behaviors.Media.PlaySoundAction();
        }
    }
}
