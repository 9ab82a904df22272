/*
 * Colors the cells of the family-type grid to show each parameter's change state and renamed
 * family, type or category names, and locks some cells against editing. ColorCells walks every
 * column and, inside each column, every row, or only one row when an index is given. Parameter
 * columns get a background from the state of the parameter behind the cell. That parameter is
 * looked up by column name in the row's current FamilyTypeInfo, with a fallback to the parameter
 * list held in a hidden column. The type, family and category columns only get a changed-value
 * text color. Later steps in a pass overwrite earlier colors, so the order of the checks decides
 * which color a cell ends with.
 */
using Autodesk.Revit.DB;
using EvriTra.Revit.Extentions.Common;
using EvriTra.Revit.Extentions.Common.Controls;
using EvriTra.SmartBrowser.Common;
using EvriTra.SmartBrowser.Models;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Wpf.Controls;
using EvriTra.Wpf.Styles;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    public partial class SB_BidBrowser2 : BidBrowserModify2
    {
        /// <summary>
        /// Family collection searched by file path when styling the rearrange-parameters checkbox.
        /// It must hold the families shown in the grid before ColorCells reaches such a cell;
        /// otherwise the lookup throws and the pass stops in the outer catch.
        /// </summary>
        public Families UserFamilies;

        /// <summary>
        /// Passing a row index restyles only that row, for example ColorCells(3); the default -1
        /// restyles the whole grid. Columns stay the outer loop, so every column is still visited
        /// when only one row is processed.
        /// </summary>
        private void ColorCells(int rowIndex = -1)
        {
            // Any exception not handled by the inner try blocks ends the whole pass silently. The
            // remaining columns and rows then keep the styles they had before.
            try
            {
                foreach (DataGridViewColumn column in dataGridView.Columns)
                {
                    // Read-only or hidden columns are skipped, except the type name, family name
                    // and category columns. Those are styled even when read-only or hidden,
                    // because their text color flags renames and category changes.
                    if (column.ReadOnly == true || column.Visible == false) 
                        if ( !column.Name.Equals(SBGlobalConstants.ColumnName_TypeName) && !column.Name.Equals(SBGlobalConstants.ColumnName_FamilyName) && !column.Name.Equals(SBGlobalConstants.ColumnName_Category))
                        continue;

                    foreach (DataGridViewRow row in dataGridView.Rows)
                    { 
                        if (rowIndex != -1)
                            if (row.Index != rowIndex) continue;

                        // Skip the Color Cell if Grouping , we should color header row of group template row cell 
                        if (!_groupFields.Any(x => x == column.Name))
                            row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.GroupFamilyTemplate);

                        // if it subcategory
                        var ofamilyType = row.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value as FamilyTypeInfo;
                        // The current family type info comes from a hidden column and may be null.
                        // When it is null the subcategory check is skipped, and the parameter
                        // lookup has to succeed through the row's stored parameter list.
                        if (ofamilyType != null)
                        {
                            // Grouping columns are not given the template color above. For a type
                            // that will create subcategories they get the subcategory color
                            // instead.
                            if (ofamilyType.createSubcategories)
                            {
                                if (_groupFields.Any(x => x == column.Name))
                                {
                                    row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.AddSubCategory);
                                }
                            }
                        }

                        // Parameter columns are handled here. Everything below picks a background,
                        // text color, read-only flag and tooltip from the parameter behind this
                        // cell.
                        if (!column.Name.Equals(SBGlobalConstants.ColumnName_TypeName) && !column.Name.Equals(SBGlobalConstants.ColumnName_FamilyName) && !column.Name.Equals(SBGlobalConstants.ColumnName_Category))
                        {
                            // The first lookup matches the column name against either the
                            // parameter's plain name or its GUID-qualified name in the type's
                            // current parameters.
                            var param = ofamilyType?.typeParamsCurrent.Find(x => x.ParameterName == column.Name || x.ParameterNameGuid == column.Name);
                            // A shared parameter is dropped here when its GUID-qualified name
                            // already exists as a data table column. The cell is then resolved
                            // through the fallback lookup below.
                            if(param != null && !string.IsNullOrWhiteSpace(param.Guid))
                            {
                                // this is already shared
                                //we are looking for parameter that assign before it loaded to project
                                if (_dataTable.Columns.Contains(param.ParameterNameGuid))
                                    param = null;
                            }

                            // The fallback searches the row's stored parameter list first, then
                            // the type's parameters by GUID-qualified name only. Exceptions here,
                            // such as a null family type, are swallowed and leave param null,
                            // which sends the cell to the draft styling further down.
                            if (param == null)
                            {
                                try
                                {
                                    //when no project is open
                                    var paramList = row.Cells[SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                                    if (!paramList.IsNullOrEmptyIList())
                                    {
                                        param = paramList.Find(x => x.ParameterName == column.Name || x.ParameterNameGuid == column.Name);
                                    }
                                    if (param==null)
                                        param = ofamilyType.typeParamsCurrent.Find(x => x.ParameterNameGuid == column.Name);
                                }
                                catch { }
                            }
                                    
                            // A resolved parameter is styled in stages. The state chain picks a
                            // base background; then the changed-value, formula and special-export
                            // checks may overwrite it; the storage-type checks come last and
                            // adjust locking and text color. Example: a shared new parameter that
                            // also has a formula ends formula-colored, because the formula step
                            // runs later.
                            if (param != null)
                            {
                                // A missing parameter takes precedence over every state-based
                                // color in this chain and is locked. The steps after the chain can
                                // still change some of its styling.
                                if (param.parameterState != null && param.parameterState.missingParam)
                                {
                                    row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.MissingParameter);
                                    row.Cells.Cell(column.Name).ReadOnly = true;
                                }
                                else
                                {
                                    //Check if parameter is shared and new parameter
                                    if (param.isShared && param.parameterState != null && (param.parameterState.parameterStatus == ActionStatus.newParameter || param.parameterState.modified))
                                    {
                                        //-1- New Shared Parameter = Green
                                        if (param.parameterState.parameterStatus == ActionStatus.newParameter || param.parameterState.parameterStatus == ActionStatus.newMappedParameter)
                                        {
                                            // Only shared parameters that are new or modified
                                            // reach this point. A newMappedParameter status with
                                            // modified false fails the outer test and falls
                                            // through, so it gets the new-shared color here only
                                            // when modified is also set.
                                            row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.NewSharedParameter);
                                        }
                                        else if (param.parameterState != null && param.parameterState.modified)
                                        {
                                            row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.AndroidGreenLight);
                                        }
                                    }
                                    //Check if parameter is deleted, updated or lock parameter
                                    else if (param.parameterState != null && (param.parameterState.parameterStatus == ActionStatus.updateParameter || param.parameterState.modified || param.parameterState.lockParameter || param.parameterState.replaceParam))
                                    {
                                        // This branch also takes non-shared parameters and shared
                                        // ones that failed the test above. The update status wins
                                        // over replace, which wins over modified or locked, though
                                        // the last two give the same light green.
                                        if (param.parameterState.parameterStatus == ActionStatus.updateParameter)
                                        {
                                            row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.UpdateSharedParameter);
                                        }
                                        else if (param.parameterState.replaceParam)
                                        {
                                            row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.AndroidGreenLight);
                                        }
                                        else if (param.parameterState.modified || param.parameterState.lockParameter)
                                        {
                                            row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.AndroidGreenLight);
                                        }
                                    }
                                    //Check if Family Parameter only(Non Shared)
                                    else if ((!param.isShared &&
                                        ((!param.ParameterIsInstance && param.parameterState == null) ||
                                           (!param.ParameterIsInstance && param.parameterState != null && param.parameterState.parameterStatus == ActionStatus.oldParameter && param.parameterState.renamedParameter) ||

                                           //If Family Parameter Value Changed (Field Change)
                                           (!param.ParameterIsInstance && param.parameterState != null && param.parameterState.parameterStatus == ActionStatus.fixBrokenElement && param.parameterState.changedValue) ||

                                           //If Family Parameter Value Changed (Reset Broken element)
                                           (!param.ParameterIsInstance && param.parameterState != null && param.parameterState.parameterStatus == ActionStatus.oldParameter && param.parameterState.changedValue) ||

                                           //If Family Parameter Value Changed (Reset Broken element)
                                           (!param.ParameterIsInstance && param.parameterState != null && param.parameterState.parameterStatus == ActionStatus.resetBrokenElement && param.parameterState.renamedParameter))) ||

                                           //Default family type parameter not effected
                                           (!param.ParameterIsInstance && param.parameterState != null && param.parameterState.parameterStatus == ActionStatus.oldParameter && !param.parameterState.changedValue && !param.parameterState.missingParam && !param.parameterState.modified && !param.parameterState.newParameter && !param.parameterState.renamedParameter && (param.parameterState.oldParameterName == null || param.parameterState.oldParameterName != null && param.parameterState.oldParameterName.Count == 0))
                                        )
                                    {
                                        //Check if this family parameter
                                        if (param.IsFamilyParameter)
                                        {
                                            //Family Parameter , Yellow
                                            row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.FamilyParameter);
                                            // The branch above covers type (non-instance)
                                            // parameters with no state, or whose state is old,
                                            // reset or fix-broken and only renamed or
                                            // value-changed. Its last alternative, an untouched
                                            // old type parameter with no recorded old names,
                                            // applies whether or not the parameter is shared. Only
                                            // family parameters take their editability from the
                                            // parameter; the other branches leave ReadOnly as they
                                            // found it unless a later step locks it.
                                            row.Cells.Cell(column.Name).ReadOnly = param.isReadOnly;
                                        }
                                        else
                                        {
                                            //This is family type Parameter
                                            row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.AICeilingLighterBlue);

                                        }
                                    }
                                    else if ((param.parameterState == null && param.isShared)||
                                        (param.parameterState != null && param.isShared && param.parameterState.parameterStatus == ActionStatus.oldParameter && param.parameterState.renamedParameter)
                                        )
                                    {
                                        // Shared parameters with no state, or old ones that were
                                        // only renamed, get the mapping color. A parameter that
                                        // matches none of the branches keeps the background it
                                        // already had.
                                        row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.SharedMapping);
                                    }
                                }
                                // This runs after the chain, so a changed value replaces the
                                // chain's background with the mapping color for shared parameters.
                                // Non-shared parameters keep their background and only get the
                                // changed-value text color.
                                if (param.parameterState != null)
                                {
                                    if (!param.parameterState.missingParam && param.parameterState.changedValue)
                                    {
                                        row.Cells.Cell(column.Name).Style.ForeColor = SharedResources.GetColor(ThemeResourceKey.ChangingValue);

                                        //For shared parameter only we need to show blue
                                        if(param.isShared)
                                        {
                                            row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.SharedMapping);

                                        }
                                            
                                    }
                                }
                                // Formula-driven parameters get the formula color and show their
                                // formula as a tooltip, overriding any earlier background. A
                                // parameter with a state marked missing is left out.
                                if (param.IsDeterminedByFormula)
                                {
                                    if(param.parameterState==null)
                                    {
                                        row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.ForumlaParameter);
                                        row.Cells.Cell(column.Name).ToolTipText = param.Formula;
                                    }
                                    else if(!param.parameterState.missingParam)
                                    {
                                        row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.ForumlaParameter);
                                        row.Cells.Cell(column.Name).ToolTipText = param.Formula;
                                    }
                                }
                                // Special exported parameters are repainted light green after the
                                // formula step, so they win over it. Only the one exported from
                                // the family also gets the changed-value text color.
                                if (param.parameterState != null)
                                {
                                    if (param.parameterState.parameterStatus == ActionStatus.specialExportedParameterFromFamily || param.parameterState.parameterStatus == ActionStatus.specialExportedParameter)
                                    {
                                        // Green MixerParameter, Preexisting exported label
                                        row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.AndroidGreenLight);
                                        if (param.parameterState.parameterStatus == ActionStatus.specialExportedParameterFromFamily)
                                            row.Cells.Cell(column.Name).Style.ForeColor = SharedResources.GetColor(ThemeResourceKey.ChangingValue);
                                    }
                                }
                                // These checks lock cells whose values are element references,
                                // family types, materials or classification fields. The empty
                                // catch means a failure in these checks leaves the cell as already
                                // styled.
                                try
                                {
                                    if (param.BuiltInStorageType == StorageType.ElementId)
                                    {
                                        row.Cells.Cell(column.Name).ReadOnly = true;
                                        // If the value was changed, the text keeps the
                                        // changed-value color set earlier; otherwise it is shown
                                        // in the ID-value color. The same rule repeats in the two
                                        // branches below.
                                        if (param.parameterState == null || (param.parameterState != null && !param.parameterState.changedValue))
                                            row.Cells.Cell(column.Name).Style.ForeColor = SharedResources.GetColor(ThemeResourceKey.UniquedIDValue);

                                    }
                                    else if (EvriTra.Revit.UnitUtilities.MyUnit.IsFamilyTypeForgeId(param.BuiltInParameterType) || param.BuiltInParameterType == SpecTypeId.Reference.Material)
                                    {

                                        row.Cells.Cell(column.Name).ReadOnly = true;
                                        if (param.parameterState == null || (param.parameterState != null && !param.parameterState.changedValue))
                                            row.Cells.Cell(column.Name).Style.ForeColor = SharedResources.GetColor(ThemeResourceKey.UniquedIDValue);

                                    }
                                    else if (param.BuiltInParam == BuiltInParameter.LOOKUP_CLASSIFICATION_NUMBER || param.BuiltInParam == EvriTra.ElementUtils.ParameterUtilsAc.GetClassificationDescription())
                                    {
                                        row.Cells.Cell(column.Name).ReadOnly = true;
                                        if (param.parameterState == null || (param.parameterState != null && !param.parameterState.changedValue))
                                            row.Cells.Cell(column.Name).Style.ForeColor = SharedResources.GetColor(ThemeResourceKey.UniquedIDValue);
                                    }
                                }
                                catch { }
                            }
                            else
                            {
                                //-17-DefaultItemColor New deleted before loading to Project = Ligth Gray
                                row.Cells.Cell(column.Name).Style.BackColor = SharedResources.GetColor(ThemeResourceKey.NewDraftParameter);
                            // With no parameter found, the cell gets the draft background. Every
                            // column except the rearrange-parameters checkbox is also locked.
                            if(!column.Name.Equals(SBGlobalConstants.ColumnName_RearrangeParams))
                                    row.Cells.Cell(column.Name).ReadOnly = true;
                                        else
                            {
                                // The rearrange checkbox depends on its family, found by matching
                                // the row's full path against UserFamilies. A path with no match
                                // gives null, the property read below then throws, and the pass
                                // stops in the outer catch.
                                var fullPath = row.Cells[SBGlobalConstants.ColumnName_FullPath].Value;
                                var ofamily = UserFamilies.Family.Where(x => x.Path == fullPath as string).FirstOrDefault();
                                var cell = row.Cells.Cell(column.Name);
                                // When parameter ordering is disabled for the family, the checkbox
                                // is flattened, locked and grayed, replacing the draft background.
                                // The casts expect this column to hold checkbox cells.
                                if (!ofamily.ParametersOrderEnabled)
                                {
                                    ((DataGridViewCheckBoxCell)cell).FlatStyle = FlatStyle.Flat;

                                    cell.ReadOnly = true;

                                    cell.Style.BackColor = System.Drawing.Color.LightGray;
                                    cell.Style.ForeColor = System.Drawing.Color.DarkGray;
                                }
                                else
                                {

                                    ((DataGridViewCheckBoxCell)cell).FlatStyle = FlatStyle.Standard;
                                    // When ordering is enabled, the checkbox becomes editable
                                    // again and takes the column's default colors. This undoes
                                    // both the draft color and any gray left from an earlier pass
                                    // over the same row.
                                    cell.ReadOnly = false;
                                    cell.Style.BackColor = cell.OwningColumn.DefaultCellStyle.BackColor;
                                    cell.Style.ForeColor = cell.OwningColumn.DefaultCellStyle.ForeColor;
                                }
                            }

                            }
                        }
                        else
                        {
                            // Name columns only get a text color. The family name and category are
                            // flagged when the current family type records a rename or a category
                            // change; a null family type leaves them unchanged.
                            if (column.Name.Equals(SBGlobalConstants.ColumnName_FamilyName) && ofamilyType != null && ofamilyType.renamedFamily)
                            {
                                row.Cells.Cell(column.Name).Style.ForeColor = SharedResources.GetColor(ThemeResourceKey.ChangingValue);
                            }
                            if (column.Name.Equals(SBGlobalConstants.ColumnName_Category) && ofamilyType != null && ofamilyType.changeCategory)
                            {
                                row.Cells.Cell(column.Name).Style.ForeColor = SharedResources.GetColor(ThemeResourceKey.ChangingValue);
                            }
                            if (column.Name.Equals(SBGlobalConstants.ColumnName_TypeName))
                            {
                                if(ofamilyType != null && ofamilyType.renamedType)
                                {
                                    row.Cells.Cell(column.Name).Style.ForeColor = SharedResources.GetColor(ThemeResourceKey.ChangingValue);
                                }
                                try
                                {
                                    // The type name is also flagged when the row's type object
                                    // carries the flagRevitType action. The hard cast throws on
                                    // any other kind of value, and that exception is swallowed,
                                    // leaving the cell as styled so far.
                                    var type = (oType)row.Cells[SBGlobalConstants.ColumnName_AGAoType].Value;
                                    if (type != null)
                                    {
                                        if (type.TypeStatus != null)
                                        {
                                            if (type.TypeStatus.action == ActionStatus.flagRevitType)
                                            {
                                                row.Cells.Cell(column.Name).Style.ForeColor = SharedResources.GetColor(ThemeResourceKey.ChangingValue);
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
            catch { }
        }
    }
}
