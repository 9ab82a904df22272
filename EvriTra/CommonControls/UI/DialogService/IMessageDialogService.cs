namespace EvriTra.CommonControls.UI.DialogService
{
    public interface IMessageDialogService
    {
        MessageDialogResult ShowOkDialog(string title, string text, MessageDialogResult messageType = MessageDialogResult.Ok);

        MessageDialogResult ShowOkCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Ok);

        MessageDialogResult ShowYesNoDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes);

        MessageDialogResult ShowYesNoCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes);

        /// <summary>
        /// An OK message the user can apply to all later ones of the same key: once applied, the
        /// messages of that key are not shown again.
        /// </summary>
        MessageDialogResult ShowOkApplyToAllDialog(string title, string text, MessageDialogResult messageType, string applyToAllKey, int messageId);
    }
}
