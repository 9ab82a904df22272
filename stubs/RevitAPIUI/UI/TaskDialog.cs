// Stand-in for the host's RevitAPIUI: the host's message box. It prints the message and answers Close.
namespace Autodesk.Revit.UI
{
    public enum TaskDialogResult { None, Ok, Cancel, Retry, Yes, No, Close, CommandLink1, CommandLink2, CommandLink3, CommandLink4 }

    [Flags]
    public enum TaskDialogCommonButtons { None = 0, Ok = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public class TaskDialog
    {
        public TaskDialog(string title) { Title = title; }

        public string Title { get; }
        public string MainInstruction { get; set; } = "";
        public string VerificationText { get; set; } = "";
        public TaskDialogCommonButtons CommonButtons { get; set; }

        /// <summary>Prints the dialog and answers Close; the verification box stays unchecked.</summary>
        public TaskDialogResult Show() => Show(Title, MainInstruction, CommonButtons);

        public bool WasVerificationChecked() => false;

        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            Console.WriteLine($"[TaskDialog] {title}: {mainInstruction}");
            return TaskDialogResult.Close;
        }

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons)
        {
            Console.WriteLine($"[TaskDialog] {title}: {mainInstruction} [{buttons}]");
            return TaskDialogResult.Close;
        }
    }
}
