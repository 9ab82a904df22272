/*
 * Builds the family editor's grid table and rebuilds one family's rows in it.
 * BuildDataTableWithoutWorker adds the fixed columns, one string column per key of the parameter
 * dictionary, then rows for every family. UpdateDataTableEntries drops one family's rows, adds
 * columns for any new parameter names, then rebuilds that family's rows. Both fill rows through
 * AddFamilyRows, which records each row's type parameters under the row GUID (path plus type
 * index) in the dictionary it is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using EvriTra.SmartBrowser.Models.FamilyLibrary;

namespace EvriTra.Revit.SmartBrowser.ModifyManager
{
    /// <summary>
    /// The grid table of the family editor: one row per family type, the family's fixed columns
    /// (category, family, type, ...), hidden columns holding the row's objects (GUID, paths, the type,
    /// its FamilyTypeInfo, the family parameters), whether the family's parameters are to be ordered and one column per parameter name with the type's
    /// value (a family-level parameter gives its value to every type of the family).
    /// </summary>
    public static class DataManager
    {
        public static DataTable BuildDataTableWithoutWorker(Families families, Dictionary<string, List<ParameterData>> parameterNamesWithAllData,
                                                           Document document, Dictionary<string, List<ParameterData>> familyTypesAndParameters)
        {
            DataTable dataTable = new DataTable("Families");
            AddFixedColumns(dataTable);
            // Only the dictionary's keys are used here, so parameter columns follow the key order
            // after the fixed columns; the ParameterData lists are ignored.
            if (parameterNamesWithAllData != null)
            {
                foreach (string parameterName in parameterNamesWithAllData.Keys)
                {
                    AddParameterColumn(dataTable, parameterName);
                }
            }
            // Cleared before the rows are built, so the dictionary ends up holding only this
            // table's row GUIDs; when it is null, no row parameters are recorded.
            familyTypesAndParameters?.Clear();
            if (families?.Family != null)
            {
                foreach (oFamily family in families.Family)
                {
                    // No GUID set is passed: a full build has no filtered grid to keep in step.
                    AddFamilyRows(dataTable, family, familyTypesAndParameters, null);
                }
            }
            return dataTable;
        }

        /// <summary>
        /// Replaces the rows of the family with rows built from its current types (new parameter
        /// columns are added); the GUIDs of the new rows join currentDataGridRows, so a grid filtered
        /// by those GUIDs keeps showing the family.
        /// </summary>
        public static void UpdateDataTableEntries(ref DataTable dataTable, oFamily family, Document document, Families families, ref HashSet<string> currentDataGridRows)
        {
            if (dataTable == null || family == null)
            {
                return;
            }
            // Rows are matched by the same oFamily instance, not by an equal path. ToList takes a
            // snapshot first, because removing rows while enumerating dataTable.Rows would change
            // the collection under the loop.
            foreach (DataRow row in dataTable.Rows.Cast<DataRow>().Where(r => ReferenceEquals(r[SBGlobalConstants.ColumnName_AGAOriginalFamily], family)).ToList())
            {
                // The old GUIDs leave the set; AddFamilyRows adds the new ones back. A family that
                // now has fewer types therefore ends up with fewer GUIDs in the set.
                currentDataGridRows?.Remove(Convert.ToString(row[SBGlobalConstants.ColumnName_GUID]));
                dataTable.Rows.Remove(row);
            }
            foreach (ParameterData parameterData in AllParameters(family))
            {
                // A parameter whose name or GUID-name already has a column gets no new column; a
                // new column is always named by ParameterName.
                if (!dataTable.Columns.Contains(parameterData.ParameterName) && !dataTable.Columns.Contains(parameterData.ParameterNameGuid))
                {
                    AddParameterColumn(dataTable, parameterData.ParameterName);
                }
            }
            // Created here so the new rows' GUIDs are still collected; the ref parameter hands the
            // new set back to the caller.
            if (currentDataGridRows == null)
            {
                currentDataGridRows = new HashSet<string>();
            }
            // Row parameters go into the window's shared static dictionary, where entries for the
            // same GUID are overwritten.
            AddFamilyRows(dataTable, family, FormModifyFamilies.FamilyTypesAndParameters, currentDataGridRows);
        }

        /// <summary>
        /// The GUID of a type's row: the family file and the type's place in it, so it stays the same
        /// when the type is renamed.
        /// </summary>
        public static string GetRowGuid(oFamily family, int typeIndex)
        {
            // For example a family at C:\Lib\Door.rfa and its third type give "C:\Lib\Door.rfa|2".
            // Removing or reordering types shifts the later indices, so the GUID follows the
            // type's position in the list.
            return family.Path + "|" + typeIndex;
        }

        private static IEnumerable<ParameterData> AllParameters(oFamily family)
        {
            // Type parameters come first, then family parameters. Null types, null lists and
            // unnamed parameters are dropped; duplicates stay, and the callers' Contains checks
            // absorb them.
            IEnumerable<ParameterData> typeParameters = (family.Types ?? new List<oType>()).Where(t => t?.Parameters != null).SelectMany(t => t.Parameters);
            return typeParameters.Concat(family.FamilyParameters ?? new List<ParameterData>()).Where(p => p != null && !string.IsNullOrEmpty(p.ParameterName));
        }

        private static void AddFixedColumns(DataTable dataTable)
        {
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_GUID, typeof(string));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_FullPath, typeof(string));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_PngPath, typeof(string));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_DwfxPath, typeof(string));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_AGAOriginalFamily, typeof(oFamily));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo, typeof(FamilyTypeInfo));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_AGAoType, typeof(oType));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_AGAFamilyParameters, typeof(List<ParameterData>));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_Path, typeof(string));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_Category, typeof(string));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_FamilyName, typeof(string));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_TypeName, typeof(string));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_InsertType, typeof(string));
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_UnitSystem, typeof(string));
            if (!dataTable.Columns.Contains(SBGlobalConstants.ColumnName_OmniClassTitle))
            {
                dataTable.Columns.Add(SBGlobalConstants.ColumnName_OmniClassTitle, typeof(string));
            }
            // A bool column: AddFamilyRows writes parameter values only into string columns, so a
            // parameter named like this or an object column is never written into it.
            dataTable.Columns.Add(SBGlobalConstants.ColumnName_RearrangeParams, typeof(bool));
        }

        private static void AddParameterColumn(DataTable dataTable, string parameterName)
        {
            // DataTable column lookup ignores case when no name matches exactly, so "Width" and
            // "width" share one column.
            if (!dataTable.Columns.Contains(parameterName))
            {
                dataTable.Columns.Add(parameterName, typeof(string));
            }
        }

        private static void AddFamilyRows(DataTable dataTable, oFamily family, Dictionary<string, List<ParameterData>> familyTypesAndParameters, HashSet<string> addedRows)
        {
            if (family?.Types == null)
            {
                return;
            }
            // A family counts as renamed when any old family name is recorded; each row's
            // FamilyTypeInfo carries this flag.
            bool renamedFamily = family.FamilyStatus != null && family.FamilyStatus.OldFamilyName != null && family.FamilyStatus.OldFamilyName.Count > 0;
            bool changeCategory = family.FamilyStatus != null && family.FamilyStatus.ChangeCategory;
            // The index runs over the whole list, null entries included, so a type's GUID index is
            // its position in family.Types.
            for (int i = 0; i < family.Types.Count; i++)
            {
                oType type = family.Types[i];
                if (type == null)
                {
                    continue;
                }
                // The null list is replaced on the oType itself. The FamilyTypeInfo, the parameter
                // loop and the dictionary entry then all work on that same list.
                type.Parameters = type.Parameters ?? new List<ParameterData>();
                bool renamedType = type.TypeStatus != null && type.TypeStatus.OldTypeName != null && type.TypeStatus.OldTypeName.Count > 0;
                FamilyTypeInfo familyTypeInfo = new FamilyTypeInfo(family.Path, family.FamilyName, renamedFamily, type.Name, renamedType, type.Parameters, changeCategory)
                {
                    CategoryName = family.Category,
                    CategoryId = family.CategoryID,
                    createSubcategories = family.SubCategoriesForCreation != null && family.SubCategoriesForCreation.Subcategories.Count > 0
                };
                string guid = GetRowGuid(family, i);
                DataRow row = dataTable.NewRow();
                row[SBGlobalConstants.ColumnName_GUID] = guid;
                row[SBGlobalConstants.ColumnName_FullPath] = family.Path;
                row[SBGlobalConstants.ColumnName_PngPath] = family.PNGPath;
                row[SBGlobalConstants.ColumnName_DwfxPath] = family.DWFXPath;
                row[SBGlobalConstants.ColumnName_AGAOriginalFamily] = family;
                row[SBGlobalConstants.ColumnName_AGACurrentFamilyTypeInfo] = familyTypeInfo;
                row[SBGlobalConstants.ColumnName_AGAoType] = type;
                // When the family has parameters, all its rows share that one list; otherwise each
                // row gets its own empty list.
                row[SBGlobalConstants.ColumnName_AGAFamilyParameters] = family.FamilyParameters ?? new List<ParameterData>();
                row[SBGlobalConstants.ColumnName_Path] = family.FolderName;
                row[SBGlobalConstants.ColumnName_Category] = family.Category;
                row[SBGlobalConstants.ColumnName_FamilyName] = family.FamilyName;
                row[SBGlobalConstants.ColumnName_TypeName] = type.Name;
                row[SBGlobalConstants.ColumnName_InsertType] = family.HostType;
                row[SBGlobalConstants.ColumnName_UnitSystem] = family.UnitType;
                row[SBGlobalConstants.ColumnName_OmniClassTitle] = family.OmniclassTitle;
                row[SBGlobalConstants.ColumnName_RearrangeParams] = family.ParametersOrdered;
                // Family parameters are written first and type parameters after, so the type wins
                // a shared column: family Material=Wood and type Material=Steel give Steel.
                foreach (ParameterData parameterData in (family.FamilyParameters ?? new List<ParameterData>()).Concat(type.Parameters))
                {
                    if (parameterData == null)
                    {
                        continue;
                    }
                    // The name column is preferred over the GUID-name column. A parameter with
                    // neither is not shown; in a full build, columns come only from the dictionary
                    // keys.
                    string column = dataTable.Columns.Contains(parameterData.ParameterName) ? parameterData.ParameterName
                                  : dataTable.Columns.Contains(parameterData.ParameterNameGuid) ? parameterData.ParameterNameGuid : null;
                    // Only string columns take values, so a parameter named like a typed fixed
                    // column (the oType or FamilyTypeInfo one) cannot overwrite the row's objects.
                    if (column != null && dataTable.Columns[column].DataType == typeof(string))
                    {
                        row[column] = parameterData.ParameterValue;
                    }
                }
                dataTable.Rows.Add(row);
                if (familyTypesAndParameters != null)
                {
                    familyTypesAndParameters[guid] = type.Parameters;
                }
                addedRows?.Add(guid);
            }
        }
    }
}
