using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Color = Autodesk.Revit.DB.Color;
using EvriTra.Revit.SmartBrowser.SharedParameterCreationManager;

namespace EvriTra.Revit.SmartBrowser.SubCategories
{
    /// <summary>
    /// The sub-category table (SubCategories.txt, or SubCategories.nl.txt for Belgium, in the
    /// settings folder): a tab-separated text whose first line names the columns (CategoryName,
    /// SubCategoryName, LineWeight, IsCuttable, LineWeightForCut, LineColor "R,G,B", Material,
    /// Selected) and whose other lines are the sub-categories to create in the families of that
    /// category.
    /// </summary>
    public static class SubCategoriesTable
    {
        public static readonly string[] Columns =
        {
            SBGlobalConstants.txtCategoryName, SBGlobalConstants.txtSubCategoryName, SBGlobalConstants.txtLineWeight,
            SBGlobalConstants.txtIsCuttable, SBGlobalConstants.txtLineWeightForCut, SBGlobalConstants.txtLineColor,
            SBGlobalConstants.txtMaterial, SBGlobalConstants.txtSelected,
        };

        public static string GetFilePath()
        {
            string directory = SBGlobalConstants.InitialDirectory;
            return Path.Combine(directory, SBGlobalConstants.GetSubcategoriesFileNameByRegionalSettings(directory));
        }

        /// <summary>
        /// The table of the file; with no file, an empty table with the columns.
        /// </summary>
        public static DataTable Read(string path)
        {
            DataTable table = new DataTable("SubCategories");
            string[] lines = File.Exists(path) ? File.ReadAllLines(path).Where(line => line.Trim().Length > 0).ToArray() : new string[0];
            string[] header = lines.Length > 0 ? lines[0].Split('\t') : Columns;
            foreach (string column in header)
            {
                table.Columns.Add(column.Trim());
            }
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split('\t');
                table.Rows.Add(header.Select((column, i) => i < cells.Length ? (object)cells[i].Trim() : string.Empty).ToArray());
            }
            return table;
        }

        public static void Write(DataTable table, string path)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(string.Join("\t", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    text.AppendLine(string.Join("\t", row.ItemArray.Select(cell => Convert.ToString(cell).Replace("\t", " "))));
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text.ToString());
        }

        /// <summary>
        /// Creates, inside the caller's transaction, the selected sub-categories of the table whose
        /// category is the family's, with their line weights, colour and material. Sub-categories
        /// the family already has are left as they are. Each row that fails is added to the log.
        /// Returns the number created.
        /// </summary>
        public static int CreateSubCategories(Document familyDocument, DataTable table, ref string log)
        {
            Category familyCategory = familyDocument.Settings.Categories.get_Item(familyDocument.OwnerFamily.FamilyCategory.Name);
            Dictionary<string, int> parameterIndex = table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => c.Ordinal);
            int created = 0;
            foreach (DataRow row in table.Rows)
            {
                FamilyDataRow dataRow = new FamilyDataRow(row.ItemArray.Select(Convert.ToString).ToArray(), parameterIndex);
                string name = dataRow[SBGlobalConstants.txtSubCategoryName];
                try
                {
                    if (familyCategory == null
                        || !string.Equals(dataRow[SBGlobalConstants.txtCategoryName], familyCategory.Name, StringComparison.OrdinalIgnoreCase)
                        || !dataRow.GetAsBool(SBGlobalConstants.txtSelected)
                        || familyCategory.SubCategories.Contains(name))
                    {
                        continue;
                    }
                    Category subCategory = familyDocument.Settings.Categories.NewSubcategory(familyCategory, name);
                    subCategory.SetLineWeight((int)dataRow.GetAsDouble(SBGlobalConstants.txtLineWeight), GraphicsStyleType.Projection);
                    if (dataRow.GetAsBool(SBGlobalConstants.txtIsCuttable))
                    {
                        subCategory.SetLineWeight((int)dataRow.GetAsDouble(SBGlobalConstants.txtLineWeightForCut), GraphicsStyleType.Cut);
                    }
                    byte[] color = dataRow[SBGlobalConstants.txtLineColor].Split(',').Select(byte.Parse).ToArray();
                    subCategory.LineColor = new Color(color[0], color[1], color[2]);
                    string materialName = dataRow[SBGlobalConstants.txtMaterial];
                    if (!string.IsNullOrEmpty(materialName))
                    {
                        subCategory.Material = new FilteredElementCollector(familyDocument).OfClass(typeof(Material)).Cast<Material>().FirstOrDefault(m => m.Name == materialName);
                    }
                    created++;
                }
                catch (Exception ex)
                {
                    log += string.Format("Sub-category '{0}': {1}\r\n", name, ex.Message);
                }
            }
            return created;
        }
    }
}
