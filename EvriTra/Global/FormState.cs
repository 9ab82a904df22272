namespace EvriTra.Global
{
    /// <summary>
    /// What a form is opened for: a new item, editing or viewing an existing one.
    /// </summary>
    public enum FormState
    {
        New,
        Add,
        Edit,
        Modification,
        View,
        ViewAndEdit,
        ViewReadOnly,
        ReadOnly,
        LibraryViewMode
    }
}
