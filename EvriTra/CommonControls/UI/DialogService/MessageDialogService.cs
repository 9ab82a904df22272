namespace EvriTra.CommonControls.UI.DialogService
{
    /// <summary>
    /// The message dialogs of the add-in: the host's task dialogs.
    /// </summary>
    public class MessageDialogService : RevitTaskDialog.Dialog
    {
    }
}
