/*
 * Names the columns of the shared-parameter table; the form uses them both as DataTable column
 * names and, through binding, as grid column names.
 */
namespace EvriTra.Revit.SmartBrowser.SharedParameterCreationManager
{
    /// <summary>
    /// The columns of the shared-parameter table (one row per definition of a shared-parameter file).
    /// </summary>
    public static class SharedCreationManagerConstants
    {
        /// <summary>
        /// Holds a bool; when ReturnOnlySelectedRows is set, the form returns only rows where it is
        /// true.
        /// </summary>
        public const string column_Select = "Select";
        public const string column_FilePath = "FilePath";
        public const string column_ParameterName = "ParameterName";
        public const string column_ParameterDefinition = "ParameterDefinition";
        public const string column_ParameterGroup = "ParameterGroup";
        public const string column_ParameterUnits = "ParameterUnits";
        public const string column_ParameterValue = "ParameterValue";
        public const string column_ParameterFormula = "ParameterFormula";
        public const string column_BuiltInStorageType = "BuiltInStorageType";
        public const string column_IsInstance = "IsInstance";
    }
}
