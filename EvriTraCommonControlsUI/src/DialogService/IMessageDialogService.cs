namespace EvriTra.CommonControls.UI.DialogService
{
    public interface IMessageDialogService
    {
        MessageDialogResult ShowOkDialog(string title, string text, MessageDialogResult messageType = MessageDialogResult.Ok);

        MessageDialogResult ShowOkCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Ok);

        MessageDialogResult ShowYesNoDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes);

        MessageDialogResult ShowYesNoCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes);
    }
}
