// Stand-in for the host's RevitAPIUI: the host's message box. It prints the message and answers Close.
namespace Autodesk.Revit.UI
{
    public enum TaskDialogResult { None, Ok, Cancel, Retry, Yes, No, Close, CommandLink1, CommandLink2, CommandLink3, CommandLink4 }

    public class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Console.WriteLine($"[TaskDialog] {title}: {mainInstruction}");
            return TaskDialogResult.Close;
        }
    }
}
