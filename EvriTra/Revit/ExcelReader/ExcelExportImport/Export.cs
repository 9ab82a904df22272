using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace EvriTra.Revit.ExcelReader.ExcelExportImport
{
    public static class Export
    {
        /// <summary>
        /// Writes the table as a spreadsheet file Excel opens (comma-separated values, a header row of
        /// column names) in the temporary folder and returns its path.
        /// </summary>
        public static string ExportToExcelAndReturnFilePath(DataTable dataTable)
        {
            string path = Path.Combine(Path.GetTempPath(), (string.IsNullOrEmpty(dataTable.TableName) ? "Export" : dataTable.TableName) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".csv");
            StringBuilder text = new StringBuilder();
            text.AppendLine(string.Join(",", dataTable.Columns.Cast<DataColumn>().Select(c => Quote(c.ColumnName))));
            foreach (DataRow row in dataTable.Rows)
            {
                text.AppendLine(string.Join(",", row.ItemArray.Select(v => Quote(Convert.ToString(v)))));
            }
            File.WriteAllText(path, text.ToString(), new UTF8Encoding(true));
            return path;
        }

        private static string Quote(string value)
        {
            value = value ?? string.Empty;
            return value.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }
    }
}
