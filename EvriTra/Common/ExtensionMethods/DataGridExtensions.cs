using System.Windows.Controls;
using System.Windows.Input;

namespace EvriTra.Common.ExtensionMethods
{
    public static class DataGridExtensions
    {
        /// <summary>
        /// Selects the next row after the selected one (wrapping round to the first) whose
        /// first-column text starts with the letter or digit of the pressed key; other keys do
        /// nothing.
        /// </summary>
        public static void SelectRowByKeyPress(this DataGrid dataGrid, Key key)
        {
            string typed = KeyToText(key);
            var items = dataGrid.Items.Cast<object>().ToList();
            if (typed == null || items.Count == 0)
                return;

            for (int step = 1; step <= items.Count; step++)
            {
                var item = items[(dataGrid.SelectedIndex + step + items.Count) % items.Count];
                if (GetRowText(dataGrid, item).StartsWith(typed, StringComparison.OrdinalIgnoreCase))
                {
                    dataGrid.SelectedItem = item;
                    dataGrid.ScrollIntoView(item);
                    return;
                }
            }
        }

        private static string KeyToText(Key key)
        {
            if (key >= Key.A && key <= Key.Z)
                return ((char)('A' + (key - Key.A))).ToString();
            if (key >= Key.D0 && key <= Key.D9)
                return ((char)('0' + (key - Key.D0))).ToString();
            if (key >= Key.NumPad0 && key <= Key.NumPad9)
                return ((char)('0' + (key - Key.NumPad0))).ToString();
            return null;
        }

        /// <summary>
        /// The value of the property the first column shows, or the item's own text.
        /// </summary>
        private static string GetRowText(DataGrid dataGrid, object item)
        {
            string path = dataGrid.Columns.FirstOrDefault()?.SortMemberPath;
            object value = string.IsNullOrEmpty(path) ? item : item?.GetType().GetProperty(path)?.GetValue(item);
            return value?.ToString() ?? string.Empty;
        }
    }
}
