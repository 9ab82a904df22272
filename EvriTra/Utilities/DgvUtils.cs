using System.Collections.Generic;
using System.Windows.Forms;

namespace EvriTra.Utilities
{
    public static class DgvUtils
    {
        /// <summary>
        /// The rows of the selected cells, each once.
        /// </summary>
        public static List<DataGridViewRow> GetSelectedRows(DataGridView dataGridView)
        {
            return dataGridView.GetSelectedRows();
        }
    }
}
