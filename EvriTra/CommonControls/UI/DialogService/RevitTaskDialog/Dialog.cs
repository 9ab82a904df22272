using Autodesk.Revit.UI;

namespace EvriTra.CommonControls.UI.DialogService.RevitTaskDialog
{
    /// <summary>
    /// Message dialogs shown as the host's task dialogs.
    /// </summary>
    public class Dialog : IMessageDialogService
    {
        private Action<bool> _dialogBoxShowingHandler;

        /// <summary>
        /// The handler is told false before each dialog of this service shows and true after it closes,
        /// so that whoever answers the host's dialogs leaves this one to the user.
        /// </summary>
        public Dialog SetDialogBoxShowingHandler(Action<bool> dialogBoxShowingHandler)
        {
            _dialogBoxShowingHandler = dialogBoxShowingHandler;
            return this;
        }

        public MessageDialogResult ShowOkDialog(string title, string text, MessageDialogResult messageType = MessageDialogResult.Ok)
        {
            return Show(title, text, TaskDialogCommonButtons.Ok, MessageDialogResult.Ok);
        }

        public MessageDialogResult ShowOkCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Ok)
        {
            return Show(title, text, TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel, defaultResult);
        }

        public MessageDialogResult ShowYesNoDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes)
        {
            return Show(title, text, TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No, defaultResult);
        }

        public MessageDialogResult ShowYesNoCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes)
        {
            return Show(title, text, TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No | TaskDialogCommonButtons.Cancel, defaultResult);
        }

        private static readonly HashSet<string> _appliedToAll = new HashSet<string>();

        public MessageDialogResult ShowOkApplyToAllDialog(string title, string text, MessageDialogResult messageType, string applyToAllKey, int messageId)
        {
            if (_appliedToAll.Contains(applyToAllKey))
            {
                return MessageDialogResult.OkYes;
            }
            var dialog = new TaskDialog(title) { MainInstruction = text, VerificationText = "Apply to all", CommonButtons = TaskDialogCommonButtons.Ok };
            _dialogBoxShowingHandler?.Invoke(false);
            try
            {
                dialog.Show();
            }
            finally
            {
                _dialogBoxShowingHandler?.Invoke(true);
            }
            if (dialog.WasVerificationChecked())
            {
                _appliedToAll.Add(applyToAllKey);
            }
            return MessageDialogResult.OkYes;
        }

        /// <summary>
        /// A dialog closed without a button gives the default result.
        /// </summary>
        private MessageDialogResult Show(string title, string text, TaskDialogCommonButtons buttons, MessageDialogResult defaultResult)
        {
            TaskDialogResult result;
            _dialogBoxShowingHandler?.Invoke(false);
            try
            {
                result = TaskDialog.Show(title, text, buttons);
            }
            finally
            {
                _dialogBoxShowingHandler?.Invoke(true);
            }
            switch (result)
            {
                case TaskDialogResult.Ok:
                case TaskDialogResult.Yes:
                    return MessageDialogResult.OkYes;
                case TaskDialogResult.No:
                    return MessageDialogResult.No;
                case TaskDialogResult.Cancel:
                    return MessageDialogResult.Cancel;
                default:
                    return defaultResult;
            }
        }
    }
}
