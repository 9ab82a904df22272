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
        ,
        // What the library comparison and the modification jobs record on a family, type or
        // parameter.
        NoStatus,
        Added,
        Changed,
        Delete,
        Deleted,
        Rename,
        Missing,
        MissingFromFamily,
        AddedCustomCode,
        AddedNestedFamily,
        AddedNewFamilyParameter,
        AddedNewSharedParameter,
        FamilyRenamed,
        FormulaAdd,
        FormulaRemove,
        ModifyOldParameter,
        NewFromProjectParam,
        NewFromSharedParam,
        NewParamExistingModified,
        OldParamExistingModified,
        ParameterTypeChanged,
        RemoveAndReplaceWithSharedParam,
        ReplaceWrongType,
        ReplaceWrongTypeAndData,
        fixBrokenElement,
        flagRevitType,
        newMappedParameter,
        newParameter,
        oldParameter,
        resetBrokenElement,
        specialExportedParameter,
        specialExportedParameterFromFamily,
        updateParameter,
        CreateOrUpdateIntegerSharedFamilyParamInAllFamilies,
        CreateOrUpdateStringSharedFamilyParamInAllFamilies
    }
}
