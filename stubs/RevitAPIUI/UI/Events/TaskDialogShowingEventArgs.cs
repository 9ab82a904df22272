// Stand-in for the host's RevitAPIUI (Autodesk.Revit.UI.Events): a task dialog the host is about
// to show, with its message, which DialogBoxShowing subscribers may answer.
namespace Autodesk.Revit.UI.Events
{
    public class TaskDialogShowingEventArgs : DialogBoxShowingEventArgs
    {
        public TaskDialogShowingEventArgs(string dialogId, string message) : base(dialogId)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
