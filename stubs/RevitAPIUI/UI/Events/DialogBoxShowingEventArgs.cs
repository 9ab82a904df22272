// Stand-in for the host's RevitAPIUI (Autodesk.Revit.UI.Events): a host dialog about to show; a
// handler may answer it in the user's place.
namespace Autodesk.Revit.UI.Events
{
    public class DialogBoxShowingEventArgs : EventArgs
    {
        public DialogBoxShowingEventArgs(string dialogId) { DialogId = dialogId; }

        public string DialogId { get; }
        public int OverriddenResult { get; private set; } = -1;

        public bool OverrideResult(int resultCode)
        {
            OverriddenResult = resultCode;
            return true;
        }
    }
}
