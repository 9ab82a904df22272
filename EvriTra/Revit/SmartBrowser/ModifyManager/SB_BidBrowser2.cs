/*
 * Decides, for the cells currently selected in dataGridView, which parameter commands in the
 * grid's context menu are enabled. Each Manage method sets its own menu item to a starting state,
 * then walks dataGridView.SelectedCells, and for some items every selected row against every
 * selected column, turning the item off at the first cell that fails a rule. The rules check
 * whether the cell's column is in GroupFields, whether its name is in the row's family parameters
 * list, whether the cell has the member background color, and what the row's FamilyTypeInfo holds
 * for that column. Rows carry a FamilyTypeInfo in the ColumnName_AGACurrentFamilyTypeInfo cell and
 * a List<ParameterData> in the ColumnName_AGAFamilyParameters cell. A column is matched to a
 * parameter by either its ParameterName or its ParameterNameGuid. The convert-to-shared and
 * replace-with-family checks read the delete item's Enabled value, so their results depend on the
 * state that item is in when they run.
 */
using Ac.Revit.Menu;
using EvriTra.ElementExtentions;
using EvriTra.Repository;
using EvriTra.Revit.Extentions;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using System.Windows.Forms;
using Microsoft.Win32;
using Parameter = Autodesk.Revit.DB.Parameter;
using EvriTra.Wpf.Controls;
using EvriTra.Wpf.Styles;
using ComboBox = System.Windows.Forms.ComboBox;
using EvriTra.Revit.UnitUtilities;
using CheckedListBox = System.Windows.Forms.CheckedListBox;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class SB_BidBrowser2 : BidBrowserModify2
    {
        /// <summary>
        /// Context menu items whose Enabled state the methods below set; each Manage method does
        /// nothing when its own item is null.
        /// </summary>
        private ToolStripMenuItem menuItemCopyValue;
        private ToolStripMenuItem menuItemConvertToSharedParameters;
        private ToolStripMenuItem menuItemDeleteParameter;
        private ToolStripMenuItem menuItemRenameParameters;
        private ToolStripMenuItem menuItemChangeParameterTypeAndGroup;
        private ToolStripMenuItem menuItemChangeFormula;
        private ToolStripMenuItem menuItemRemoveFormula;
        private ToolStripMenuItem menuItemReplaceWithFamily;

        /// <summary>
        /// Enables the change-formula item only when every selected cell maps to a type parameter
        /// of its row's current family type that stores a string, double or integer and is
        /// determined by a formula. The first cell that fails any check returns early and leaves
        /// the item disabled. With no selected cells the loop body never runs, so the item ends up
        /// enabled.
        /// </summary>
        private void ManageChangeFormulaMenuItem(List<DataGridViewRow> selectedRows, List<DataGridViewColumn> selectedColumns)
        {
            if (menuItemChangeFormula != null)
            {
                // Disabled up front so that every early return and the catch below leave it off;
                // only getting through the whole loop turns it on.
                menuItemChangeFormula.Enabled = false;
                try
                {
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        // A single cell in a GroupFields column is enough to keep the item off.
                        if (GroupFields.Contains(cell.OwningColumn.Name))
                        {
                            return;
                        }

                        try
                        {
                            // A cell whose column name matches a ParameterName in its row's family
                            // parameters list keeps the item off. If the cell value is not a
                            // List<ParameterData>, 'as' yields null and the test fails. Any
                            // exception from the lookup is ignored, so the cell goes on to the
                            // remaining checks.
                            var paramsData = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                            if (!paramsData.IsNullOrEmptyIList() && paramsData.Any(x => x.ParameterName == cell.OwningColumn.Name))
                            {
                                return;
                            }
                        }
                        catch { }

                        // Cells in the type name or family name column also keep the item off.
                        if (cell.OwningColumn.Name.Equals(SBGlobalConstants.ColumnName_TypeName) ||
                            cell.OwningColumn.Name.Equals(SBGlobalConstants.ColumnName_FamilyName))
                        {
                            return;
                        }

                        // Direct cast: a null value passes and returns just below, while a value
                        // of another type throws into the outer catch, which leaves the item
                        // disabled.
                        var familyTypeInfo = (FamilyTypeInfo)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;

                        if (familyTypeInfo == null)
                        {
                            return;
                        }

                        // The column name may equal either the parameter's name or its GUID name,
                        // so both kinds of column resolve to the same ParameterData.
                        var parameterData = familyTypeInfo.typeParamsCurrent.Find(p => p.ParameterName == cell.OwningColumn.Name || p.ParameterNameGuid == cell.OwningColumn.Name);
                        if (parameterData != null)
                        {
                            // Only string, double and integer storage types qualify; an
                            // ElementId-stored parameter, for example, returns here.
                            if (parameterData.BuiltInStorageType != StorageType.String &&
                                parameterData.BuiltInStorageType != StorageType.Double &&
                                parameterData.BuiltInStorageType != StorageType.Integer)
                            {
                                return;
                            }

                            // A formula-driven parameter is the only case that moves on to the
                            // next cell. A parameter not found in typeParamsCurrent, or one
                            // without a formula, falls through to the return below.
                            if (parameterData.IsDeterminedByFormula) continue;
                        }
                        return;
                    }

                    // Reached only when every selected cell passed. For example, three cells in
                    // one column whose Double parameter has a formula in each row's type enable
                    // the item.
                    menuItemChangeFormula.Enabled = true;
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Runs the same checks as ManageChangeFormulaMenuItem in the same order. The
        /// remove-formula item is therefore enabled for exactly the same selections: every cell
        /// must map to a formula-driven string, double or integer type parameter, and an empty
        /// selection enables it.
        /// </summary>
        private void ManageRemoveFormulaMenuItem(List<DataGridViewRow> selectedRows, List<DataGridViewColumn> selectedColumns)
        {
            if (menuItemRemoveFormula != null)
            {
                // Disabled first, so early returns and the catch leave it off.
                menuItemRemoveFormula.Enabled = false;
                try
                {
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        if (GroupFields.Contains(cell.OwningColumn.Name))
                        {
                            return;
                        }

                        try
                        {
                            var paramsData = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                            if (!paramsData.IsNullOrEmptyIList() && paramsData.Any(x => x.ParameterName == cell.OwningColumn.Name))
                            {
                                return;
                            }
                        }
                        catch { }

                        if (cell.OwningColumn.Name.Equals(SBGlobalConstants.ColumnName_TypeName) ||
                            cell.OwningColumn.Name.Equals(SBGlobalConstants.ColumnName_FamilyName))
                        {
                            return;
                        }

                        var familyTypeInfo = (FamilyTypeInfo)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;

                        if (familyTypeInfo == null)
                        {
                            return;
                        }

                        var parameterData = familyTypeInfo.typeParamsCurrent.Find(p => p.ParameterName == cell.OwningColumn.Name || p.ParameterNameGuid == cell.OwningColumn.Name);
                        if (parameterData != null)
                        {
                            if (parameterData.BuiltInStorageType != StorageType.String &&
                                parameterData.BuiltInStorageType != StorageType.Double &&
                                parameterData.BuiltInStorageType != StorageType.Integer)
                            {
                                return;
                            }

                            // As in the change-formula check, only a formula-driven parameter lets
                            // the loop continue; anything else returns with the item off.
                            if (parameterData.IsDeterminedByFormula) continue;
                        }
                        return;
                    }

                    menuItemRemoveFormula.Enabled = true;
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Convert-to-shared starts enabled, and each check below can only turn it off. It survives
        /// only for a selection in one column whose cells all pass the group,
        /// family-parameter-list, member-color and parameter-lookup checks.
        /// </summary>
        private void ManageConvertToSharedParametersItem(List<DataGridViewRow> selectedRows, List<DataGridViewColumn> selectedColumns)
        {
            if (menuItemConvertToSharedParameters != null)
            {
                menuItemConvertToSharedParameters.Enabled = true;

                // Zero or several selected columns disable the item at once. A null column list
                // skips this test and the row-by-column test below, leaving only the cell checks.
                if (selectedColumns != null && selectedColumns.Count != 1)
                {
                    menuItemConvertToSharedParameters.Enabled = false;
                    return;
                }

                //Проверяем, есть ли список выбранных ячеек и что-то в нем есть
                if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0)
                {
                    //Перебираем все выбранные ячейки
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        // Any cell in a GroupFields column ends the check with the item off.
                        if (GroupFields.Contains(cell.OwningColumn.Name))
                        {
                            menuItemConvertToSharedParameters.Enabled = false;
                            return;
                        }

                        try
                        {
                            // A column name found in the row's family parameters list disables the
                            // item. Exceptions from the lookup are ignored, and the scan
                            // continues.
                            var paramsData = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                            if (!paramsData.IsNullOrEmptyIList() && paramsData.Any(x => x.ParameterName == cell.OwningColumn.Name))
                            {
                                menuItemConvertToSharedParameters.Enabled = false;
                                return;
                            }
                        }
                        catch { }
                    }

                    // This count runs only while the delete item is enabled. When the delete item
                    // is off, the convert item keeps whatever the checks above left.
                    if (menuItemDeleteParameter.Enabled)
                    {
                        int count = 0;
                        foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                        {

                            // Counts selected cells painted with the member background color.
                            if (cell.Style.BackColor == SharedResourcesExtensions.GetColor(ThemeResourceKey.BackGroundMemberColor))
                            {
                                count += 1;
                            }
                        }
                        // The item is disabled only when every selected cell has that color. With
                        // 4 cells selected and 4 painted, 4 == 4 gives false; with 3 painted it
                        // stays enabled.
                        menuItemConvertToSharedParameters.Enabled = count == dataGridView.SelectedCells.Count
                                                                        ? false
                                                                        : true;
                    }



                    // Every selected row must hold a type parameter for every selected column.
                    if (menuItemConvertToSharedParameters.Enabled && selectedRows != null && selectedColumns != null)
                    {
                        foreach (DataGridViewRow row in selectedRows)
                        {
                            var familyTypeInfo = row.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value as FamilyTypeInfo;

                            foreach (DataGridViewColumn column in selectedColumns)
                            {
                                // A row without FamilyTypeInfo, or with null typeParamsCurrent,
                                // gives null through the null-conditionals and so counts as a
                                // missing parameter.
                                var parameterData = familyTypeInfo?.typeParamsCurrent?.Find(p => p.ParameterName == column.Name || p.ParameterNameGuid == column.Name);
                                if (parameterData == null)
                                {
                                    // One missing row/column pair disables the item; the break and
                                    // the check after the inner loop stop both loops.
                                    menuItemConvertToSharedParameters.Enabled = false;
                                    break;
                                }
                            }

                            if (!menuItemConvertToSharedParameters.Enabled)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only if every selected cell yields ParameterData through
        /// ExtractParameterDataFromCell and that data is marked as a family parameter. The first
        /// cell giving null or a non-family parameter returns false. With no selected cells the
        /// result is true. Any exception returns false, because the flag is set only after the loop
        /// completes.
        /// </summary>
        private bool IsFamilyParameter(List<DataGridViewRow> selectedRows, List<DataGridViewColumn> selectedColumns)
        {
            bool isFamilyParameter = false;
            try
            {
                //Перебираем все выбранные ячейки
                foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                {
                    FamilyTypeInfo familyTypeInfo = null;
                    ParameterData parameterData = ExtractParameterDataFromCell(cell, out familyTypeInfo);
                    if (parameterData == null || !parameterData.IsFamilyParameter)
                    {
                        return isFamilyParameter;
                    }
                }
                isFamilyParameter = true;
            }
            catch (Exception)
            {

            }

            return isFamilyParameter;
        }

        /// <summary>
        /// Copying is offered only when the selection spans exactly one column. For example, five
        /// cells in one column enable it, while cells in two columns disable it.
        /// </summary>
        private void ManageCopyValueMenuItem(List<DataGridViewColumn> selectedColumns)
        {
            if (menuItemCopyValue != null)
            {
                try
                {
                    {
                        // A null column list throws on Count, and the catch below turns the item
                        // off.
                        menuItemCopyValue.Enabled = selectedColumns.Count == 1;
                    }
                }
                catch
                {
                    menuItemCopyValue.Enabled = false;
                }
            }
        }


        /// <summary>
        /// Delete-parameter starts enabled and is turned off by the group, family-parameter-list,
        /// member-color and built-in checks. Unlike the convert and replace checks, it has no
        /// single-column requirement. A parameter that cannot be found in a row's type does not
        /// disable it.
        /// </summary>
        private void ManageDeleteParameterMenuItem(List<DataGridViewRow> selectedRows, List<DataGridViewColumn> selectedColumns)
        {
            if (menuItemDeleteParameter != null)
            {
                menuItemDeleteParameter.Enabled = true;

                //Проверяем, есть ли список выбранных ячеек и что-то в нем есть
                if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0)
                {
                    //Перебираем все выбранные ячейки
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        // Here a GroupFields cell breaks out of the loop instead of returning. The
                        // item is already off, so the later blocks, which require it enabled, are
                        // skipped.
                        if (GroupFields.Contains(cell.OwningColumn.Name))
                        {
                            menuItemDeleteParameter.Enabled = false;
                            break;
                        }

                        try
                        {
                            var paramsData = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                            // A column name found in the row's family parameters list disables the
                            // item and returns. Lookup exceptions are ignored.
                            if (!paramsData.IsNullOrEmptyIList() && paramsData.Any(x => x.ParameterName == cell.OwningColumn.Name))
                            {
                                menuItemDeleteParameter.Enabled = false;
                                return;
                            }
                        }
                        catch { }
                    }

                    // Same member-color rule as the other items: disabled only if all selected
                    // cells carry that color, e.g. 2 of 2 painted gives off, 1 of 2 gives on.
                    if (menuItemDeleteParameter.Enabled)
                    {
                        int count = 0;
                        foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                        {

                            if (cell.Style.BackColor == SharedResourcesExtensions.GetColor(ThemeResourceKey.BackGroundMemberColor))
                            {
                                count += 1;
                            }
                        }
                        menuItemDeleteParameter.Enabled = count == dataGridView.SelectedCells.Count
                                                                        ? false
                                                                        : true;
                    }

                    // For each selected row and column, a found parameter whose BuiltInParam value
                    // is not -1 disables the item. A missing parameter, or a row without
                    // FamilyTypeInfo, leaves it unchanged.
                    if (menuItemDeleteParameter.Enabled && selectedRows != null && selectedColumns != null)
                    {
                        foreach (DataGridViewRow row in selectedRows)
                        {
                            var familyTypeInfo = row.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value as FamilyTypeInfo;

                            foreach (DataGridViewColumn column in selectedColumns)
                            {
                                var parameterData = familyTypeInfo?.typeParamsCurrent?.Find(p => p.ParameterName == column.Name || p.ParameterNameGuid == column.Name);
                                //Проверяем, что выбранная ячейка нашему семейному типу будет соответствовать параметр вида "-1"
                                if (parameterData != null && (Int64)parameterData.BuiltInParam != -1)
                                {
                                    menuItemDeleteParameter.Enabled = false;
                                    break;
                                }
                                // Stops scanning this row's columns once the item is off. The
                                // outer row loop keeps running, but nothing in it can turn the
                                // item back on.
                                if (!menuItemDeleteParameter.Enabled)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        //замена на семейство
        private void ManageReplaceParameterMenuItems(List<DataGridViewRow> selectedRows, List<DataGridViewColumn> selectedColumns)
        {
            // Replace-with-family starts enabled and needs exactly one selected column. Every cell
            // must pass the group and family-parameter-list checks. Every selected row must hold a
            // shared parameter for that column whose BuiltInParam value is -1.
            if (menuItemReplaceWithFamily != null)
            {
                menuItemReplaceWithFamily.Enabled = true;

                // A column count other than one disables the item at once. A null list skips this
                // and the row-by-column test below.
                if (selectedColumns != null && selectedColumns.Count != 1)
                {
                    menuItemReplaceWithFamily.Enabled = false;
                    return;
                }

                //Проверяем, есть ли список выбранных ячеек и что-то в нем есть
                if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0)
                {
                    //Перебираем все выбранные ячейки
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        // Any cell in a GroupFields column disables the item and returns.
                        if (GroupFields.Contains(cell.OwningColumn.Name))
                        {
                            menuItemReplaceWithFamily.Enabled = false;
                            return;
                        }

                        try
                        {
                            var paramsData = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                            if (!paramsData.IsNullOrEmptyIList() && paramsData.Any(x => x.ParameterName == cell.OwningColumn.Name))
                            {
                                menuItemReplaceWithFamily.Enabled = false;
                                return;
                            }
                        }
                        catch { }
                    }

                    // As in the convert check, the member-color count runs only while the delete
                    // item is enabled, so this item's result depends on the delete item's current
                    // state.
                    if (menuItemDeleteParameter.Enabled)
                    {
                        int count = 0;
                        foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                        {

                            if (cell.Style.BackColor == SharedResourcesExtensions.GetColor(ThemeResourceKey.BackGroundMemberColor))
                            {
                                count += 1;
                            }
                        }
                        // Disabled only when every selected cell has the member background color.
                        menuItemReplaceWithFamily.Enabled = count == dataGridView.SelectedCells.Count
                                                                        ? false
                                                                        : true;
                    }

                    if (menuItemReplaceWithFamily.Enabled && selectedRows != null && selectedColumns != null)
                    {
                        foreach (DataGridViewRow row in selectedRows)
                        {
                            var familyTypeInfo = row.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value as FamilyTypeInfo;

                            foreach (DataGridViewColumn column in selectedColumns)
                            {
                                var parameterData = familyTypeInfo?.typeParamsCurrent?.Find(p => p.ParameterName == column.Name || p.ParameterNameGuid == column.Name);

                                // параметр -1
                                if (parameterData == null || parameterData != null && (Int64)parameterData.BuiltInParam != -1)
                                {
                                    menuItemReplaceWithFamily.Enabled = false;
                                    break;
                                }
                                else if (menuItemReplaceWithFamily.Enabled && !parameterData.isShared)
                                {
                                    // A found -1 parameter that is not shared disables it too.
                                    // This branch does not break, but the Enabled check after the
                                    // inner loop stops the row loop.
                                    menuItemReplaceWithFamily.Enabled = false;
                                }
                            }

                            if (!menuItemReplaceWithFamily.Enabled)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        private void ManageModifyParameterMenuItem(List<DataGridViewColumn> selectedColumns)
        {
            //Вкл/выкл пункт "Изменить тип и группу параметра"
            if (menuItemChangeParameterTypeAndGroup != null)
            {
                // The change-type-and-group item starts enabled only when at least one cell is
                // selected.
                menuItemChangeParameterTypeAndGroup.Enabled =
                    (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0);

                // It also needs exactly one selected column; a null or multi-column list turns it
                // off, and the cell scan below is then skipped.
                if (selectedColumns == null || (selectedColumns != null && selectedColumns.Count != 1))
                {
                    menuItemChangeParameterTypeAndGroup.Enabled = false;
                }

                if (menuItemChangeParameterTypeAndGroup.Enabled)
                {
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        //Проверяем, что выбранная ячейка не парамет вида АГ_Группа Куб
                        if (cell.Style.BackColor == SharedResourcesExtensions.GetColor(ThemeResourceKey.BackGroundMemberColor))
                        {
                            menuItemChangeParameterTypeAndGroup.Enabled = false;
                            return;
                        }
                        try
                        {
                            var paramsData = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                            // A column name listed in the row's family parameters list also
                            // disables it. Exceptions from this lookup are ignored.
                            if (!paramsData.IsNullOrEmptyIList() && paramsData.Any(x => x.ParameterName == cell.OwningColumn.Name))
                            {
                                menuItemChangeParameterTypeAndGroup.Enabled = false;
                                return;
                            }
                        }
                        catch { }

                        // Rows whose FamilyTypeInfo or typeParamsCurrent is null skip the built-in
                        // check and leave the item as it is.
                        var familyTypeInfo = (FamilyTypeInfo)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;
                        if (familyTypeInfo != null && familyTypeInfo.typeParamsCurrent != null)
                        {
                            foreach (DataGridViewColumn column in selectedColumns)
                            {
                                // The single selected column is looked up in the row's type
                                // parameters. A found parameter whose BuiltInParam is not -1
                                // disables the item, while a missing parameter leaves it on. The
                                // break only leaves the column loop; later cells are still
                                // scanned, but nothing sets the item back on.
                                var parameterData = familyTypeInfo.typeParamsCurrent.Find(p => p.ParameterName == column.Name || p.ParameterNameGuid == column.Name);

                                if (parameterData != null)
                                {
                                    try
                                    {
                                        //Проверяем, что выбранная ячейка нашему семейному типу будет соответствовать параметр вида "-1"
                                        if ((Int64)parameterData.BuiltInParam != -1)
                                        {
                                            menuItemChangeParameterTypeAndGroup.Enabled = false;
                                            break;
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The rename item needs a non-empty selection whose cells all lie in the same column as
        /// the first selected cell. None of those cells may be in a GroupFields column or have a
        /// column name in its row's family parameters list. The column's parameter must not be
        /// built-in or shared in any row, and not every cell may carry the member background color.
        /// </summary>
        private void ManageRenameParametersMenuItem()
        {
            if (menuItemRenameParameters != null)
            {
                if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0)
                {
                    menuItemRenameParameters.Enabled = true;
                    string currentColumnName = dataGridView.SelectedCells[0].OwningColumn.Name;
                    // takeFirst becomes false only when the same-column scan breaks. The item is
                    // then already off, and the parameter check below is skipped.
                    bool takeFirst = true;
                    foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                    {
                        //Проверяем, что все выбранные ячейки хранятся в тех же столбцах, что и первая
                        if (!currentColumnName.Equals(cell.OwningColumn.Name) || GroupFields.Contains(cell.OwningColumn.Name))
                        {
                            menuItemRenameParameters.Enabled = false;
                            takeFirst = false;
                            break;
                        }
                        try
                        {
                            var paramsData = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                            if (!paramsData.IsNullOrEmptyIList() && paramsData.Any(x => x.ParameterName == cell.OwningColumn.Name))
                            {
                                menuItemRenameParameters.Enabled = false;
                                return;
                            }
                        }
                        catch { }
                    }

                    if (takeFirst)
                    {
                        foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                        {
                            var familyTypeInfo = (FamilyTypeInfo)cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value;
                            if (familyTypeInfo != null && familyTypeInfo.typeParamsCurrent != null)
                            {
                                // Each row's type is searched for the first selected cell's
                                // column, which after the scan above is the column of every
                                // selected cell. A BuiltInParam value other than -1, or a shared
                                // parameter, disables renaming; a missing parameter leaves it on.
                                var parameterData = familyTypeInfo.typeParamsCurrent.Find(x => x.ParameterName == dataGridView.SelectedCells[0].OwningColumn.Name || x.ParameterNameGuid == dataGridView.SelectedCells[0].OwningColumn.Name);
                                if (parameterData != null && ((Int64)parameterData.BuiltInParam != -1 || parameterData.isShared))
                                {
                                    menuItemRenameParameters.Enabled = false;
                                    break;
                                }
                            }
                        }
                    }

                    // Applied only if still enabled: the item turns off when every selected cell
                    // has the member background color.
                    if (menuItemRenameParameters.Enabled)
                    {
                        int count = 0;
                        foreach (DataGridViewCell cell in dataGridView.SelectedCells)
                        {
                            if (cell.Style.BackColor == SharedResourcesExtensions.GetColor(ThemeResourceKey.BackGroundMemberColor))
                            {
                                count += 1;
                            }
                        }
                        menuItemRenameParameters.Enabled = count == dataGridView.SelectedCells.Count
                                                                        ? false
                                                                        : true;
                    }
                }
                else
                {
                    // With no selected cells, nothing can be renamed, so the item is disabled.
                    menuItemRenameParameters.Enabled = false;
                }
            }
        }
    }
}
