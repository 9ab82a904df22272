/*
 * Lazily creates one Revit task dialog service on first access and returns that same instance
 * afterwards.
 */
using EvriTra.CommonControls.UI.DialogService;
using EvriTra.CommonControls.UI.DialogService.RevitTaskDialog;

namespace EvriTra.SmartBrowser.Common.Services.MessageDialogService
{
    public class Dialog
    {
        public static IMessageDialogService MessageDialogService
        {
            get
            {
                if (_messageDialogService == null)
                {
                    // The global:: path is needed because the name Dialog here would resolve to
                    // this class.
                    _messageDialogService = new global::EvriTra.CommonControls.UI.DialogService.RevitTaskDialog.Dialog();
                }
                return _messageDialogService;
            }
        }
        static IMessageDialogService _messageDialogService;
    }
}
