using System.Windows;

namespace EvriTra.CommonControls.UI.DialogService
{
    /// <summary>
    /// The dialogs called with the window that owns them. The host's task dialogs always sit over
    /// the host's main window, so the owner does not change where they show.
    /// </summary>
    public static class MessageDialogServiceExtensions
    {
        public static MessageDialogResult ShowOkDialog(this IMessageDialogService service, string title, string text, MessageDialogResult messageType, Window owner)
        {
            return service.ShowOkDialog(title, text, messageType);
        }

        public static MessageDialogResult ShowYesNoDialog(this IMessageDialogService service, string title, string text, MessageDialogResult defaultResult, Window owner)
        {
            return service.ShowYesNoDialog(title, text, defaultResult);
        }
    }
}
