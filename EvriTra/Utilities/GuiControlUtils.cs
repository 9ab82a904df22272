using System;
using System.Linq;
using System.Windows.Forms;

namespace EvriTra.Utilities
{
    public static class GuiControlUtils
    {
        /// <summary>
        /// Widens the combo box's drop-down list to its longest item, never below the box's width.
        /// </summary>
        public static void SetDropDownWidthByLongestText(ref ComboBox comboBox)
        {
            var box = comboBox;
            int width = box.Items.Cast<object>()
                .Select(item => TextRenderer.MeasureText(box.GetItemText(item), box.Font).Width)
                .DefaultIfEmpty(0).Max() + SystemInformation.VerticalScrollBarWidth;
            box.DropDownWidth = Math.Max(box.Width, width);
        }
    
        /// <summary>
        /// The index of the menu's first separator; -1 when it has none.
        /// </summary>
        public static int GetFirstMenuSeparatorIndex(ToolStripItemCollection items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] is ToolStripSeparator)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The index of the menu's last separator; -1 when it has none.
        /// </summary>
        public static int GetLastMenuSeparatorIndex(ToolStripItemCollection items)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i] is ToolStripSeparator)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
