using EvriTra.CommonControls.UI.DialogService;

namespace EvriTra.SmartBrowser.Tests.Biz003
{
    /// <summary>
    /// The messages a job shows, answered with OK.
    /// </summary>
    internal class RecordingMessages : IMessageDialogService
    {
        public List<string> Shown { get; } = new List<string>();

        public MessageDialogResult ShowOkDialog(string title, string text, MessageDialogResult messageType = MessageDialogResult.Ok) => Record(text);
        public MessageDialogResult ShowOkCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Ok) => Record(text);
        public MessageDialogResult ShowYesNoDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes) => Record(text);
        public MessageDialogResult ShowYesNoCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes) => Record(text);

        private MessageDialogResult Record(string text)
        {
            Shown.Add(text);
            return MessageDialogResult.OkYes;
        }
    }
}
