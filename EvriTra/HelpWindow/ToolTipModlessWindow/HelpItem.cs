namespace EvriTra.HelpWindow.ToolTipModlessWindow
{
    /// <summary>
    /// An item of the modeless tool-tip help window; the add-in only constructs it, to load the
    /// help window's library before XAML that uses it is parsed (Preloader).
    /// </summary>
    public class HelpItem
    {
    }
}
