using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace EvriTra.Utilities
{
    /// <summary>
    /// Rows and cells of a grid as the forms read them.
    /// </summary>
    public static class DataGridViewExtensions
    {
        /// <summary>
        /// The rows of the selected cells, each once, in the order first selected.
        /// </summary>
        public static List<DataGridViewRow> GetSelectedRows(this DataGridView dataGridView)
        {
            return dataGridView.SelectedCells.Cast<DataGridViewCell>().Select(cell => cell.OwningRow).Distinct().ToList();
        }

        public static IEnumerable<DataGridViewRow> GetDataGridViewRows(this DataGridView dataGridView)
        {
            return dataGridView.Rows.Cast<DataGridViewRow>();
        }

        /// <summary>
        /// The cell of the named column; null when the grid has no such column.
        /// </summary>
        public static DataGridViewCell Cell(this DataGridViewCellCollection cells, string columnName)
        {
            foreach (DataGridViewCell cell in cells)
            {
                if (cell.OwningColumn != null && cell.OwningColumn.Name == columnName)
                {
                    return cell;
                }
            }
            return null;
        }
    }
}
