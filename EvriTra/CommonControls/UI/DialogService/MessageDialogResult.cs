namespace EvriTra.CommonControls.UI.DialogService
{
    /// <summary>
    /// The answer of a message dialog, or the kind of message it shows. The callers name the
    /// affirmative answer Ok, OK, Yes and OkYes: one value.
    /// </summary>
    public enum MessageDialogResult
    {
        OkYes = 1,
        Ok = OkYes,
        OK = OkYes,
        Yes = OkYes,
        No = 2,
        Cancel = 3,
        Error = 4,
        Warning = 5,
    }
}
