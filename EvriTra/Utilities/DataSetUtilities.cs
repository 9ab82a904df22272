using System;
using System.Data;

namespace EvriTra.Utilities
{
    public static class DataSetUtilities
    {
        /// <summary>
        /// The column's value as a bool; false when the column is missing, empty or not a bool.
        /// </summary>
        public static bool GetValueBool(DataRow row, string columnName)
        {
            if (row == null || !row.Table.Columns.Contains(columnName) || row[columnName] == DBNull.Value)
            {
                return false;
            }
            object value = row[columnName];
            return value is bool b ? b : bool.TryParse(Convert.ToString(value), out bool parsed) && parsed;
        }
    }
}
