/*
 * Fills a DataTable from a spreadsheet file read with ExcelDataReader. ImportFromExcel lets the
 * user choose the file and passes it to ImportFromFile, which reads the first row as column names
 * and appends one table row for each later row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using ExcelDataReader;

namespace EvriTra.Revit.ExcelReader.ExcelExportImport
{
    public static class Import
    {
        /// <summary>
        /// Asks for a spreadsheet (.xlsx, .xls or .csv) and adds its rows to the table: the first row
        /// names the columns, and only columns the table has are read. Nothing changes when no file is
        /// chosen.
        /// </summary>
        public static void ImportFromExcel(ref DataTable dataTable)
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Excel (*.xlsx;*.xls;*.csv)|*.xlsx;*.xls;*.csv";
                if (openFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                ImportFromFile(openFileDialog.FileName, dataTable);
            }
        }

        public static void ImportFromFile(string path, DataTable dataTable)
        {
            // FileShare.ReadWrite lets the file be read while another program, such as Excel,
            // still has it open.
            using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = Path.GetExtension(path).Equals(".csv", StringComparison.OrdinalIgnoreCase)
                       ? ExcelReaderFactory.CreateCsvReader(stream)
                       : ExcelReaderFactory.CreateReader(stream))
            {
                // An empty file adds nothing.
                if (!reader.Read())
                {
                    return;
                }
                List<string> header = new List<string>();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    header.Add(Convert.ToString(reader.GetValue(i)));
                }
                while (reader.Read())
                {
                    DataRow row = dataTable.NewRow();
                    // Cells whose header names no table column are skipped, and columns the file
                    // lacks keep their defaults; a row is added even when no cell matched.
                    for (int i = 0; i < header.Count; i++)
                    {
                        if (dataTable.Columns.Contains(header[i]))
                        {
                            object value = reader.GetValue(i);
                            // String columns get the value's text, and an empty cell becomes an
                            // empty string; other columns take the value as read, or DBNull for an
                            // empty cell.
                            row[header[i]] = dataTable.Columns[header[i]].DataType == typeof(string) ? Convert.ToString(value) : (value ?? DBNull.Value);
                        }
                    }
                    dataTable.Rows.Add(row);
                }
            }
        }
    }
}
