/*
 * Turns the rows of a family-modification grid into a standalone DataTable for export. GetData
 * copies the grid's bound table and drops its helper columns. It then makes a column read-only
 * when the first row's parameter in it is a classification or assembly code, a fixed built-in id
 * or a material reference. Each row's cells are cloned, with background colours mapped from grid
 * theme colours to export colours, into hidden "dgvc_" columns. ExtractParameterDataFromCell finds
 * the parameter behind a cell from the FamilyTypeInfo and family parameter lists kept in the row's
 * hidden columns.
 */
using EvriTra.ElementUtils;
using EvriTra.Revit.Extentions;
using EvriTra.Revit.SmartBrowser;
using EvriTra.Revit.SmartBrowser.Interfaces;
using EvriTra.Revit.SmartBrowser.ModifyManager;
using EvriTra.SmartBrowser.Models.FamilyLibrary;
using EvriTra.Utilities;
using EvriTra.Wpf.Controls;
using EvriTra.Wpf.Styles;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvriTra.SmartBrowser.BusinessLogic.ModifyFamilies
{
    public class DataConverter : IDataConverter
    {
        /// <summary>
        /// Built-in parameter id whose columns are forced to read-only in the exported table,
        /// alongside classification and assembly codes.
        /// </summary>
        private const long ExcludedBuiltInParameterId = -1005501L;

        public DataTable GetData(DataGridView dataGridView)
        {
            // First of all we have to create copy of our source table
            // Then we have to add some columns whitch will contain additional (hideen) information, so when we save information to famility instance we can get needed (assebmly, classification code) information.

            var data = ((DataTable)dataGridView.DataSource).Copy();

            // Helper columns carrying paths and the row's FamilyTypeInfo and parameter lists; they
            // are stripped from the copy so they do not appear in the export.
            List<string> modifyProperyties = new List<string>();
            modifyProperyties.Add(SBGlobalConstants.ColumnName_FullPath);
            modifyProperyties.Add(SBGlobalConstants.ColumnName_PngPath);
            modifyProperyties.Add(SBGlobalConstants.ColumnName_DwfxPath);
            modifyProperyties.Add(SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo);
            modifyProperyties.Add(SBGlobalConstants.ColumnName_AGAoType);
            modifyProperyties.Add(SBGlobalConstants.ColumnName_AGAFamilyParameters);

            foreach (var p in modifyProperyties)
            {
                if (data.Columns.Contains(p))
                {
                    data.Columns.Remove(p);
                }
            }

            if (data.Columns.Contains(SBGlobalConstants.ColumnName_GUID))
            {
                // Stays in the table because the later row lookup matches grid rows to table rows
                // by GUID; it is only flagged as hidden.
                data.Columns[SBGlobalConstants.ColumnName_GUID].ExtendedProperties.Add("Visible", false);
            }

            foreach (DataGridViewColumn col in dataGridView.Columns)
            {
                if (col.Name != SBGlobalConstants.ColumnName_GUID)
                {
                    // Read-only grid columns and empty grids skip the parameter check, but still
                    // get their hidden cell column below.
                    if (!col.ReadOnly && dataGridView.Rows.Count > 0)
                    {
                        FamilyTypeInfo familyTypeInfo = null;
                        // Only the first row's cell decides read-only status for the whole column.
                        var parameterData = ExtractParameterDataFromCell(dataGridView.Rows[0].Cells[col.Name], ref familyTypeInfo);
                        if (parameterData != null)
                        {
                            var classificationCode = ParameterUtilsAc.GetClassificationCode();
                            var assemblyCode = ParameterUtilsAc.GetAssemblyCode();
                            if (parameterData.BuiltInParam == classificationCode || parameterData.BuiltInParam == assemblyCode || (long)parameterData.BuiltInParam == ExcludedBuiltInParameterId)
                            {
                                data.Columns[col.Name].ReadOnly = true;
                            }
                            else if (parameterData.BuiltInParameterType == Autodesk.Revit.DB.SpecTypeId.Reference.Material)
                            {
                                data.Columns[col.Name].ReadOnly = true;
                            }
                        }
                    }

                    // Added for every non-GUID grid column. With a column named "Width", each
                    // table row gets a cloned cell in "dgvc_Width", so the export can reproduce
                    // cell formatting.
                    data.Columns.Add("dgvc_" + col.Name, typeof(DataGridViewCell));
                    data.Columns["dgvc_" + col.Name].ExtendedProperties.Add("Visible", false);
                }
            }
                        
            // we have to add colors as we added style editing.

            var transform = new Dictionary<Color, Color>()
            {
                { ThemeResourceKey.GridRowBackground.GetColor(), ThemeResourceKey.ExportRowBackground.GetColor() },
                { ThemeResourceKey.GridModifiedCellBackground.GetColor(), ThemeResourceKey.ExportModifiedCellBackground.GetColor() },
                { ThemeResourceKey.GridReadOnlyCellBackground.GetColor(), ThemeResourceKey.ExportReadOnlyCellBackground.GetColor() },
                { ThemeResourceKey.GridAlternateRowBackground.GetColor(), ThemeResourceKey.ExportAlternateRowBackground.GetColor() },
                { ThemeResourceKey.GridSelectedCellBackground.GetColor(), ThemeResourceKey.ExportSelectedCellBackground.GetColor() },
            };

            var transformation = new EvriTra.Revit.Extentions.Utilities.Transformation<Color> { TransformationItems = transform };

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // A failure for one row, such as a missing GUID value, is swallowed, and that
                // row's "dgvc_" columns stay empty while the loop moves on.
                try
                {
                    // Single quotes are doubled so the GUID works as a DataTable.Select string
                    // literal: a value a'b becomes '{a''b}' inside the filter.
                    var select = $"{SBGlobalConstants.ColumnName_GUID} = '{row.Cells[SBGlobalConstants.ColumnName_GUID].Value.ToString().Replace("'", "''")}'";
                    var dataRow = data.Select(select).FirstOrDefault();

                    if (dataRow != null)
                    {
                        foreach (DataGridViewColumn col in dataGridView.Columns)
                        {
                            if (col.Name == SBGlobalConstants.ColumnName_GUID)
                            {
                                continue;
                            }

                            // A clone is stored so that restyling its background does not change
                            // the cell shown in the grid.
                            var cell = (DataGridViewCell)row.Cells[col.Name].Clone();

                            // Background precedence is the cell's own style, then the column's
                            // default style, then the row's default style; the first non-empty
                            // colour wins.
                            var sourceColor = !row.Cells[col.Name].Style.BackColor.IsEmpty ? row.Cells[col.Name].Style.BackColor :
                                              !col.DefaultCellStyle.BackColor.IsEmpty ? col.DefaultCellStyle.BackColor : row.DefaultCellStyle.BackColor;

                            cell.Style.BackColor = transformation.Transform(sourceColor);


                            dataRow["dgvc_" + col.Name] = cell;
                        }
                    }
                }
                catch
                { }
            }

            // Marks the table as carrying styled cells in its "dgvc_" columns.
            data.ExtendedProperties.Add("ColorsIncluded", true);
            return data;
        }

        /// <summary>
        /// Returns null on any exception, so callers treat "no parameter" and "lookup failed"
        /// alike. familyTypeInfo is assigned as a side effect before the search.
        /// </summary>
        ParameterData ExtractParameterDataFromCell(DataGridViewCell cell, ref FamilyTypeInfo familyTypeInfo)
        {
            try
            {
                familyTypeInfo = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo].Value as FamilyTypeInfo;
                if (familyTypeInfo != null)
                {
                    // Writes the row's category name into the FamilyTypeInfo object held in the
                    // grid cell, so the shared object itself is changed.
                    familyTypeInfo.CategoryName = cell.OwningRow.Cells[SBGlobalConstants.ColumnName_Category].Value.ToString();
                }
                // A column matches on the parameter's name or its name GUID. If the row has no
                // FamilyTypeInfo, this line throws and the outer catch returns null.
                ParameterData currentParameterData = familyTypeInfo.typeParamsCurrent.Find(p => p.ParameterName == cell.OwningColumn.Name || p.ParameterNameGuid == cell.OwningColumn.Name);

                if (currentParameterData == null)
                {
                    try
                    {
                        // Fallback search in the row's family-level parameters when the current
                        // type parameters have no match; errors here leave the result null.
                        var fpd = cell.OwningRow.Cells[EvriTra.Revit.SmartBrowser.SBGlobalConstants.ColumnName_AGAFamilyParameters].Value as List<ParameterData>;
                        if(!CollectionUtils.IsNullOrEmptyIList(fpd))
                        {
                            currentParameterData = fpd.Find(x=>x.ParameterName == cell.OwningColumn.Name || x.ParameterNameGuid == cell.OwningColumn.Name);
                        }
                    }
                    catch {
                    }
                }

                return currentParameterData;
            }
            catch
            { }

            return null;
        }
    }
}
