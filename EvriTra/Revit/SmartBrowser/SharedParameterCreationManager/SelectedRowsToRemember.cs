/*
 * Holds a set of selected rows, each a list of ColumnNameValue entries, in a public field that
 * callers read and change directly.
 */
using System.Collections.Generic;
using System.IO.Packaging;
using EvriTra.Utilities;

namespace EvriTra.Revit.SmartBrowser.SharedParameterCreationManager
{
    public class SelectedRowsToRemember
    {
        public List<List<ColumnNameValue>> selectedRows = new List<List<ColumnNameValue>>();

        public SelectedRowsToRemember()
        {
            selectedRows = new List<List<ColumnNameValue>>();
        }

        public SelectedRowsToRemember(List<List<ColumnNameValue>> selectedRows)
        {
            // Keeps the caller's list itself, so later changes to it show up here.
            this.selectedRows = selectedRows;
        }
    }
}
