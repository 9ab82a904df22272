using System.Windows.Controls;

namespace EvriTra.Wpf.Styles.CustomTemplates.IconButtons
{
    /// <summary>
    /// A button that shows only its icon, on a transparent background.
    /// </summary>
    public class IconButtonTransparent : Button
    {
    }
}
