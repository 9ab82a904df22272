namespace EvriTra.Common.UI.RevitMenuItems
{
    /// <summary>On: the pane is shown; OnHide: the pane is hidden.</summary>
    public enum ToggleStatus
    {
        On,
        OnHide
    }
}
