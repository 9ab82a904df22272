namespace EvriTra.Utilities
{
    /// <summary>
    /// One cell of a table row: the column's name and the cell's text (kept in XML to remember rows).
    /// </summary>
    public class ColumnNameValue
    {
        public string ColumnName { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;

        public ColumnNameValue()
        {
        }

        public ColumnNameValue(string columnName, string value)
        {
            ColumnName = columnName;
            Value = value;
        }
    }
}
