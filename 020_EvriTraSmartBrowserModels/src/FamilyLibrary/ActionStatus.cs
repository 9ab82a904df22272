namespace EvriTra.SmartBrowser.Models.FamilyLibrary
{
    public enum ActionStatus
    {
        /// <summary>
        /// NA is zero, so it is the value of any unset ActionStatus field.
        /// </summary>
        NA,
        CreateFamilyParameter,
        CreateShared,
        DeleteParameter,
        ChangeValue,
        RenameParameter,
        RenameFamily,
        DeleteFamily,
        RenameType,
        AddType,
        DeleteType,
        AddFormula,
        DeleteFormula,
        ChangeFormula,
        ReplaceWithShared,
        ReplaceWithFamily,
        LockParameter,
        CreateSubcategories,
        ConvertToShared,
        ChangeTooltip
    }
}
