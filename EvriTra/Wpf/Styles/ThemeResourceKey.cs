/*
 * Names the colours that SharedResourcesExtensions.GetColor looks up. Each member is a key in that
 * table, so a new member needs an entry there or GetColor returns Color.Empty.
 */
namespace EvriTra.Wpf.Styles
{
    /// <summary>
    /// The named colours of the add-in's theme.
    /// </summary>
    public enum ThemeResourceKey
    {
        /// <summary>
        /// No member sets a value, so they are numbered from 0 in declaration order (ErrorBrush 0,
        /// ExportSelectedCellBackground 36); inserting a member shifts the numbers of the ones
        /// after it.
        /// </summary>
        ErrorBrush,
        AICeilingLighterBlue,
        AddSubCategory,
        AndroidGreenLight,
        BackGroundMemberColor,
        ChangingValue,
        ComparisonDifferentBuiltInParameterColor,
        ComparisonDifferentIsInstanceColor,
        ComparisonDifferentIsSharedColor,
        ComparisonDifferentParameterGroupColor,
        ComparisonDifferentParameterTypeColor,
        ComparisonDifferentValueForegroundColor,
        ComparisonParameterNotFoundColor,
        ComparisonSharedParameterNotFoundColor,
        DataGridCellPale,
        FamilyParameter,
        FamilyTypeParameterColor,
        ForumlaParameter,
        GroupFamilyTemplate,
        MissingParameter,
        NewDraftParameter,
        NewSharedParameter,
        ParameterMissingColor,
        SharedMapping,
        SharedParameterColor,
        UniquedIDValue,
        UpdateSharedParameter,
        GridRowBackground,
        ExportRowBackground,
        GridModifiedCellBackground,
        ExportModifiedCellBackground,
        GridReadOnlyCellBackground,
        ExportReadOnlyCellBackground,
        GridAlternateRowBackground,
        ExportAlternateRowBackground,
        GridSelectedCellBackground,
        ExportSelectedCellBackground
    }
}
